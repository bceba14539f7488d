/*
 * Challenge panel that dims the fruit slots not yet collected and arranges the slots for the
 * number shown. Showing the panel runs UpdateInfo, which tints the first nMissionitemCount slots:
 * full white if the item was collected, grey at 0.55 alpha otherwise. SetFruit sets a slot's
 * sprite from the fruit ID or hides the slot when the ID is -1. RepositionSlot spaces the slots
 * horizontally. SetTimelabel switches between the timer view and the complete view based on the
 * challenge state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIChallenge : GUIBase
{
	public GameObject fruitParent;
	public UILabel labelTime;
	public UILabel labelValue;
	public UISprite spriteReward;
	public UISprite[] spFruit;
	public int nOpenSlotIndex;
	public GameObject goTime;
	public GameObject goComplete;


	List<UILabel> listLabel = new List<UILabel>();

	LJUIChallengeRewardItem[] rewardItemList = new LJUIChallengeRewardItem[LJConfig.MAX_CHALLENGE_REWARDITEM_COUNT];

	public void Start()
	{

	}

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

	public void Update()
	{		
		// Rebuilt every frame from the localized format with a constant value of 3.0.
		labelTime.text = string.Format(Localization.Get("challenge_completed_desc"), 3.0f);
	}

	public void UpdateInfo()
	{
		listLabel.Clear();

		// Indexes spFruit by mission slot, so the array needs at least nMissionitemCount entries.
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
		// An ID of -1 marks an empty slot, which is hidden rather than given a sprite.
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

	public void OnClickClose()
	{
		Show(false,E_SHOW_TYPE.Hide);
	}

	public string GetSpriteName(int nID)
	{
		string spriteName = string.Empty;

		// Only IDs 14 to 19 have sprites; any other ID returns an empty name.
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
		// Slots sit 120 apart and are centred on x = 0: three slots go to -120, 0 and 120, four to
		// -180, -60, 60 and 180, five to -240 through 240. Any other count leaves the positions
		// unchanged, and y and z are kept in every case.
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

	public void SetTimelabel()
	{
		// Only the material state shows the timer; every other state shows the complete view.
		if(GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.material)
		{
			goTime.SetActive(true);
			goComplete.SetActive(false);
		}
		else
		{
			goTime.SetActive(false);
			goComplete.SetActive(true);
		}
	}
}
