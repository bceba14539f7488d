/*
 * Fills the ranking panel with one pooled LJUIRankItem row for each entry in LJUserManager's rank
 * list, then scrolls toward the player's row. When Show opens the panel while Facebook is
 * connected and the network is up, it chains asynchronous callbacks: GetMyInfo first, then posting
 * the best floor and loading friends together. The friend callback rebuilds the rows. Otherwise
 * the rows are rebuilt at once from local data. The loading circle shown at the start is hidden
 * either by an error callback or at the end of SetRankPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LJUIRank : GUIBase
{
	public		UIGrid					gridFriends;

	public		GameObject				goConnect;

	public		UISprite				ic_crown;

	private List<LJUIRankItem>			m_listItem					= new List<LJUIRankItem>();

	private List<GFaceBookManager.User>	m_listRank					= new List<GFaceBookManager.User>();


	// Base Method =========================================
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(IsShow == true)
		{
			// Only this branch goes through Facebook; the else branch passes a null error so the
			// list is rebuilt straight from LJUserManager's rank data without waiting on any
			// request.
			if(GSingletonMono<GFaceBookManager>.Inst.connected == true &&
			   GNetworkUtil.getConnectivityStatus() != GNetworkUtil.E_STATUS.None)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(true);

				// 페이스북 유저 정보 긁기.
				GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(OnFacebookGetMyInfoCB);
			}
			else
			{
				OnFacebookLoadFriendCB(null, false);
			}

			// Shows the connect prompt only while Facebook is not connected;
			// OnFacebookLoadFriendCB sets it again after the rows are built.
			goConnect.SetActive(!GSingletonMono<GFaceBookManager>.Inst.connected);
			uiScrollView.ResetPosition();

			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		ic_crown.spriteName = "ic_leaderboards";
	}



	// Callback Method =====================================
	public void OnClickAll() { uiScrollView.ResetPosition(); }
	/// <summary>
	/// Does nothing when already connected, and with no network it only shows the disconnect
	/// message; otherwise the wait overlay stays up until OnFacebookLoginCB hides it.
	/// </summary>
	public void OnClickConnetFaceBook()
	{
		if(GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);

			return;
		}

		if(GSingletonMono<GFaceBookManager>.Inst.connected == true)
			return;

		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(true);

		GSingletonMono<GFaceBookManager>.Inst.Login(OnFacebookLoginCB, true);
	}

	// 문 닫기
	public void OnClickClose()
	{
		// Closing is handed to LJUIMenu.OnClickClose rather than hiding this panel directly.
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
	}

	public void OnClickLeaderBoard()
	{
		// 싱글턴 매니져에서 leaderboard를 보여준다.
		if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated == true)
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID("Ranking", VoxelBusters.NativePlugins.eLeaderboardTimeScope.ALL_TIME, OnLeaderboardUICB);
		}
		else
		{
			// When not yet authenticated only the login is started here; OnGameServiceLoginCB
			// opens the leaderboard after a successful login.
			GSingletonMono<VELROBEXGameServicesManager>.Inst.Login(OnGameServiceLoginCB, 0f);
		}
	}

	/// <summary>
	/// Handles the login started by OnClickConnetFaceBook. An error shows a message and a cancelled
	/// login logs out again. A success starts the same GetMyInfo chain as Show and switches the
	/// selected character to LJConfig.SET_CHARACTER_FACEBOOK.
	/// </summary>
	private void OnFacebookLoginCB(string error, bool IsCancelled)
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false);

		if(string.IsNullOrEmpty(error) == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);

			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
		else
		{
			if(IsCancelled == true)
			{
				GSingletonMono<GFaceBookManager>.Inst.Logout();
			}
			else
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(true);

				// 페이스북 유저 정보 긁기.
				GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(OnFacebookGetMyInfoCB);

				// 페이스북 Connected Log
				GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true);

				// 내 캐릭주니어로 변경
				GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = LJConfig.SET_CHARACTER_FACEBOOK;

				GSingletonMono<GIgawManager>.Inst.retention("fb_connect");
			}
		}
	}

	/// <summary>
	/// On success the score post and the friend load start together. The rows are rebuilt by
	/// OnFacebookLoadFriendCB alone and do not wait for the post, whose only visible effect here is
	/// an error message.
	/// </summary>
	private void OnFacebookGetMyInfoCB(string error, bool IsCancelled)
	{
		if(string.IsNullOrEmpty(error) == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);

			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
		else
		{
			GSingletonMono<GFaceBookManager>.Inst.PostScore(GSingletonMono<LJUserManager>.Inst.highScore.nFloor, OnFaceBookPostScoreCB);
			GSingletonMono<GFaceBookManager>.Inst.LoadFriend(OnFacebookLoadFriendCB);
		}
	}

	private void OnFaceBookPostScoreCB(string error, bool IsCancelled)
	{
		if(string.IsNullOrEmpty(error) == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);

			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
	}

	/// <summary>
	/// Rebuilds the rows; Show also calls it with a null error when Facebook is not used.
	/// </summary>
	private void OnFacebookLoadFriendCB(string error, bool IsCancelled)
	{
		if(string.IsNullOrEmpty(error) == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);

			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
		else
		{
			for(int i = 0, max = m_listItem.Count; i < max; ++i)
			{
				// Old rows are moved out from under gridFriends and hidden before the list is
				// cleared, so the grid's Reposition below only arranges the new rows.
				m_listItem[i].tmCache.parent = goConnect.transform;
				m_listItem[i].Show(false);
			}
			m_listItem.Clear();

			// SetRank must run first, because the loop below and SetRankPos both read
			// rank.listRank and rank.nRank afterwards.
			GSingletonMono<LJUserManager>.Inst.SetRank();

			for(int i = 0, max = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count; i < max; ++i)
			{
				LJUIRankItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIRankItem>();
				item.tmCache.parent		= gridFriends.transform;
				item.tmCache.localScale = Vector3.one;
				item.sUserData			= GSingletonMono<LJUserManager>.Inst.rank.listRank[i];
				// m_nRank is 1-based and must be set before Show(true), which calls UpdateInfo to
				// draw the rank badge from it; for example the third entry gets rank 3.
				item.m_nRank			= i + 1;
				item.name				= (i + 1).ToString();
				item.Show(true);

				m_listItem.Add(item);
			}

			gridFriends.Reposition();
			uiScrollView.ResetPosition();

			goConnect.SetActive(!GSingletonMono<GFaceBookManager>.Inst.connected);

			// The coroutine scrolls toward the player's row and then hides the loading circle.
			StartCoroutine(SetRankPos());
		}
	}

	private void OnLeaderboardUICB(string _error)
	{
		if(string.IsNullOrEmpty(_error) == false)
		{
			return;
		}
	}

	/// <summary>
	/// An error or an unsuccessful login ends here without any message; on success achievements are
	/// loaded and the leaderboard is shown.
	/// </summary>
	public void OnGameServiceLoginCB(bool success, string _error)
	{
		if(string.IsNullOrEmpty(_error) == false)
			return;

		if(success)
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievements(null);
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievementDescriptions(null);
			GSingletonMono<VELROBEXGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID("Ranking", VoxelBusters.NativePlugins.eLeaderboardTimeScope.ALL_TIME, OnLeaderboardUICB);
		}
	}
	
	/// <summary>
	/// Reads the player's rank and the row count, waits until the end of the frame, then scrolls by
	/// moving the panel's clip offset and the scroll view's position by the same amount in opposite
	/// directions.
	/// </summary>
	private IEnumerator SetRankPos()
	{
		int nRank = GSingletonMono<LJUserManager>.Inst.rank.nRank;
		int nRankCount = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count;

		// Waiting here lets the Reposition and ResetPosition calls made in the same frame take
		// effect before the offset is added.
		yield return new WaitForEndOfFrame();

		// Rows are 110 units high. Near the bottom of the list the view scrolls to the last rows
		// instead of centring on the player; for example with 20 entries the shift is
		// 16*110-365-42 = 1353. Seven rows or fewer fit the view, so they are not shifted.
		if(7 < nRankCount && nRankCount - nRank < 7)
		{
			uiScrollView.panel.clipOffset -= Vector2.up * ((nRankCount - 4) * 110 - 365 - 42);
			uiScrollView.gameObject.transform.localPosition += Vector3.up * ((nRankCount - 4) * 110 - 365 - 42);
		}
		else if(nRank > 7)
		{
			// Otherwise a rank above 7 is shifted so the player's row comes into view; for example
			// rank 10 gives 9*110-365 = 625. Ranks 1 to 7 stay at the top.
			uiScrollView.panel.clipOffset -= Vector2.up * ((GSingletonMono<LJUserManager>.Inst.rank.nRank - 1) * 110 - 365);
			uiScrollView.gameObject.transform.localPosition += Vector3.up * ((GSingletonMono<LJUserManager>.Inst.rank.nRank - 1) * 110 - 365);
		}

		// wait지움
		GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false);
	}
}
