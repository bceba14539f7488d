// Replacement for NGUI's UIToggle: a check box keeping its value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}
