/*
 * Completed-challenge result step. Showing it marks the challenge complete and tints the fruit
 * slots like LJUIChallenge. A tap, or Escape in the play scene, chooses the next result step in a
 * fixed priority: random box first, then rank change, then the plain result. The slot, sprite and
 * layout helpers match those in LJUIChallenge.
 */
using UnityEngine;

public class LJUIChallengeComplete : GUIBase
{
	public GameObject fruitParent;

	public UISprite[] spFruit;

	public GameObject goComplete;

	public override void Show (bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);

		if(IsShow)
		{
			UpdateInfo();
		}
		else
		{

		}
	}

	public void UpdateInfo()
	{
		// Setting complete on show is what allows OnCLickTab to advance; before this panel is
		// shown, taps do nothing.
		GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.complete;
		
		// Needs spFruit to hold at least nMissionitemCount entries, and tints them the same way as
		// LJUIChallenge.
		for(int i = 0, num = GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount; i < num; i++)
		{
			if(GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].isGetItem)
			{
				spFruit[i].color = new Color(1.0f,1.0f,1.0f,1.0f);
			}
			else
			{
				spFruit[i].color = new Color(0.55f,0.55f,0.55f,0.55f);
			}
		}
	}

	public void SetFruit(int nSlotIndex, int id)
	{
		if(id != -1)
		{
			spFruit[nSlotIndex].gameObject.SetActive(true);
			spFruit[nSlotIndex].spriteName = GetSpriteName(id);
		}
		else
		{
			spFruit[nSlotIndex].gameObject.SetActive(false);
		}
	}
	
	public string GetSpriteName(int nID)
	{
		string spriteName = string.Empty;
		
		// IDs 14 to 19 map to fruit sprites; any other ID gives an empty name.
		switch (nID)
		{
		case 14:
			spriteName = "ic_apple";
			break;
		case 15:
			spriteName = "ic_banana";
			break;
		case 16:
			spriteName = "ic_strawberry";
			break;
		case 17:
			spriteName = "ic_orange";
			break;
		case 18:
			spriteName = "ic_wtmelon";
			break;
		case 19:
			spriteName = "ic_tomato";
			break;
		}
		
		return spriteName;
	}
	
	public void RepositionSlot(int nShowItemCount)
	{
		// Same layout as LJUIChallenge: 120 apart and centred on x = 0 for three, four or five
		// slots, with any other count unchanged.
		switch (nShowItemCount) 
		{
		case 3:
			spFruit[0].transform.localPosition = new Vector3(-120.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z);
			spFruit[1].transform.localPosition = new Vector3(0.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z);
			spFruit[2].transform.localPosition = new Vector3(120.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z);
			break;
			
		case 4:
			spFruit[0].transform.localPosition = new Vector3(-180.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z);
			spFruit[1].transform.localPosition = new Vector3(-60.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z);
			spFruit[2].transform.localPosition = new Vector3(60.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z);
			spFruit[3].transform.localPosition = new Vector3(180.0f, spFruit[3].transform.localPosition.y, spFruit[3].transform.localPosition.z);
			break;
			
		case 5:
			spFruit[0].transform.localPosition = new Vector3(-240.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z);
			spFruit[1].transform.localPosition = new Vector3(-120.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z);
			spFruit[2].transform.localPosition = new Vector3(0.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z);
			spFruit[3].transform.localPosition = new Vector3(120.0f, spFruit[3].transform.localPosition.y, spFruit[3].transform.localPosition.z);
			spFruit[4].transform.localPosition = new Vector3(240.0f, spFruit[4].transform.localPosition.y, spFruit[4].transform.localPosition.z);
			break;
		}	
	}

	public void OnCLickTab()
	{		
		if(GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.complete)
		{
			// A pending random box comes before a rank change; if neither applies, the plain
			// result step follows.
			if(GSingletonMono<LJStageManager>.Inst.isGetRandomBox == true)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
			}
			else if(GSingletonMono<LJUserManager>.Inst.rank.isChange == true)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
			}
			else
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
			}
		}
	}

	public void OnClickDouble()
	{

	}
}
