/*
 * One buff timer row. Assigning the buff loads its icon and localized text from the level-0
 * upgrade data. Each frame the bar is filled with the buff's remaining share of its duration. The
 * row hides itself once time runs out and removes its entry from LJUIBuff's dictionary.
 */
using UnityEngine;

public class LJUIBuffItem : GUIBase
{
	public UIProgressBar 	progressBartBuff;
	public UISprite			uiSpriteIcon;
	public UILabel			labelDesc;
	private LJBuff 			m_buff;
	public LJBuff buff
	{
		set
		{
			m_buff = value;
			uiSpriteIcon.spriteName = GSingleton<LJCSVManager>.Inst.upgrade.GetData(value.type,0).strSprite;
			labelDesc.text = Localization.Get(GSingleton<LJCSVManager>.Inst.upgrade.GetData(value.type,0).strSimpleInfo);
		}
	}
	
	public override void Show( bool IsShow, E_SHOW_TYPE eType= E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		if(IsShow)
		{
		}
		else
		{
			// Removing the type here lets the next Add of the same buff create a fresh row.
			GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().hashBuffItem.Remove(m_buff.type);
		}
	}
	
	void Update ()
	{
		if(null == m_buff ||
			0.0f >= m_buff.leftTime)
		{
			Show(false,E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().uiGrid.Reposition();
			return;
		}
		
		// The fill is remaining time over duration: 3 s left of 10 s gives 0.3.
		progressBartBuff.value = m_buff.leftTime / m_buff.duration;
	}
	
	public override void OnLocalize ()
	{
		base.OnLocalize ();
		// Assigning the buff again reloads its description in the new language.
		buff = m_buff;
	}
}
