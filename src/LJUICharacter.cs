/*
 * Runs the character shop and selection window. Awake fills a scrolling grid with one pooled
 * LJUICharacterItem per row of the character table. Each frame, Update treats the item with the
 * largest local scale as the selected one and writes its ID to selectID. The selectID setter acts
 * only on a change: it loads the table row, rebuilds the 3D preview and recomputes the button
 * state. btnState activates one GameObject from listGoButton per state. The buy, select and
 * Facebook handlers change the user record and then call UpdateButton and _UpdateItemCheck, so the
 * buttons and item marks follow the new ownership and selection.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// 캐릭터 창
public class LJUICharacter : GUIBase
{
	#region enum & const

	/// <summary>
	/// Each value is also the index of its button GameObject in listGoButton.
	/// </summary>
	public enum E_ButtonState
	{
		None 	= 0,
		Select	= 1,	// 구매 완료, 선택 전
		Selected	= 2,	// 구매 완료, 선택 후
		FaceBook	= 3,	// 페이스북 로그인
		Limit		= 4

	}

	/// <summary>
	/// Divisor that turns 0–255 color values from the table into Unity's 0–1 range. For example,
	/// 128 becomes about 0.502.
	/// </summary>
	const float COLOR_MAX	= 255.0f;

	#endregion


	#region public var

	public UITexture		imgName;
	public UILabel			labelName;
	public UILabel			labelInfo;
	public UILabel			labelInfoSub;
	public UILabel			labelPrice;
	public UILabel			labelCash;
	/// <summary>
	/// Button groups indexed by E_ButtonState. The btnState setter leaves only the matching index
	/// active.
	/// </summary>
	public List<GameObject>	listGoButton;
	public UIButton			uiButtonBuy;
	public Transform		tmSelect;
	/// <summary>
	/// Price-icon pair: index 0 is shown for gold prices and index 1 for cash prices.
	/// </summary>
	public GameObject[]		goPriceType;
	public UICenterOnChild	center;
	public UILabel			labelLimitFloor;
	public UILabel			labelLimitPrice;
	public UIButton			buttonLimitBuy;
	public SpringPanel		springPanel;

	#endregion


	#region private var


	List<LJUICharacterItem>		m_listCharacter		= new List<LJUICharacterItem>();
	LJObjCharacterUI			m_objCharUI;			///< 캐릭터
	int							m_nSelectID;			///< 값이 변경되면 캐릭터 업데이트 합니다.
	LJUICharacterItem			m_selCharacterItem;		///<센터 아이템
	E_ButtonState				m_eButton;				///< 버튼 상태
	LJCSVCharacter.S_Data		m_sCharData;			///< 데이터

	#endregion


	#region public func
	public int selectID
	{
		get
		{
			return m_nSelectID;
		}
		set
		{
			// Update assigns this every frame, so the early return keeps the model from being
			// rebuilt unless the centered character actually changes.
			if( m_nSelectID == value ) return;

			m_nSelectID = value;
			// The row is loaded before _UpdateCharacter and UpdateButton, since both read
			// m_sCharData.
			m_sCharData = GSingleton<LJCSVManager>.Inst.character.GetData( m_nSelectID );

			_UpdateCharacter();
			UpdateButton();
		}
	}

	public E_ButtonState btnState
	{
		get
		{
			return m_eButton;
		}
		set
		{
			m_eButton = value;
			// For example, Selected (2) activates listGoButton[2] and turns every other entry off.
			for( int i=0; i<listGoButton.Count; ++i )
			{
				if( (int)m_eButton == i )
				{
					listGoButton[i].SetActive( true );
				}
				else
				{
					listGoButton[i].SetActive( false );
				}
			}
		}
	}

	public override void Show ( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
	{
		base.Show ( IsShow, eType );

		if( IsShow )
		{
			for(int i = 0; i < m_listCharacter.Count; ++i)
			{
				// Only the item for the user's current character gets the scroll-to coroutine.
				if(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == m_listCharacter[i].data.nID)
				{
	
					StartCoroutine(ScrollReFresh(m_listCharacter[i]));
				}
			}
			// Seeds the largest-scale search in Update. Indexing [0] assumes the grid built in
			// Awake has at least one item.
			m_selCharacterItem = m_listCharacter[0];
			UpdateButton();
			_UpdateItemCheck();
			_LoadCharacter();
		}
	}
	/// Scroll 강제 로딩
	private IEnumerator ScrollReFresh(LJUICharacterItem item)
	{
		// Waits until the spring panel has a non-zero target before re-centering.
		while(springPanel.target.sqrMagnitude == 0)
			yield return null;
		
		// Triggers the item's own center-on-click handler, which sets the spring target that is
		// read next.
		item.centerClick.SendMessage("OnClick");
		
		// Moves the scroll view to the target x and sets the clip offset to minus that x, so the
		// view jumps to the centered item at once.
		uiScrollView.transform.localPosition = new Vector3 (springPanel.target.x, uiScrollView.transform.localPosition.y, 0);
		uiScrollView.panel.clipOffset = new Vector2 (springPanel.target.x * -1, uiScrollView.panel.clipOffset.y);
	}
	#endregion


	#region unity func

	public override void Awake()
	{
		base.Awake();

		// Loads the user's current character before the grid items exist.
		selectID = GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID;

		foreach( KeyValuePair<int, LJCSVCharacter.S_Data> ele in GSingleton<LJCSVManager>.Inst.character.hashData )
		{			
			// The pool may return null, and such rows are simply left out of the grid.
			LJUICharacterItem	item	= GSingletonMono<GUIManager>.Inst.GetPool<LJUICharacterItem>(false);
			if(null != item)
			{
				// Each item is parented under the grid with unit scale. Update later compares
				// these scales to find the centered item.
				item.tmCache.parent = uiGrid.transform; 			
				item.tmCache.localScale = Vector3.one;

				item.data = ele.Value;
				item.name = ele.Value.strName;

				item.Show(true, E_SHOW_TYPE.Default);

				m_listCharacter.Add(item);
			}
		}
	}

	/// 구매 버튼 눌름
	public void OnClickBuy()
	{
		// Cash-priced characters cost donuts (nCash), while Limit and Gold both cost nPrice in
		// gold. The balance is not checked here; UpdateButton disables the buy collider when funds
		// are short.
		switch( m_sCharData.eType )
		{
		case LJCSVCharacter.E_PRICE_TYPE.Cash :
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash - m_sCharData.nCash;
			break;
		case LJCSVCharacter.E_PRICE_TYPE.Limit :
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold - m_sCharData.nPrice;	
			break;
		case LJCSVCharacter.E_PRICE_TYPE.Gold :
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold - m_sCharData.nPrice;	
			break;
		}
		// Records the character through SetCharacter, then refreshes the buttons and item marks.
		GSingletonMono<LJUserManager>.Inst.SetCharacter(m_nSelectID);
		UpdateButton();
		_UpdateItemCheck();
	}

	/// 구매 여부 확인
	public void OnClickBuyPrompt()
	{
	}

	/// 선택 버튼 눌림
	public void OnClickSelect()
	{
		// Only changes the selected character. UpdateButton then shows Selected for it.
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = m_nSelectID;
		UpdateButton();
		_UpdateItemCheck();
	}

	/// 바 위에 닫기버튼
	public void OnclickClose()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
	}
	/// 패이스북 버튼
	public void OnClickFaceBook()
	{
		if (GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}
		else
		{

			// The wait overlay stays up until OnFacebookLoginCB hides it.
			GSingletonMono<GUIManager>.Inst.Get<LJUIWait> ().Show (true, E_SHOW_TYPE.Hide);
			GSingletonMono<GFaceBookManager>.Inst.Login(new GFaceBookManager.func(OnFacebookLoginCB), true);
		}
	}

	/// 버튼 업데이트
	public void UpdateButton()
	{
		// 페이스북 캐릭터 일때
		if( m_sCharData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook )
		{

			// Facebook characters ignore ownership and depend only on publishAction: without it,
			// the Facebook login button is shown.
			if(GSingletonMono<GFaceBookManager>.Inst.publishAction == true)
			{
				if( m_nSelectID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID )
				{
					btnState = E_ButtonState.Selected;
				}
				else
				{
					btnState = E_ButtonState.Select;
				}
			}
			else
			{
				btnState = E_ButtonState.FaceBook;	
			}
		}
		// 비 페이스북 캐릭터 일때
		else
		{
			// 구매한 경우
			if( GSingletonMono<LJUserManager>.Inst.HasCharacter(m_nSelectID) )
			{
				if( m_nSelectID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID )
				{
					btnState = E_ButtonState.Selected;
				}
				else
				{
					btnState = E_ButtonState.Select;
				}
			}
			// 구매 안한 경우
			else
			{
				if( m_sCharData.eType == LJCSVCharacter.E_PRICE_TYPE.Limit )
				{
					// Reaching the required floor grants a Limit character through SetCharacter.
					// The method then calls itself to redraw the buttons.
					if( GSingletonMono<LJUserManager>.Inst.totalScore.nFloor >= m_sCharData.nLimitFloor )
					{
						GSingletonMono<LJUserManager>.Inst.SetCharacter(m_nSelectID);
						UpdateButton();
					}
					else
					{
						btnState = E_ButtonState.Limit;

						labelLimitPrice.text = m_sCharData.nPrice.ToString("N0");
						labelLimitFloor.text = string.Format( Localization.Get("unlock_desc"), m_sCharData.nLimitFloor );

						// Unaffordable shows as Disabled, and the BoxCollider is turned off so
						// taps are not received. For example, a price of 5000 with 4000 gold is
						// disabled.
						if( m_sCharData.nPrice > GSingletonMono<LJUserManager>.Inst.userInfo.nGold )
						{
							buttonLimitBuy.state = UIButtonColor.State.Disabled;
							buttonLimitBuy.GetComponent<BoxCollider>().enabled = false;
						}
						else
						{
							buttonLimitBuy.state = UIButtonColor.State.Normal;	
							buttonLimitBuy.GetComponent<BoxCollider>().enabled = true;
						}
					}
				}
				else
				{
					// Non-Limit characters the user does not own show the buy button group, set up
					// by price type below.
					btnState = E_ButtonState.None;

					switch( m_sCharData.eType )
					{
					case LJCSVCharacter.E_PRICE_TYPE.Cash :
						goPriceType[0].SetActive( false );
						goPriceType[1].SetActive( true );
						
						// Cash characters compare nCash against the donut balance; gold characters
						// below compare nPrice against the gold balance.
						if( m_sCharData.nCash > GSingletonMono<LJUserManager>.Inst.userInfo.nCash )
						{							
							uiButtonBuy.state = UIButtonColor.State.Disabled;
							uiButtonBuy.GetComponent<BoxCollider>().enabled = false;
						}
						else
						{
							uiButtonBuy.state = UIButtonColor.State.Normal;	
							uiButtonBuy.GetComponent<BoxCollider>().enabled = true;
						}
						
						break;
					case LJCSVCharacter.E_PRICE_TYPE.Gold :
						goPriceType[0].SetActive( true );
						goPriceType[1].SetActive( false );

						if( m_sCharData.nPrice > GSingletonMono<LJUserManager>.Inst.userInfo.nGold )
						{
							uiButtonBuy.state = UIButtonColor.State.Disabled;
							uiButtonBuy.GetComponent<BoxCollider>().enabled = false;
						}
						else
						{
							uiButtonBuy.state = UIButtonColor.State.Normal;	
							uiButtonBuy.GetComponent<BoxCollider>().enabled = true;
						}
						break;
					}
				}
			}
		}
	}

	#endregion


	#region private func

	/// 모든 캐릭터 이미지 갱신
	void _UpdateItemCheck()
	{
		for( int i=0; i<m_listCharacter.Count; ++i )
		{
			// Each item refreshes itself after an ownership or selection change.
			m_listCharacter[i].UpdateCheck();
		}
	}

	/// 캐릭터 모델링, 텍스트 확인
	bool _LoadCharacter()
	{
		// The texts are refreshed on every call, even when a model already exists.
		labelName.text			= Localization.Get( m_sCharData.strName );
		labelInfo.text			= Localization.Get( m_sCharData.strInfo );
		labelInfoSub.text		= Localization.Get( m_sCharData.strInfoSub );

		// An existing model is kept. _UpdateCharacter clears it first when the character changes.
		if( null != m_objCharUI ) return true;

		m_objCharUI	= LJObjCharacterUI.Create( m_sCharData.nID, tmSelect, LJObjCharacterUI.E_STATE.Shop );

		// False when the model could not be created, so _UpdateCharacter skips the price and color
		// update.
		if( null == m_objCharUI ) return false;

		return true;
	}

	/// 캐릭터 갱신
	void _UpdateCharacter()
	{
		LJObjCharacterUI.Destroy( m_objCharUI );
		// Clearing the reference is what lets _LoadCharacter create the new model.
		m_objCharUI	= null;
		
		if( !_LoadCharacter() ) return;

		labelPrice.text			= m_sCharData.nPrice.ToString("N0");
		labelCash.text			= m_sCharData.nCash.ToString("N0"); 

		// Table colors are stored as 0–255 and scaled by COLOR_MAX. For example, (255, 128, 0)
		// becomes about (1, 0.502, 0).
		imgName.color			= new Color( m_sCharData.fColorR / COLOR_MAX , m_sCharData.fColorG / COLOR_MAX , m_sCharData.fColorB / COLOR_MAX );
	}
	#endregion



	#region unity func

	public void Update()
	{
		for( int i=0; i<m_listCharacter.Count; ++i )
		{
			// Compares squared scale lengths. The item drawn largest becomes m_selCharacterItem.
			if( m_listCharacter[i].tmCache.localScale.sqrMagnitude > m_selCharacterItem.tmCache.localScale.sqrMagnitude )
			{
				m_selCharacterItem = m_listCharacter[i];
			}
		}

		selectID = m_selCharacterItem.data.nID;
	}

	void OnFacebookLoginCB( string error, bool IsCancelled )
	{
		// The wait overlay opened in OnClickFaceBook is closed on every outcome.
		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show( false, E_SHOW_TYPE.Hide );

		if(!string.IsNullOrEmpty(error))
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, E_SHOW_TYPE.Hide);

			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format( Localization.Get("FacebookError"), error );
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}
		else if(IsCancelled)
		{
			// A cancelled login is followed by an explicit logout.
			GSingletonMono<GFaceBookManager>.Inst.Logout();
		}
		else
		{
			// A success without publishAction changes nothing here.
			if(GSingletonMono<GFaceBookManager>.Inst.publishAction)
			{

				GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(null);
				GSingletonMono<GFaceBookManager>.Inst.LoadFriend(null);
				GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, E_SHOW_TYPE.Hide);

				// Switches the user to the configured Facebook character, then rebuilds the model
				// and buttons.
				GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = LJConfig.SET_CHARACTER_FACEBOOK;
				_UpdateCharacter();
				UpdateButton();
				_UpdateItemCheck();
				GSingletonMono<GIgawManager>.Inst.retention("fb_connect");
			}
		}
	}

	#endregion
}
