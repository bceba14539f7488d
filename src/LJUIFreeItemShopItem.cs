/*
 * Renders one row of the free-reward shop and grants its reward. Assigning `data` redraws the row
 * through UpdateInfo. UpdateInfo picks a currency icon by reward type and a layout by action type:
 * watch an ad, offerwall, or visit a link. OnClickItem checks connectivity, then runs the action.
 * Gold and donut rewards for offerwall and link rows are added straight away. Ad rewards arrive
 * later through OnAdsMovieCB, which may swap the row to its follow-up entry.
 */
using UnityEngine;

public class LJUIFreeItemShopItem : GUIBase
{
    private const float			DEFAULT_POS_Y		= 25.0f;
    private const float			FREEITEM_POS_Y		= 9.0f;

	public UIButton				uiButtonItem;
	public UISprite				spriteItem;
	public UISprite				spriteMoney;
	public UILabel				labelName;
	public UILabel				labelSub;
	public UILabel				labelShowType;
    public UILabel              labelPrice;
    public GameObject[]			goType;

	private LJCSVFreeItemShop.S_Data	m_stData;
	public LJCSVFreeItemShop.S_Data data
	{
		get { return m_stData; }
		// The setter redraws immediately, so swapping the data row also refreshes every label.
		set { m_stData = value; UpdateInfo(); }
	}
	
	public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );

		if ( true == IsShow ) {
			UpdateInfo();
		}
	}
	
	// 정보 갱신
	public void UpdateInfo()
	{
		spriteItem.spriteName = m_stData.strIconName;
		labelName.text = Localization.Get(m_stData.strName);
        // A row with an amount of 0 shows "?" as its price.
        labelPrice.text = ( 0 == m_stData.nAmount ) ? "?" : m_stData.nAmount.ToString();
        labelShowType.text = Localization.Get( m_stData.strActionText );

		switch ( m_stData.eType ) {
			case LJCSVFreeItemShop.E_TYPE.Donut:
				spriteMoney.spriteName = "ic_donut";
                labelSub.text = Localization.Get( "free_donut" );
				break;
			case LJCSVFreeItemShop.E_TYPE.Gold:
                labelSub.text = Localization.Get( "free_chest_get" );
				spriteMoney.spriteName = "ic_gold";
				break;
			// Random-box and ad rows hide the price label. Only the visited-link case below also
			// touches it.
			case LJCSVFreeItemShop.E_TYPE.RandomBox:
				spriteMoney.spriteName = "ic_randombox";
				labelPrice.gameObject.SetActive( false );
				break;
			case LJCSVFreeItemShop.E_TYPE.AD:
				spriteMoney.spriteName = "ic_random_box";
				labelPrice.gameObject.SetActive (false);
				break;
		}
		// These sizes are set on every redraw, so the action-type cases below start from the same
		// baseline each time.
		labelName.height = 80;
		labelShowType.width = 80;

        switch ( m_stData.eActionType ) {
            case LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad:
                // The ad layout stacks the name above and the sub label below, 17.5 units either
                // side of the centre, in a 40-high name box.
                labelName.transform.localPosition = new Vector3( 0.0f, 17.5f, 0.0f );
                labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[0];
                labelName.height = 40;

                labelSub.transform.localPosition = new Vector3( 0.0f, -17.5f, 0.0f );
                labelSub.gameObject.SetActive( true );

                // Once today's first ad has been shown, the row advertises the chest reward and
                // enlarges and offsets the currency icon. Otherwise it shows the donut text at
                // normal scale.
                if ( true == GSingletonMono<LJUserManager>.Inst.todayADFirstShow ) {
                    labelSub.text = Localization.Get( "free_chest_get" );
					spriteMoney.transform.localPosition = new Vector3 ( 30.0f, 5.0f, 0.0f );
					spriteMoney.transform.localScale = new Vector3 ( 1.5f, 1.5f, 1.5f );
                } else {
                    labelSub.text = Localization.Get( "free_donut" );
					spriteMoney.transform.localPosition = Vector3.zero;
					spriteMoney.transform.localScale = new Vector3 ( 1.0f, 1.0f, 1.0f );
                }
                break;
            case LJCSVFreeItemShop.E_ACTIONTYPE.FreeCharge:
				labelName.transform.localPosition = Vector3.zero;
				labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[0];
				spriteMoney.transform.localPosition = new Vector3 ( 30.0f, 5.0f, 0.0f );
                // Offerwall rows hide the sub label and show the icon at double size.
                spriteMoney.transform.localScale = new Vector3( 2.0f, 2.0f, 2.0f );
                labelSub.gameObject.SetActive( false );
                break;
            case LJCSVFreeItemShop.E_ACTIONTYPE.URLView:
                // A link already visited collapses the row to a centred, 160-wide "visit" label,
                // with the icon, sub text and price hidden.
                if ( true == GSingletonMono<LJUserManager>.Inst.IsURLView( m_stData.nID ) ) {
                    spriteMoney.gameObject.SetActive( false );
                    labelSub.gameObject.SetActive( false );
                    labelPrice.gameObject.SetActive( false );
                    labelShowType.text = Localization.Get( "visit" );
                    labelShowType.transform.localPosition = Vector3.zero;
                    labelShowType.width = 160;
                } 
				labelName.transform.localPosition = Vector3.zero;
				labelName.color = GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().colorText[1];
                labelSub.gameObject.SetActive( false );
                break;
        }
	}

	/// <summary>
	/// Ad-completion callback passed to LJAdsManager.Show. On error nothing is granted. On success,
	/// retention is reported with the row's `strIGAWorks` key and the row's amount is credited by
	/// type; a random box opens the LJUIADReward panel instead.
	/// </summary>
	private void OnAdsMovieCB( bool error, int nRewardQty )
	{
		if ( true == error ) {
			return;
		} 
		GSingletonMono<GIgawManager>.Inst.retention( m_stData.strIGAWorks );
		
		switch ( m_stData.eType ) {
		case LJCSVFreeItemShop.E_TYPE.Gold:
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += m_stData.nAmount;
			break;
		case LJCSVFreeItemShop.E_TYPE.Donut:
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += m_stData.nAmount;
			break;
		case LJCSVFreeItemShop.E_TYPE.RandomBox:
			GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;			
		}

		// The first completed ad of the day is handled once. It shows the ad completion panel,
		// sets the daily flag, and replaces this row with the row named by `nNextID`. The `data`
		// setter redraws the row before the sub text is overwritten.
		if ( false == GSingletonMono<LJUserManager>.Inst.todayADFirstShow ) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().ShowAD();
            GSingletonMono<LJUserManager>.Inst.todayADFirstShow = true;
			data = GSingleton<LJCSVManager>.Inst.freeItemShop.GetData( data.nNextID );
			labelSub.text = Localization.Get( "free_chest_get" );
        }
	}

    public void OnClickItem()
    {
        // With no network the click only shows a message box, and nothing is granted or recorded.
        if ( GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None ) {
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text	= Localization.Get( "messagebox" );
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text	= Localization.Get( "network_disconnect" );
            GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
            return;
        }

        switch ( data.eActionType ) {
            case LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad:
                if ( true == GSingletonMono<LJAdsManager>.Inst.IsReady() ) {
                    // The reward for an ad is granted in OnAdsMovieCB. The return below skips the
                    // grant step, so the reward is not paid twice.
                    GSingletonMono<LJAdsManager>.Inst.Show( 0, OnAdsMovieCB );
                } else {
                    //// 광고 없을때.
                    GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
                    GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get( "messagebox" );
                    GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get( "no_ad" );
                    GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
                }
                return;
            case LJCSVFreeItemShop.E_ACTIONTYPE.FreeCharge:
				// Opening the offerwall falls through to the grant step, so a gold or donut amount
				// on this row is credited at once.
				GSingletonMono<LJAdsManager> .Inst.ShowOfferwall();
                break;
            case LJCSVFreeItemShop.E_ACTIONTYPE.URLView:
                Application.OpenURL( m_stData.strLinkURL );
                GSingletonMono<GIgawManager>.Inst.retention( m_stData.strIGAWorks );
                // A link is opened and reported on every click, but its reward is paid only the
                // first time. Later clicks return before the grant step.
                if ( true == GSingletonMono<LJUserManager>.Inst.IsURLView( m_stData.nID ) ) {
                    return;
                }
                GSingletonMono<LJUserManager>.Inst.SetURLView( m_stData.nID, true );
                break;
        }

        // Only gold and donut are credited here. Other reward types on a non-ad row grant nothing.
        switch ( m_stData.eType ) {
		case LJCSVFreeItemShop.E_TYPE.Gold:
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += m_stData.nAmount;
                break;
            case LJCSVFreeItemShop.E_TYPE.Donut:
                GSingletonMono<LJUserManager>.Inst.userInfo.nCash += m_stData.nAmount;
                break;
        }

        // Redraws so a link just marked as visited switches to its collapsed layout.
        UpdateInfo();
    }
}
