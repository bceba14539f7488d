/*
 * Shows the floor reached on the new-record panel after restarting its child tweens, and on a tap
 * hands control to the next result panel.
 */
using UnityEngine;

public class LJUIResultNewRecord : GUIBase 
{
	public Transform	tmLarva;
	public GameObject	goLarva;
	public UILabel		uiLabelFloor;
	
	public UITweener[]	arrTween;
	
	
	public override void Awake() 
	{
		base.Awake ();
		// Tweens are gathered once, from this object and its active children; Show restarts all of
		// them on each showing.
		arrTween = gameObject.GetComponentsInChildren<UITweener>();
	}
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		
		if(IsShow)
		{
			for(int i=0; i<arrTween.Length; ++i)
			{
				arrTween[i].ResetToBeginning();
				arrTween[i].PlayForward();
			}
			
			uiLabelFloor.text = GSingletonMono<LJMap>.Inst.floorNow.ToString("N0");
		}
	}
	
	public void OnClickTab()
	{
		// Order of priority: challenge complete first, then random box, then rank change, and
		// otherwise the plain result.
		if(GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.ChallengeComplete;
		else if(GSingletonMono<LJStageManager>.Inst.isGetRandomBox)
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
		else if(GSingletonMono<LJUserManager>.Inst.rank.isChange)
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
		else
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
	}
}
