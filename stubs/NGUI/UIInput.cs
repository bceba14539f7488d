// Replacement for NGUI's UIInput: a text field keeping what was typed (the Player's "type" command sets it).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}
