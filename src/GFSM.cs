using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// State machine whose handlers are the owner's own methods On{State}Enter, On{State}Update and
/// On{State}Exit, found by name (any access level) when the state is added.
/// </summary>
public class GFSM<T> where T : struct
{
	class S_State
	{
		public Action enter;
		public Action update;
		public Action exit;
	}

	Dictionary<T, S_State> m_hashState = new Dictionary<T, S_State>();
	T m_eState = default(T);
	S_State m_stCurrent = null;		// the state that has been entered, null after Reset

	public GFSM()
	{
	}

	/// <summary>
	/// Setting a state, even the current one, runs the old state's Exit and then the new state's
	/// Enter. The new value is current before Exit runs; if Exit or Enter changes the state again,
	/// that later change wins.
	/// </summary>
	public T state
	{
		get { return m_eState; }
		set
		{
			S_State stOld = m_stCurrent;
			m_stCurrent = null;
			m_eState = value;

			if(null != stOld && null != stOld.exit)
			{
				stOld.exit();
			}

			// Exit already moved on to another state, which has been entered.
			if(null != m_stCurrent || !EqualityComparer<T>.Default.Equals(m_eState, value))
			{
				return;
			}

			S_State stNew = null;
			if(m_hashState.TryGetValue(value, out stNew))
			{
				m_stCurrent = stNew;
				if(null != stNew.enter)
				{
					stNew.enter();
				}
			}
		}
	}

	public void AddState(object owner, T eState)
	{
		S_State stState = new S_State();
		string strName = "On" + eState.ToString();
		stState.enter = _FindHandler(owner, strName + "Enter");
		stState.update = _FindHandler(owner, strName + "Update");
		stState.exit = _FindHandler(owner, strName + "Exit");
		m_hashState[eState] = stState;
	}

	/// <summary>
	/// Runs the current state's Update handler.
	/// </summary>
	public void Update()
	{
		if(null != m_stCurrent && null != m_stCurrent.update)
		{
			m_stCurrent.update();
		}
	}

	/// <summary>
	/// Drops the current state without running its Exit, so the next assignment enters afresh.
	/// </summary>
	public void Reset()
	{
		m_stCurrent = null;
		m_eState = default(T);
	}

	static Action _FindHandler(object owner, string strName)
	{
		for(Type type = owner.GetType(); null != type; type = type.BaseType)
		{
			MethodInfo mi = type.GetMethod(strName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if(null != mi && typeof(void) == mi.ReturnType)
			{
				return (Action)Delegate.CreateDelegate(typeof(Action), owner, mi);
			}
		}
		return null;
	}
}
