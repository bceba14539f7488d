/*
 * One purchasable booster row. Showing it reloads the name, the info text, the owned count and the
 * price. The buy collider is disabled while the user's gold or cash is below the price listed in
 * the item table. A purchase deducts the price, adds one to the owned count and then refreshes the
 * row.
 */
using UnityEngine;

public class LJUIBoosterItem : GUIBase
{
	LJCSVItem.S_Data m_sData;
	
	public UISprite spriteBooster;
	public UILabel labelName;
	public UILabel labelValue;
	public UILabel labelInfo;
	public UISprite spritePrice;
	public UILabel labelPrice;
	public BoxCollider boxCollider;
	public UIButton btnBuy;
	
	public LJCSVItem.S_Data sData
	{
		get { return m_sData; }
		set
		{
			m_sData = value;
		}
	}
	
	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		
		if(IsShow)
		{
			// isUsed is set before the refresh each time the row is shown.
			isUsed = true;
			_UpdateInfo();
		}
	}
	
	void _UpdateInfo()
	{
		labelName.text = sData.strName;
		labelInfo.text = sData.strInfo;
		
		labelValue.text = string.Format("보유량: {0}개",GSingletonMono<LJUserManager>.Inst.GetItemAmount(sData.nID));
		
		spriteBooster.spriteName = sData.strSprite;
		
		// The price type is read from the item table by ID; if it is neither gold nor cash, the
		// price label and the collider keep their previous state.
		if(GSingleton<LJCSVManager>.Inst.item.GetData(sData.nID).ePriceType == LJCSVItem.E_PRICETYPE.Gold)
		{
			labelPrice.text = sData.nGold.ToString("N0");
			spritePrice.spriteName = "coin";
			
			if(GSingletonMono<LJUserManager>.Inst.userInfo.nGold < GSingleton<LJCSVManager>.Inst.item.GetData(sData.nID).nGold)
			{
				// Disabling the collider blocks clicks; for example, 90 gold against a price of
				// 100 leaves the row unclickable.
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
				// Reset to Normal when re-enabled, so the button does not keep a stale visual
				// state.
				btnBuy.SetState(UIButtonColor.State.Normal,true);
			}
		}
		else if(GSingleton<LJCSVManager>.Inst.item.GetData(sData.nID).ePriceType == LJCSVItem.E_PRICETYPE.Cash)
		{
			labelPrice.text = sData.nCash.ToString("N0");
			spritePrice.spriteName = "ruby";

			if(GSingletonMono<LJUserManager>.Inst.userInfo.nCash < GSingleton<LJCSVManager>.Inst.item.GetData(sData.nID).nCash)
			{
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.enabled = true;
				btnBuy.SetState(UIButtonColor.State.Normal,true);
			}
		}
	}
	
	public void OnClickBuy()
	{
		// Buying subtracts the price in the item's price type and adds one to the owned count, then
		// refreshes the row so affordability updates.
		if(sData.ePriceType == LJCSVItem.E_PRICETYPE.Cash)
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= sData.nCash;
		else
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold -= sData.nGold;
		int nValue = GSingletonMono<LJUserManager>.Inst.GetItemAmount(sData.nID);
		nValue++;
		GSingletonMono<LJUserManager>.Inst.SetItemAmount(sData.nID,nValue);
		_UpdateInfo();
	}
	
	public void OnDestroy ()
	{
	}
}
