// Replacement for NGUI's EventDelegate: a callback kept in a list and run by Execute (tween onFinished, GUIPlayAnimation), or a method a prefab names (a button's onClick).
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback m_callback;

	// The handler a prefab wires by name; its target is the panel the button is on.
	public string methodName { get; private set; }

	public EventDelegate(string methodName)
	{
		this.methodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	public bool Execute()
	{
		if (null == m_callback)
			return false;
		m_callback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (null == list)
			return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (null == del)
			{
				list.RemoveAt(i);
				continue;
			}
			del.Execute();
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (null != list[i] && list[i].m_callback == callback)
				return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
