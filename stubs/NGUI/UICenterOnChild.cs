// Replacement for NGUI's UICenterOnChild, UICenterOnClick and SpringPanel: the scroll-centering helpers the game holds.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
}

public class UICenterOnClick : MonoBehaviour
{
	// Sent by the game with SendMessage("OnClick"). Centering moves drawn content only, and nothing is drawn here.
	void OnClick()
	{
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
}
