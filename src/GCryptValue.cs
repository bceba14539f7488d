/// <summary>
/// Holder for a value kept outside the struct or class that uses it.
/// </summary>
public class GCryptValue<T>
{
	T m_value;

	public GCryptValue()
	{
		m_value = default(T);
	}

	public GCryptValue(T value)
	{
		m_value = value;
	}

	public T value
	{
		get { return m_value; }
		set { m_value = value; }
	}
}
