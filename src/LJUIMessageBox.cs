/*
 * A modal dialog whose button set is chosen by type: OK, Yes/No or Quit/Cancel. Callers set type,
 * the two labels and any callbacks, then call Show. A click runs its callback once, clears it and
 * hides the box.
 */
using UnityEngine;

public class LJUIMessageBox : GUIBase {

	public enum E_TYPE
	{
		OK			= 0	,
		YesNo		= 1	,
		QuitCancel	= 2	,
		Total			,
	}

	public delegate	void 		Func				();

	public UILabel				uiLabelSubjects		;
	public UILabel				uiLabelContents		;
	public UILabel				uiLabelYesbtn		;
	public UILabel				uiLabelNobtn		;
	public GameObject        	goBtnOK             ;
	public GameObject        	goBtnYesNo          ;
	public GameObject        	goBtnQuitCancel     ;

	/// <summary>
	/// Starts as Total so that the first type assignment always differs and activates a button set.
	/// </summary>
	E_TYPE			m_eType 		= E_TYPE.Total		;
	Func		    m_callbackOK							;
	Func		    m_callbackNo							;

	public E_TYPE		type				
	{
		set
		{
			// An unchanged type is skipped, so the Yes/No labels are fetched only when the type
			// changes to YesNo.
			if(m_eType != value)
			{
				m_eType = value;
				switch(m_eType)
				{
					case E_TYPE.OK:
					goBtnOK.SetActive(true);
					goBtnYesNo.SetActive(false);
					goBtnQuitCancel.SetActive(false);
						break;
					case E_TYPE.YesNo:
					goBtnOK.SetActive(false);
					goBtnYesNo.SetActive(true);
					goBtnQuitCancel.SetActive(false);
					uiLabelYesbtn.text = Localization.Get("yes");
					uiLabelNobtn.text = Localization.Get("no");
						break;
					case E_TYPE.QuitCancel:
					goBtnOK.SetActive(false);
					goBtnYesNo.SetActive(false);
					goBtnQuitCancel.SetActive(true);
						break;
				}
			}
		}
	}
	/// <summary>
	/// The callbacks are cleared after a click and when the box is disabled, so they must be
	/// assigned again every time the box is opened.
	/// </summary>
	public Func			callbackOK		
	{
	    get		{return m_callbackOK; }
		set		{m_callbackOK = value; }
	}
	public Func			callbackNo		
	{
	    get		{return m_callbackNo; }
		set		{m_callbackNo = value; }
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (isShow)
        {
        }
    }

    public override void OnDisable( )
    {
        base.OnDisable();
		// Both callbacks are dropped on disable, so a later box never runs an earlier one.
		m_callbackOK = null;
		m_callbackNo = null;
    }

    /// <summary>
    /// The callback is cleared after it runs, so a second click before hiding runs nothing.
    /// </summary>
    public void OnClickOK()
    {
		if(m_callbackOK != null)
		{
			m_callbackOK();
			m_callbackOK = null;
		}
        Show(false, E_SHOW_TYPE.Hide);
    }


    /// <summary>
    /// Runs callbackNo, as the cancel-side button of both Yes/No and Quit/Cancel calls this
    /// handler.
    /// </summary>
    public void OnClickCancel()
    {
		if(m_callbackNo != null)
		{
			m_callbackNo();
			m_callbackNo = null;
		}
        Show(false, E_SHOW_TYPE.Hide);
    }
}
