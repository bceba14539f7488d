/*
 * Fills the label pair with the fixed text "ME" and the player's best floor from the user manager,
 * with thousands separators.
 */
using UnityEngine;

public class LJUIFBLogin : MonoBehaviour
{
	public UISprite	uiSpriteMe;
	public UILabel	uiLabelMe;
	public UILabel  uiLabelFloor;
	public UISprite	spriteRewardChar;

	// Use this for initialization
	void Start () {
	}

	public void UpdateInfo()
	{
		uiLabelMe.text = "ME";
		uiLabelFloor.text = GSingletonMono<LJUserManager>.Inst.highScore.nFloor.ToString( "N0" );
	}
	
	public void OnClickFaceBookLogin()
	{
	}
}
