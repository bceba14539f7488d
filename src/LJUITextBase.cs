using UnityEngine;

/// <summary>
/// In-game text: Show pops it up with its scale tween, the tween then plays back and the text hides
/// itself. Each text is its own subclass, since GUIManager keeps panels by type name.
/// </summary>
public class LJUITextBase : GUIBase
{
	public TweenScale m_tweenScale;

	public override void Awake()
	{
		base.Awake();
		EventDelegate.Add(m_tweenScale.onFinished, OnFinishTweenScale);
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			// Restarts from zero on every Show, even if the text is already up.
			m_tweenScale.ResetToBeginning();
			m_tweenScale.tweenFactor = 0f;
			m_tweenScale.PlayForward();
		}
	}

	public void OnFinishTweenScale()
	{
		// Factor 0 means the way back has ended, so hide; otherwise play back.
		if(Mathf.Approximately(m_tweenScale.tweenFactor, 0f))
		{
			Show(false, E_SHOW_TYPE.Hide);
		}
		else
		{
			m_tweenScale.PlayReverse();
		}
	}
}
