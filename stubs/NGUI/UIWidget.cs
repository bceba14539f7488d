// Replacement for NGUI's UIWidget: the base of the drawn widgets, keeping colour and size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	// No art is drawn here, so there is no pixel size to snap to.
	public virtual void MakePixelPerfect()
	{
	}
}
