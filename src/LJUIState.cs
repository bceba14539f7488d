using UnityEngine;

/// <summary>
/// The lobby's gold and donut counts, redrawn whenever either changes (a purchase, a reward, a
/// reset).
/// </summary>
public class LJUIState : GUIBase
{
	public UILabel uiLabelGold;
	public UILabel uiLabelCash;

	int m_nGold;
	int m_nCash;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			UpdateInfo();
		}
	}

	void Update()
	{
		if(m_nGold != GSingletonMono<LJUserManager>.Inst.userInfo.nGold ||
		   m_nCash != GSingletonMono<LJUserManager>.Inst.userInfo.nCash)
		{
			UpdateInfo();
		}
	}

	void UpdateInfo()
	{
		m_nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold;
		m_nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;

		uiLabelGold.text = m_nGold.ToString("N0");
		uiLabelCash.text = m_nCash.ToString("N0");
	}
}
