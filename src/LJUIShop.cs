using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop: paid rows (LJCSVShop, one LJUIShopItem each) and free rows (LJCSVFreeItemShop, one
/// LJUIFreeItemShopItem each), of which the current tab shows one kind. The rows are made on the
/// first UpdateInfo and kept.
/// </summary>
public class LJUIShop : GUIBase
{
	// Tabs by the numbers callers give nCurrentShop: the free button opens 2, the revive popup's
	// donut button 3.
	const int SHOP_GOLD		= 1;
	const int SHOP_FREE		= 2;
	const int SHOP_DONUT	= 3;

	public int					nCurrentShop	= SHOP_DONUT;
	// Free row name colours: 0 for ad and offerwall rows, 1 for link rows.
	public Color[]				colorText		= new Color[] { Color.white, new Color(1.0f, 0.85f, 0.3f) };

	bool						m_IsCreated		= false;
	List<LJUIShopItem>			m_listShop		= new List<LJUIShopItem>();
	List<LJUIFreeItemShopItem>	m_listFree		= new List<LJUIFreeItemShopItem>();

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			UpdateInfo();
		}
	}

	/// <summary>
	/// Shows the rows of the current tab, each redrawn, and hides the others.
	/// </summary>
	public void UpdateInfo()
	{
		_CreateList();

		for(int i = 0; i < m_listShop.Count; ++i)
		{
			LJCSVShop.E_TYPE eType = m_listShop[i].data.eType;
			bool IsTab = (SHOP_GOLD == nCurrentShop && LJCSVShop.E_TYPE.Gold == eType) ||
						 (SHOP_DONUT == nCurrentShop && LJCSVShop.E_TYPE.Donut == eType);
			m_listShop[i].Show(IsTab, E_SHOW_TYPE.Hide);
		}

		for(int i = 0; i < m_listFree.Count; ++i)
		{
			m_listFree[i].Show(SHOP_FREE == nCurrentShop, E_SHOW_TYPE.Hide);
		}

		uiGrid.Reposition();
		uiScrollView.ResetPosition();
	}

	/// <summary>
	/// Made on first use rather than in Awake, since a free row's redraw asks GUIManager for this
	/// panel.
	/// </summary>
	void _CreateList()
	{
		if(m_IsCreated)
		{
			return;
		}
		m_IsCreated = true;

		foreach(KeyValuePair<int, LJCSVShop.S_Data> it in GSingleton<LJCSVManager>.Inst.shop.hashData)
		{
			LJUIShopItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIShopItem>(false, E_SHOW_TYPE.Default);
			if(null != item)
			{
				// Taken for good, so the next GetPool does not hand out the same hidden row.
				item.isUsed = true;
				item.tmCache.parent = uiGrid.transform;
				item.tmCache.localScale = Vector3.one;
				item.data = it.Value;
				m_listShop.Add(item);
			}
		}

		foreach(KeyValuePair<int, LJCSVFreeItemShop.S_Data> it in GSingleton<LJCSVManager>.Inst.freeItemShop.hashData)
		{
			// Rows reached only through another row's next entry are not listed.
			if(false == it.Value.IsShow)
			{
				continue;
			}

			LJUIFreeItemShopItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIFreeItemShopItem>(false, E_SHOW_TYPE.Default);
			if(null != item)
			{
				item.isUsed = true;
				item.tmCache.parent = uiGrid.transform;
				item.tmCache.localScale = Vector3.one;
				// An ad row whose first ad of the day was already watched offers its next entry,
				// as the row itself switches after that ad.
				if(LJCSVFreeItemShop.E_ACTIONTYPE.Show_ad == it.Value.eActionType && GSingletonMono<LJUserManager>.Inst.todayADFirstShow)
				{
					item.data = GSingleton<LJCSVManager>.Inst.freeItemShop.GetData(it.Value.nNextID);
				}
				else
				{
					item.data = it.Value;
				}
				m_listFree.Add(item);
			}
		}
	}

	public void OnClickGold()
	{
		nCurrentShop = SHOP_GOLD;
		UpdateInfo();
	}

	public void OnClickFree()
	{
		nCurrentShop = SHOP_FREE;
		UpdateInfo();
	}

	public void OnClickDonut()
	{
		nCurrentShop = SHOP_DONUT;
		UpdateInfo();
	}

	public void OnClickClose()
	{
		Show(false, E_SHOW_TYPE.Hide);
	}
}
