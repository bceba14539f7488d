// Replacement for NGUI's UISprite: an atlas sprite widget that keeps its sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}
