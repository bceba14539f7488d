/*
 * Fades the record banner in on show, plays the same tween in reverse when it finishes forward,
 * and hides the banner once the reverse play ends at factor 0.
 */
using UnityEngine;

public class LJUINewRecord : GUIBase {

	public TweenAlpha tweenAlpha;

	public override void Awake()
	{
		base.Awake();
		EventDelegate.Add(tweenAlpha.onFinished, OnFinshTweenAlpha);
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.tweenFactor = 0f;
			tweenAlpha.PlayForward();
		}
	}

	public void OnFinshTweenAlpha()
	{
		if(tweenAlpha.tweenFactor == 0f)
		{
			Show(false, E_SHOW_TYPE.Hide);
		}
		else
		{
			tweenAlpha.PlayReverse();
		}
	}
}
