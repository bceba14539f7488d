/*
 * Shows the countdown on the time-reward slot. It reads the target time from the user's
 * time-reward data and shows the hours, minutes and seconds left while Open. When the time runs
 * out it switches to Complete, where clicking the slot sets the menu to TimeReward. SetTimeReward
 * restarts the countdown after a reward is collected.
 */
using UnityEngine;
using System;

public class LJUITimeRewardItem : GUIBase
{
	public enum E_STATE
	{
		Empty = 0,
		Stand_by,
		Open,
		Complete,
	}
	public GameObject remainTime;
	public GameObject openMessage;
	public UILabel lbReminingTime;
	public GameObject btnItem;
	public GameObject rewardBox;
	public int nSlotIndex;
	
	private E_STATE m_eState = E_STATE.Open;
	private float m_fRemainingTime = 0f;
	private DateTime OpenTime;
	private DateTime CompleteTime;




	
	// Use this for initialization
	void Start () {
	}
	public override void OnEnable ()
	{
		base.OnEnable ();
		if (!btnItem.activeInHierarchy){
			btnItem.SetActive (true);
		}
		rewardBox.gameObject.SetActive (true);
		remainTime.SetActive (true);
		openMessage.SetActive (false);

		CompleteTime = GSingletonMono<LJUserManager>.Inst.timeReward.dtOpenTime;

		// A future target starts the countdown. Otherwise the state is left as it is, and an Open
		// state turns Complete on the next Update.
		if ((CompleteTime-DateTime.Now).TotalSeconds > 0) {
			m_eState=E_STATE.Open;
			btnItem.SetActive (false);
			rewardBox.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_eState == E_STATE.Open) {
			TimeSpan tTimeSpan= (CompleteTime-DateTime.Now);
			// For example, 1 h 5 min 3 s left shows 01:05:03.
			lbReminingTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
			                                    tTimeSpan.Hours,tTimeSpan.Minutes,tTimeSpan.Seconds);
			
			if (tTimeSpan.TotalSeconds <= 0) {
				m_eState = E_STATE.Complete;
				btnItem.SetActive (true);
				rewardBox.SetActive(true);
			}
		}
		
		
		else if (m_eState == E_STATE.Complete) {
			remainTime.SetActive(false);
			openMessage.SetActive (true);
		}
	}
	public void OnClickSlot(){
		if (m_eState == E_STATE.Complete) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.TimeReward;
		}
	}
	/// <summary>
	/// Resets the stored timer first so that CompleteTime picks up the new target.
	/// </summary>
	public void SetTimeReward(){
		GSingletonMono<LJUserManager>.Inst.timeReward.SetTimeReward ();
		CompleteTime = GSingletonMono<LJUserManager>.Inst.timeReward.dtOpenTime;
		m_eState = E_STATE.Open;
		remainTime.SetActive (true);
		btnItem.SetActive (false);
		openMessage.SetActive (false);
		rewardBox.SetActive(true);
	}
}
