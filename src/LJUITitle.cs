/*
 * Title panel that, while shown, adds cycling dots to a loading label every half second and
 * enables the nickname OK button only when the input is not empty.
 */
using UnityEngine;
using System.Text;

public class LJUITitle : GUIBase
{
	public GameObject goSetNickName;
	public UIButton buttonOk;
	public UIInput inputText;
	public UILabel labelText;
	public UILabel uiLabelLoading;

	int m_nCount = 0;

	void Update()
	{
		if( false == goSetNickName.activeSelf ) return;

		if( 0 >= inputText.value.Length )
		{
			buttonOk.state = UIButtonColor.State.Disabled;
			buttonOk.enabled = false;
		}
		else
		{
			string localNickname = inputText.value;
			string nickname = string.Empty;
			// Encoding.Unicode is UTF-16, so input over 16 bytes (roughly 8 ordinary characters)
			// loses its last character each frame; for example, 9 characters (18 bytes) become 8.
			if( 16 < Encoding.Unicode.GetBytes(localNickname).Length )
			{
				for (int i=0;i<localNickname.Length-1;++i)
				{
					nickname += localNickname[i];
				}
				inputText.value = nickname;
			}
			
			buttonOk.state = UIButtonColor.State.Normal;
			buttonOk.enabled = true;
		}
	}

	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );

		if( IsShow )
		{
			m_nCount = 0;
			InvokeRepeating( "OnNowLoading", 0.5f, 0.5f );
		}
		else
		{
			// Cancels every Invoke on this component, including the loading loop.
			CancelInvoke();
		}
	}

	public void OnClickOk()
	{
		goSetNickName.SetActive( false );
	}

	void OnNowLoading()
	{
		string strNowLoading = Localization.Get( "loading" );
		
		m_nCount++;
		// The counter is incremented before the modulo, so the dots go 1, 2, 3, 0 and repeat.
		for( int i = 0, nCount = m_nCount %4; i < nCount; ++i )
		{
			strNowLoading += ".";
		}		
		uiLabelLoading.text = strNowLoading;
	}
}
