// Replacement for NGUI's UIPanel: a clipped area keeping its clip offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset = Vector2.zero;
}
