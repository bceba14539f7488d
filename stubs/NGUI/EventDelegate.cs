// Replacement for NGUI's EventDelegate: a callback kept in a list and run by Execute (tween onFinished, GUIPlayAnimation).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback m_callback;
	public bool oneShot = false;

	public EventDelegate()
	{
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
			// A callback may have changed the list.
			if (i < list.Count && list[i] == del && del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (null != list[i] && list[i].m_callback == callback)
				return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (null != list[i] && list[i].m_callback == callback)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
