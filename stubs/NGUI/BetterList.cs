// Replacement for NGUI's BetterList: a list with a public size, as UICamera.list is read.
using System.Collections.Generic;

public class BetterList<T>
{
	List<T> m_list = new List<T>();

	public int size { get { return m_list.Count; } }

	public T this[int i] { get { return m_list[i]; } }

	public void Add(T item)
	{
		m_list.Add(item);
	}

	public bool Remove(T item)
	{
		return m_list.Remove(item);
	}
}
