/// <summary>
/// Shows a localized loading label whose dots cycle every half second through 1, 2, 3 and 0 while
/// visible, with the repeating invoke cancelled on hide or on close.
/// </summary>
public class LJUILoadingCircle : GUIBase {

	public UILabel		uiLabelLoading		;
	
	int	m_nCount;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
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
		for(int i = 0, end = m_nCount % 4; i < end; i++)
		{
			str += ".";
		}
		uiLabelLoading.text = str;
	}

	public void OnClickClose()
	{
		Show(false, E_SHOW_TYPE.Hide);
	}
}
