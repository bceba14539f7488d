// Replacement for NGUI's UILabel: a text widget that keeps its text.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
}
