/*
 * Runs the intro fade. Escape quits while the tween is enabled, and only the finish of a reverse
 * play hides the intro and loads the login scene asynchronously.
 */
using UnityEngine;

public class LJUIIntro : GUIBase 
{
    public TweenAlpha 	m_tweenAlpha    ;
    public GameObject 	google          ;

    public void OnEnableAlphaNextScene()
    {
		if( m_tweenAlpha.direction == AnimationOrTween.Direction.Reverse )
		{
			Show(false, E_SHOW_TYPE.Hide);
			GChangeScene.RunAsync("SceneLogin", false);
		}
    }

	void Update()
	{
		if( m_tweenAlpha.enabled && Input.GetKeyUp(KeyCode.Escape))
		{
            Application.Quit();
		}
	}

	public override void Awake( )
	{
		base.Awake();
		m_tweenAlpha.delay = 4f;
		EventDelegate.Add(m_tweenAlpha.onFinished, OnEnableAlphaNextScene);
		google.SetActive(true);
	}
}
