/*
 * Slides in a Facebook connection notice, holds it for two seconds, then slides it back out. The
 * connected state picks `goLogin`, otherwise `goLogout` is shown.
 */
using UnityEngine;

public class LJUIFaceBookLog : GUIBase
{
	public GameObject goLogin;
	public GameObject goLogout;

	public override void Awake()
	{
		base.Awake();
		EventDelegate.Add( m_tweenPosition.onFinished, OnEndTweenPosition );
	}

	public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );
		
		// Each Show call, hiding included, cancels any pending delayed slide-out and restarts the
		// position tween from its start.
		CancelInvoke();
		m_tweenPosition.tweenFactor = 0.0f;
		m_tweenPosition.PlayForward();
		
		if ( IsShow == true ) {
			if ( GSingletonMono<GFaceBookManager>.Inst.connected == true ) {
				goLogin.SetActive( true ); goLogout.SetActive( false );
			} else {
				goLogin.SetActive( false ); goLogout.SetActive( true );
			}
		}
	}
	
	public void OnClickClose()
	{
		Show( false, GUIBase.E_SHOW_TYPE.Hide );
	}

	public void OnEndTweenPosition()
	{
		// A tween that ends at factor 0 has played in reverse, so the panel hides.
		if ( Mathf.Approximately( m_tweenPosition.tweenFactor, 0.0f ) == true ) {
			Show( false, GUIBase.E_SHOW_TYPE.Hide );
		} else
			if ( Mathf.Approximately( m_tweenPosition.tweenFactor, 1.0f ) == true ) {
				// Invoke looks the method up by name, so renaming InvokeFunc breaks the delayed
				// slide-out.
				Invoke( "InvokeFunc", 2.0f );
			}
	}
	
	public void InvokeFunc()
	{
		m_tweenPosition.PlayReverse();
	}
}
