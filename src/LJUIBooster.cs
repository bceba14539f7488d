/*
 * Builds the booster and upgrade lists once in Awake and refreshes the existing rows on every
 * Show. Awake creates one booster row for each item data entry. It also creates an upgrade row for
 * each upgrade type whose data at the user's current level has the Default use, sorted by nOrder.
 * Show and the tab buttons reset the scroll view; closing is handed to the menu panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIBooster : GUIBase
{
	public enum E_BoosterType
	{
		Booster,
		Upgrade,
	};
	
	public UIScrollView 		scrollView;
	public UIGrid				gridBooster;
	public UIGrid				gridUpgrade;
	
	E_BoosterType m_eBoostType;
	/// <summary>
	/// The setter only stores the value; neither branch does any work.
	/// </summary>
	public E_BoosterType eBoostType
	{
		get { return m_eBoostType; }
		set
		{
			m_eBoostType = value;
			
			if(E_BoosterType.Booster == m_eBoostType)
			{
			}
			else if(E_BoosterType.Upgrade == m_eBoostType)
			{
				
			}
		}
	}
	
	List<LJUIBoosterItem> 		m_listBooster = new List<LJUIBoosterItem>();
	List<LJUIUpgradeItem> 		m_listUpgrade = new List<LJUIUpgradeItem>();
	
	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		
		if(IsShow)
		{
			scrollView.ResetPosition();

			// Rows are not rebuilt here; each existing row reloads its own data when shown.
			for(int i = 0; i < m_listBooster.Count; i++)
			{
				m_listBooster[i].Show(true,E_SHOW_TYPE.Hide);
			}

			for(int i = 0; i < m_listUpgrade.Count; i++)
			{
				m_listUpgrade[i].Show(true,E_SHOW_TYPE.Hide);
			}
		}
	}
	
	public override void Awake ()
	{
		base.Awake ();
		
		scrollView.ResetPosition();
		
		foreach(KeyValuePair<int, LJCSVItem.S_Data> it in GSingleton<LJCSVManager>.Inst.item.hashData)
		{
			LJUIBoosterItem item = GSingletonMono<GUIManager>.Inst.GetPool<LJUIBoosterItem>(false,E_SHOW_TYPE.Default);
			
			if(item != null)
			{
				item.tmCache.parent = gridBooster.transform;
				item.tmCache.localScale = Vector3.one;
				item.sData = it.Value;
				item.Show(true, E_SHOW_TYPE.Hide);
				m_listBooster.Add(item);
			}
		}

		List<LJCSVUpgrade.S_Data> listSortUpgrade = new List<LJCSVUpgrade.S_Data>();
		
		// Starts at 1, so enum value 0 never gets a row; the upgrade level is read once here, so
		// the filter uses the levels current at Awake.
		for(int i = 1; i < (int)LJCSVUpgrade.E_TYPE.Total; i++)
		{
			LJCSVUpgrade.E_TYPE eType = (LJCSVUpgrade.E_TYPE)i;
			LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(eType,GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(eType));
			// Types whose current-level data is not the Default use get no row.
			if(data.eUse != LJCSVUpgrade.E_USE.Default)
			{
				continue;
			}
			listSortUpgrade.Add(data);
		}
		
		// Swapping whenever item j orders above item i sorts ascending: orders [3,1,2] become
		// [1,3,2] on the pass with i=1 and [1,2,3] on the pass with i=2.
		for(int i = 0; i < listSortUpgrade.Count; i++)
		{
			for(int j = 0; j < listSortUpgrade.Count; j++)
			{
				if(listSortUpgrade[j].nOrder > listSortUpgrade[i].nOrder)
				{
					LJCSVUpgrade.S_Data temp = listSortUpgrade[i];
					listSortUpgrade[i] = listSortUpgrade[j];
					listSortUpgrade[j] = temp;
				}
			}
		}
		
		//리스트 생성
		for(int i = 0; i < listSortUpgrade.Count; i++)
		{
			LJUIUpgradeItem upgradeItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIUpgradeItem>(false,E_SHOW_TYPE.Default);
			
			if(upgradeItem != null)
			{
				upgradeItem.tmCache.parent = gridUpgrade.transform;
				upgradeItem.tmCache.localScale = Vector3.one;
				
				upgradeItem.type = listSortUpgrade[i].eType;
				// Adding the index gives each row a distinct name in sorted order.
				upgradeItem.name = upgradeItem.ToString() + i.ToString();
				
				upgradeItem.Show(true,E_SHOW_TYPE.Default);
				
				m_listUpgrade.Add(upgradeItem);
			}
		}
		
		gridUpgrade.Reposition();
	}
	
	void _UpdateBooster()
	{
	}

	public void OnClickClose()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
	}
	
	public void OnClickBooster()
	{
		scrollView.ResetPosition();
	}

	public void OnClickUpgrade()
	{
		scrollView.ResetPosition();
	}
}
