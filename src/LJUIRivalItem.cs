/*
 * Fills one ranking row. Assigning sUserData sets the name, score and picture at once, and
 * UpdateInfo draws the rank from m_nRank, so m_nRank must be set before UpdateInfo is called.
 */
using UnityEngine;

public class LJUIRivalItem : MonoBehaviour 
{
	public UISprite spriteRank;
	public UILabel labelRank;
	public UILabel labelNickName;
	public UILabel labelFloor;
	public UISprite spriteBG;
	
	public UISprite spriteDummy;
	public UITexture uiTexture;
	public GameObject goSpritePicture;
	public GameObject goTexturePicture;
	
	
	public int m_nRank;
	// property
	GFaceBookManager.User m_sUserData;
	public GFaceBookManager.User sUserData { 
		get {return m_sUserData;} 
		set {
				m_sUserData = value;
				labelNickName.text = Localization.Get(m_sUserData.name);
				labelFloor.text = m_sUserData.score.ToString("N0");
				
				// With no URL, the icon comes from the friends table by the parsed id; otherwise
				// the picture loads later into uiTexture through OnGetPicture.
				if(string.IsNullOrEmpty(m_sUserData.url))
				{
					goSpritePicture.SetActive(true);
					goTexturePicture.SetActive(false);
					spriteDummy.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
				}
				else
				{
					goSpritePicture.SetActive(false);
					goTexturePicture.SetActive(true);
					GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture);
				}
			
				// Id "0" marks the player's own row and runs last, overriding the name set above;
				// without a connection or a name it shows Me and a default icon.
				if(0 == string.Compare(m_sUserData.id, "0"))
				{
					if(GSingletonMono<GFaceBookManager>.Inst.connected && !string.IsNullOrEmpty(GSingletonMono<GFaceBookManager>.Inst.myInfo.name))
						labelNickName.text	= GSingletonMono<GFaceBookManager>.Inst.myInfo.name;
					else
					{
						labelNickName.text	= "Me";
						spriteDummy.spriteName = "ic_me_deafult";
					}
				}
		} 
	}
	
	public void UpdateInfo()
	{
		// Ranks 1 to 3 use the sprites no1 to no3; higher ranks show the number as text.
		if(m_nRank <= 3)
		{
			spriteRank.enabled = true;
			labelRank.enabled = false;
			spriteRank.spriteName = "no"+m_nRank;
		}
		else
		{
			spriteRank.enabled = false;
			labelRank.enabled = true;
			labelRank.text = m_nRank.ToString();
		}
	}
	
	void OnGetPicture(Texture2D texture)
	{
		uiTexture.mainTexture = texture;
	}
}
