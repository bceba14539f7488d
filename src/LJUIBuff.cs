/*
 * Shows one timer row per active buff type. Add reuses the existing row for the buff's type or
 * takes a new one from the pool, places it under the grid and repositions the grid. Each row
 * removes itself from the dictionary when it hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIBuff : GUIBase
{
	int m_nBuffCount = 0;
	
	public Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem> hashBuffItem
	{
		get { return m_hashBuffItem; }
		set { m_hashBuffItem = value; }
	}
	
	Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem> m_hashBuffItem = new Dictionary<LJCSVUpgrade.E_TYPE, LJUIBuffItem>();
	
	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		if(IsShow)
		{
			// The name counter restarts at zero each time the panel is shown, and hiding the panel
			// clears every tracked row.
			m_nBuffCount = 0;
		}
		else
		{
			m_hashBuffItem.Clear();
		}
	}
	
	public void Add(LJBuff buff)
	{
		LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(buff.type, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(buff.type));
		
		// Buffs whose upgrade data at the current level is not the Default use get no row.
		if(data.eUse != LJCSVUpgrade.E_USE.Default)
		{
			return;
		}
		
		LJUIBuffItem uiBuffItem = null;
		
		// 버프가 버프 리스트에 없으면
		if(m_hashBuffItem.TryGetValue(buff.type, out uiBuffItem) == false)
		{
			uiBuffItem = GSingletonMono<GUIManager>.Inst.GetPool<LJUIBuffItem>(true,E_SHOW_TYPE.Default);
			uiBuffItem.tmCache.parent = uiGrid.transform;
			uiBuffItem.tmCache.localPosition = Vector3.zero;
			m_hashBuffItem.Add(buff.type,uiBuffItem);
		}
		
		// Every Add, including a refresh of an existing type, gives the row the next number: the
		// third Add names it "2".
		uiBuffItem.name = m_nBuffCount++.ToString();
		
		uiBuffItem.buff = buff;
		uiBuffItem.Show(true,E_SHOW_TYPE.Hide);
		uiGrid.Reposition();
	}
}
