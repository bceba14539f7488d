using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Shop row for a paid product: donuts or gold bought through the store.
/// </summary>
public class LJUIShopItem : GUIBase
{
	public UIButton				uiButtonItem;
	public UISprite				spriteItem;
	public UISprite				spriteMoney;
	public UILabel				labelName;
	public UILabel				labelAmount;
	public UILabel				labelPrice;

	private LJCSVShop.S_Data	m_stData;
	public LJCSVShop.S_Data data
	{
		get { return m_stData; }
		// Setting data immediately redraws the row.
		set { m_stData = value; UpdateInfo(); }
	}

	public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );

		if ( true == IsShow ) {
			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		spriteItem.spriteName = m_stData.strSprite;
		labelName.text = Localization.Get( m_stData.strName );
		labelAmount.text = m_stData.nAmount.ToString( "N0" );
		// The price is the store's text, currency included.
		labelPrice.text = m_stData.strPrice;
		spriteMoney.spriteName = ( LJCSVShop.E_TYPE.Donut == m_stData.eType ) ? "ic_donut" : "ic_gold";
	}

	public void OnClickItem()
	{
		GSingletonMono<VELROBEXBillingManager>.Inst.BuyProduct( m_stData.strProduct, OnBuyCB );
	}

	void OnBuyCB( VELROBEXBillingManager.E_BILLING_RESULT eResult, BillingTransaction transaction )
	{
		BillingBuy( eResult, m_stData.eType, m_stData.nAmount, m_stData.strIGAWorks );
	}

	/// <summary>
	/// Credits a purchase, bought here or restored by LJStorage. Only a successful result gives
	/// anything.
	/// </summary>
	public static void BillingBuy( VELROBEXBillingManager.E_BILLING_RESULT eResult, LJCSVShop.E_TYPE eType, int nAmount, string strIGAWorks )
	{
		if ( VELROBEXBillingManager.E_BILLING_RESULT.Success != eResult ) {
			return;
		}

		switch ( eType ) {
		case LJCSVShop.E_TYPE.Donut:
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += nAmount;
			break;
		case LJCSVShop.E_TYPE.Gold:
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += nAmount;
			break;
		}
		GSingletonMono<LJUserManager>.Inst.buyCount++;

		GSingletonMono<GIgawManager>.Inst.retention( strIGAWorks );

		// A revive popup waiting for donuts can now be paid (it does nothing when not shown).
		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().RefreshBtn();
	}
}
