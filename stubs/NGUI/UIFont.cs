// Replacement for NGUI's UIFont: only used as a field type by the game.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
