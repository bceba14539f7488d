/*
 * Popup that slides in, holds, and slides out. The Show methods set the text and show it, and Show
 * restarts the tween forward. When the tween reaches its end, InvokeFunc is scheduled 2 seconds
 * later to play it in reverse. Finishing the reverse hides the panel.
 */
using UnityEngine;

public class LJUIUpgradeComplete : GUIBase
{
    public UILabel uiLabelComplete;

    //-------------------------------------------
    // core-function
    //-------------------------------------------
    public override void Awake()
    {
        base.Awake();
        // m_tweenPosition is inherited; its onFinished event drives the hold-and-hide sequence.
        EventDelegate.Add( m_tweenPosition.onFinished, OnEndTweenPosition );
    }

    public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
    {
        base.Show( IsShow, eType );

        if ( IsShow )
        {
            // Drops a pending reverse from an earlier showing so it cannot cut this one short.
            CancelInvoke();
            m_tweenPosition.tweenFactor = 0.0f;
            m_tweenPosition.PlayForward();
        }
    }

    public void ShowUpgrade( string strName, string strLV )
    {
        // Puts the name, the level word and the level on one line and the completed text on the
        // next.
        uiLabelComplete.text = string.Format( "{0} {1} {2}\n{3}", Localization.Get(strName), Localization.Get("level"), strLV, Localization.Get("upgrade_completed") );
        Show( true );
    }

    public void ShowChallenge()
    {
        uiLabelComplete.text = Localization.Get("challenge_completed");
        Show( true );
    }

    public void ShowAD()
    {
        uiLabelComplete.text = Localization.Get("get_ad_reward");
        Show( true );
    }
    
    public void OnEndTweenPosition()
    {
        if( Mathf.Approximately( m_tweenPosition.tweenFactor, 0.0f ))
        {
            Show( false );
        }
        else if( Mathf.Approximately( m_tweenPosition.tweenFactor, 1.0f ))
        {
            Invoke( "InvokeFunc", 2.0f );
        }
    }

    public void InvokeFunc()
    {
        m_tweenPosition.PlayReverse();
    }
}
