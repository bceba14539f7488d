// Replacement for NGUI's UITweener and its AnimationOrTween.Direction: a tween run by its own Update in unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor = 0f;
	float m_sign = 1f;
	bool m_IsStarted = false;
	float m_fStartTime = 0f;

	public float tweenFactor
	{
		get { return m_factor; }
		set { m_factor = Mathf.Clamp01(value); }
	}

	public AnimationOrTween.Direction direction
	{
		get { return m_sign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	// Tweens keep running while the game is paused (timeScale 0), so they step in unscaled time.
	protected void Update()
	{
		float fNow = Time.unscaledTime;
		if (!m_IsStarted)
		{
			m_IsStarted = true;
			m_fStartTime = fNow + delay;
		}
		if (fNow < m_fStartTime)
			return;
		// The first frame after the delay moves only by the part of it past the delay.
		float fDelta = Mathf.Min(Time.unscaledDeltaTime, fNow - m_fStartTime);

		m_factor += (0f < duration ? fDelta / duration : 1f) * m_sign;
		bool IsEnd = (0f < m_sign && 1f <= m_factor) || (m_sign < 0f && m_factor <= 0f);
		m_factor = Mathf.Clamp01(m_factor);
		OnUpdate(m_factor);

		if (IsEnd)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		m_sign = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		m_IsStarted = false;
		m_factor = m_sign < 0f ? 1f : 0f;
		OnUpdate(m_factor);
	}

	protected abstract void OnUpdate(float factor);
}
