using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine that runs each state as a coroutine on its owner. A handler runs for as long as it
/// likes; loops check IsEqualState to end when another state replaces theirs.
/// </summary>
public class GFSMCoroutine<T> where T : struct
{
	MonoBehaviour m_owner;
	Dictionary<T, Func<T, IEnumerator>> m_hashState = new Dictionary<T, Func<T, IEnumerator>>();
	T m_eState = default(T);
	bool m_IsState = false;
	Coroutine m_coroutine = null;

	public GFSMCoroutine(MonoBehaviour owner)
	{
		m_owner = owner;
	}

	/// <summary>
	/// Setting a state starts its handler as a new coroutine on the owner.
	/// </summary>
	public T state
	{
		get { return m_eState; }
		set
		{
			m_eState = value;
			m_IsState = true;

			Func<T, IEnumerator> handler = null;
			if(m_hashState.TryGetValue(value, out handler))
			{
				m_coroutine = m_owner.StartCoroutine(handler(value));
			}
		}
	}

	public void AddState(T eState, Func<T, IEnumerator> handler)
	{
		m_hashState[eState] = handler;
	}

	public bool IsEqualState(T eState)
	{
		return m_IsState && EqualityComparer<T>.Default.Equals(m_eState, eState);
	}

	/// <summary>
	/// Stops the latest state's coroutine and leaves no state current.
	/// </summary>
	public void Reset()
	{
		if(null != m_coroutine)
		{
			m_owner.StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_IsState = false;
		m_eState = default(T);
	}
}
