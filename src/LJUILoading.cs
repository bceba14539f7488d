/*
 * On show, picks a tip, loads its texture and localized text, and animates trailing dots every
 * half second until hidden.
 */
using UnityEngine;

public class LJUILoading : GUIBase {

	public UITexture	uiTexture			;
	public UILabel		uiLabelText			;
	public UILabel		uiLabelLoading		;
	
	int	m_nCount;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			LJCSVTip.S_Data data = GSingleton<LJCSVManager>.Inst.tip.GetData();
			uiTexture.mainTexture = Resources.Load(data.strTexture) as Texture;
			uiLabelText.text = Localization.Get(data.strText);

			m_nCount = 0;
			base.InvokeRepeating("OnNowLoading", 0.5f, 0.5F);
		}
		else
		{
			base.CancelInvoke();
		}
	}

	void OnNowLoading()
	{
		string str =  Localization.Get("loading");
		m_nCount++;
		// The dot count is m_nCount % 4, so successive ticks show 1, 2, 3, 0, 1 dots.
		for(int i = 0, end = m_nCount % 4; i < end; i++)
		{
			str += ".";
		}
		uiLabelLoading.text = str;
	}

}
