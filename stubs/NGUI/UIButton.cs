// Replacement for NGUI's UIButtonColor and UIButton: a button keeping its state and the handlers wired to it (pressing is the Player's "press").
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Disabled,
	}

	State m_state = State.Normal;

	public State state
	{
		get { return m_state; }
		set { SetState(value, false); }
	}

	public virtual void SetState(State state, bool immediate)
	{
		m_state = state;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled && State.Disabled != state; }
		set
		{
			enabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}
}
