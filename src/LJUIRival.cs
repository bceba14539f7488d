/*
 * Shows a timed panel pairing the rival's row with the player's, restarts its tweens, and closes
 * itself after LJConfig.RIVAL_DELAY_TIME seconds.
 */
using UnityEngine;

public class LJUIRival : GUIBase 
{
	public Transform tmTop;
	public Transform tmBottom;
	
	public LJUIRivalItem[]		rivalItem;
	
	public UITweener[]			uiTweener;
	
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);

		if(IsShow)
		{
			// Both ranks are 1-based, so one is subtracted to index listRank; slot 0 gets the
			// rival and slot 1 the player.
			int nOwnRankIdx = GSingletonMono<LJUserManager>.Inst.rank.nRank-1;
			int nRivalRankIdx = GSingletonMono<LJUserManager>.Inst.rank.nRivalRank-1;
			
			rivalItem[0].sUserData	= GSingletonMono<LJUserManager>.Inst.rank.listRank[nRivalRankIdx];
			rivalItem[0].m_nRank	= GSingletonMono<LJUserManager>.Inst.rank.nRivalRank;
			rivalItem[0].UpdateInfo();
			rivalItem[1].sUserData	= GSingletonMono<LJUserManager>.Inst.rank.listRank[nOwnRankIdx];
			rivalItem[1].m_nRank	= GSingletonMono<LJUserManager>.Inst.rank.nRank;
			rivalItem[1].UpdateInfo();
		
			for(int i = 0, j = uiTweener.Length; i < j; ++i)
			{
				uiTweener[i].ResetToBeginning();
				uiTweener[i].PlayForward();
			}
			
			Invoke("OnClose", LJConfig.RIVAL_DELAY_TIME);
		}
		else
		{
			for(int i = 0, j = uiTweener.Length; i < j; ++i)
			{
				// Rewinding on hide makes the next show play its animation from the beginning.
				uiTweener[i].ResetToBeginning();
			}
		}
	}
	
	public void OnClose()
	{
		Show(false);
	}
}
