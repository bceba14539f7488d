// Replacement for NGUI's UICamera: the UI cameras' list and the touch state NGUI keeps.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static BetterList<UICamera> list = new BetterList<UICamera>();

	public static Camera currentCamera;

	// The widget under the touch. The Player's tap is a touch in the game world, not on a widget, so it stays null.
	public static GameObject hoveredObject;

	protected void OnEnable()
	{
		list.Add(this);
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}
}
