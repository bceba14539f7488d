/*
 * Counts down after a pause. Each forward finish of the scale tween lowers the count, and at 0 it
 * sets the time scale back to 1 and hides.
 */
using UnityEngine;

public class LJUIPauseCount : GUIBase {

	public TweenScale m_tweenScale;
	public UILabel uiLabelCount;
	
	int 		m_nCount;
	
	public override void Awake()
	{
		base.Awake();
		EventDelegate.Add(m_tweenScale.onFinished, OnFinishedTweenScale);
	}
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			// With a start count of 3 the label reads 3, 2, 1 and then 0, and play resumes after
			// the third tween finishes.
			m_nCount = LJConfig.PAUSE_RESUME_DELAY_TIME;
			uiLabelCount.text = m_nCount.ToString();
			CountInit();
		}
	}
	
	public void CountInit()
	{
		m_tweenScale.tweenFactor = 0f;
		m_tweenScale.ResetToBeginning();
		m_tweenScale.PlayForward();
	}

	public void OnFinishedTweenScale()
	{
		// Only a finish at factor 1 counts, so a finish that ends at the start value does not
		// lower the count.
		if(Mathf.Approximately(m_tweenScale.tweenFactor, 1f))
		{
			m_nCount --;
			uiLabelCount.text = m_nCount.ToString();
			
			if(m_nCount == 0)
			{
				Time.timeScale = 1f;
				Show(false, E_SHOW_TYPE.Hide);
			}
			else
			{
				CountInit();
			}
		}
	}
}
