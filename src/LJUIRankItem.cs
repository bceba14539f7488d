/*
 * Draws one ranking row. Setting sUserData fills the name, score, picture and background, and
 * Show(true) draws the rank badge from m_nRank. The picture is either loaded asynchronously from a
 * Facebook URL into uiTexture, or taken from a friends table icon when there is no URL.
 */
using UnityEngine;


public class LJUIRankItem : GUIBase
{
	public		UISprite										spriteRank;
	public		UILabel											labelRank;
	
	public		UILabel											labelNickName;
	public		UILabel											labelFloor;

	public		UISprite										spriteBG;

	public		UISprite										spriteDummy;
	public		UITexture										uiTexture;

	public		Color[]											colorBG;

	public		GameObject										goSpritePicture;
	public		GameObject										goTexturePicture;

	public		UICenterOnClick                                 uiCencterOnClick;

	/// <summary>
	/// Write-only switch between the sprite picture and the texture picture; exactly one of the two
	/// objects is active after it is set.
	/// </summary>
	public bool isURL
	{
		set
		{
			if(value == true)
			{
				goSpritePicture.SetActive(false);
				goTexturePicture.SetActive(true);
			}
			else
			{
				goSpritePicture.SetActive(true);
				goTexturePicture.SetActive(false);
			}
		}
	}

	public int							m_nRank;
	private GFaceBookManager.User		m_sUserData;
	public GFaceBookManager.User sUserData
	{
		get{ return m_sUserData; }
		set
		{ 
			m_sUserData = value;

			// The name is passed to Localization.Get as a key; the player's own row overwrites it
			// below.
			labelNickName.text = Localization.Get(m_sUserData.name);
			// N0 adds group separators with no decimals, e.g. 12345 becomes 12,345 under an
			// English culture.
			labelFloor.text = m_sUserData.score.ToString("N0");
			spriteBG.color = colorBG[0];

			if(string.IsNullOrEmpty(m_sUserData.url) == true)
			{
				isURL = false;
				// Without a URL, the id is parsed as an integer and used to look up the icon in
				// the friends table.
				spriteDummy.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUserData.id)).strIcon;
			}
			else
			{
				isURL = true;
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUserData.url, OnGetPicture);
			}

			// Id "0" marks the player's own row. It gets colorBG[1] instead of colorBG[0], so
			// colorBG needs at least two entries. It shows the Facebook name when connected and
			// known, otherwise "Me" with the default icon.
			if(m_sUserData.id == "0")
			{
				if(GSingletonMono<GFaceBookManager>.Inst.connected == true)
				{
					if(!string.IsNullOrEmpty(GSingletonMono<GFaceBookManager>.Inst.myInfo.name))
					{
						labelNickName.text = GSingletonMono<GFaceBookManager>.Inst.myInfo.name;
					}
					else
					{
						labelNickName.text = "Me";
						spriteDummy.spriteName = "ic_me_deafult";
					}
				}
				else
				{
					labelNickName.text = "Me";
					spriteDummy.spriteName = "ic_me_deafult";
				}

				spriteBG.color = colorBG[1];
			}
		}
	}



	// Base Method =========================================
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(IsShow == true)
		{
			isUsed = true;
			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		// Ranks 1 to 3 use sprites named no1 to no3 and any other rank is written as a number; a
		// rank of 0 or less also takes the sprite branch.
		if(m_nRank <= 3)
		{
			spriteRank.enabled		= true;
			labelRank.enabled		= false;
			spriteRank.spriteName	= "no" + m_nRank.ToString();
		}
		else
		{
			spriteRank.enabled	= false;
			labelRank.enabled	= true;
			labelRank.text		= m_nRank.ToString();
		}
	}

	private void OnGetPicture(Texture2D texture)
	{
		uiTexture.mainTexture = texture;
	}
}
