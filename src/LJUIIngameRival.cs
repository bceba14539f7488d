/*
 * When the rival panel is shown, it reads the rival's entry from the user manager's rank list and
 * fills in the floor label. It then shows either a sprite looked up from the friends CSV table or
 * a texture loaded asynchronously from the entry's url. The texture is assigned in OnGetPicture
 * when the loading callback runs.
 */
using UnityEngine;

public class LJUIIngameRival : GUIBase 
{
    public UISprite			        uiSpriteRival             ;
    public UITexture		        uiTextureRival            ;
    public UILabel			        labelNickName             ;
    public UILabel			        labelFloor                ;
    public GameObject        		goWin                     ;
	private GFaceBookManager.User 	m_sUserData				  ;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			goWin.SetActive(false);
			
			// nRivalRank counts from 1 and the list from 0, so rank 3 reads listRank[2]. A rank of
			// 0 falls outside the list.
			m_sUserData = GSingletonMono<LJUserManager>.Inst.rank.listRank[GSingletonMono<LJUserManager>.Inst.rank.nRivalRank - 1];
			labelFloor.text = m_sUserData.score.ToString("N0") + Localization.Get("floor");
			
			// With no url, id is parsed as a friends-table key and its icon is shown. Otherwise
			// the texture object is shown empty until the picture arrives.
			if( string.IsNullOrEmpty(m_sUserData.url))
			{
				uiSpriteRival.gameObject.SetActive(true);
				uiTextureRival.gameObject.SetActive(false);
				uiSpriteRival.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
			}
			else
			{
				uiSpriteRival.gameObject.SetActive(false);
				uiTextureRival.gameObject.SetActive(true);
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture);
			}
		}
	}

	void OnGetPicture(Texture2D texture)
	{
		uiTextureRival.mainTexture = texture;
	}
}
