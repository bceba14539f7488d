/*
 * Builds the rank-change panel from the current floor and the ranking list. It finds the
 * highest-placed entry the run has passed and shows a count plus that entry's picture, name and
 * score. It then shows the next entry still ahead, unless every entry was passed. Pictures load
 * through callbacks, and entries without a picture URL take their icon and name from the friends
 * table.
 */
using UnityEngine;

public class LJUIResultRankChange : GUIBase 
{
	// 홈 상태 랭킹
	// 변경 전
	public UISprite		uiSpriteTarget;
	public UITexture	uiTextureTarget;
	public UILabel		uiLabelTargetFloor;
	public UILabel		uiLabelTargetName;
	
	public GameObject	goNextTarget;
	// 변경 후
	public UISprite		uiSpriteNextTarget;
	public UITexture	uiTextureNextTarget;
	public UILabel		uiLabelNextTargetName;
	public UILabel		uiLabelNextTargetFloor;
	
	// 숫자
	public UILabel		uiLabelCount;
	

	
	// 새로운 정보
	GFaceBookManager.User m_sUser;
	// 앞에 몇명이나 껵었는지
	int					m_nCount;
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType=E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);
		
		if(IsShow)
		{
			UpdateInfo();
		}
		
	}
	
	public override void Awake ()
	{
		base.Awake ();
	}

	public void UpdateInfo()
	{
		m_nCount = 0;
		
		// Walks from the last entry to the first, so m_sUser ends on the lowest-index entry
		// scoring below the floor; each such entry adds one to m_nCount, and equal scores don't
		// count.
		for(int i = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count-1; i >= 0; --i)
		{
			if(GSingletonMono<LJMap>.Inst.floorNow > GSingletonMono<LJUserManager>.Inst.rank.listRank[i].score)
			{
				m_sUser = GSingletonMono<LJUserManager>.Inst.rank.listRank[i];
				++m_nCount;
			}
		}
		
		// Example: with 10 entries, nRank 8 and 5 entries passed, the label shows 5 - 1 - (10 - 8)
		// = 2.
		uiLabelCount.text = (m_nCount-1-(GSingletonMono<LJUserManager>.Inst.rank.listRank.Count-GSingletonMono<LJUserManager>.Inst.rank.nRank)).ToString("N0");
		
		if(!string.IsNullOrEmpty(m_sUser.url))
		{
			// 페북친구
			uiSpriteTarget.gameObject.SetActive(false);
			uiTextureTarget.gameObject.SetActive(true);
			// The texture arrives later through _OnSetTarget.
			GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUser.url, _OnSetTarget);
			uiLabelTargetName.text = Localization.Get(m_sUser.name);
			uiLabelTargetFloor.text = m_sUser.score.ToString("N0") + " " + Localization.Get("floor");

		}
		else
		{
			uiSpriteTarget.gameObject.SetActive(true);
			uiTextureTarget.gameObject.SetActive(false);
			// Entries without a URL have their id parsed as a number to look up the friends table.
			uiSpriteTarget.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strIcon;
			uiLabelTargetName.text = Localization.Get(GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strName);
			uiLabelTargetFloor.text = m_sUser.score.ToString("N0") + " " + Localization.Get("floor");
		}

		// When every entry was passed, no one is ahead, so the next-target block is hidden and the
		// method stops.
		if(m_nCount == GSingletonMono<LJUserManager>.Inst.rank.listRank.Count)
		{
			goNextTarget.SetActive(false);
			return;
		}
		
		goNextTarget.SetActive(true);
		
		for(int i = 0; i < GSingletonMono<LJUserManager>.Inst.rank.listRank.Count; ++i)
		{
			// Each entry scoring above the floor overwrites m_sUser, so the last such entry in
			// list order becomes the next target.
			if(GSingletonMono<LJMap>.Inst.floorNow < GSingletonMono<LJUserManager>.Inst.rank.listRank[i].score)
			{
				m_sUser = GSingletonMono<LJUserManager>.Inst.rank.listRank[i];
			}
		}
		

		
			if(!string.IsNullOrEmpty(m_sUser.url))
			{
				// 페북친구
				uiSpriteNextTarget.gameObject.SetActive(false);
				uiTextureNextTarget.gameObject.SetActive(true);
				GSingletonMono<GFaceBookManager>.Inst.GetPicture(m_sUser.url, _OnSetNextTarget);
				
				uiLabelNextTargetName.text = Localization.Get(m_sUser.name);
				uiLabelNextTargetFloor.text = m_sUser.score.ToString("N0") + " " + Localization.Get("floor");
			}
			else
			{
				uiSpriteNextTarget.gameObject.SetActive(true);
				uiTextureNextTarget.gameObject.SetActive(false);
				uiSpriteNextTarget.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strIcon;
				
				uiLabelNextTargetName.text = Localization.Get(GSingleton<LJCSVManager>.Inst.friends.GetData(GValueParse.IntParse(m_sUser.id)).strName);
				uiLabelNextTargetFloor.text = m_sUser.score.ToString("N0") + " " + Localization.Get("floor");
			}
		
	}
	
	void _OnSetTarget(Texture2D texture)
	{
		uiTextureTarget.mainTexture = texture;
	}
	
	void _OnSetNextTarget(Texture2D texture)
	{
		uiTextureNextTarget.mainTexture = texture;
	}
	
	public void OnClickOk()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
	}
}
