using System.Collections.Generic;

/// <summary>
/// @brief   CSV 파서 등록/로드 관리자<br/>
/// Add binds a parser to a Resources path (the latest Add wins) and queues it; nothing is read
/// until Load is asked for.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class GCSVManager
{
	private Dictionary<GCSVParser, string> m_hashPath = new Dictionary<GCSVParser, string>();
	private List<GCSVParser> m_listPending = new List<GCSVParser>();

	public GCSVManager() { }

	public void Add(GCSVParser parser, string strPath)
	{
		m_hashPath[parser] = strPath;
		if (false == m_listPending.Contains(parser))
			m_listPending.Add(parser);
	}

	/// <summary>
	/// Reads one pending file, in registration order. Returns true while more pending files
	/// remain after this one, false once the queue is empty. Each queued parser is taken off the
	/// queue when read, even when its file is missing, so the loop always ends.
	/// </summary>
	public bool Load()
	{
		_DropLoaded();
		if (0 == m_listPending.Count)
			return false;

		GCSVParser parser = m_listPending[0];
		m_listPending.RemoveAt(0);
		parser.Load(m_hashPath[parser]);

		_DropLoaded();
		return 0 < m_listPending.Count;
	}

	/// <summary>
	/// Reads this parser's file from its latest path if it is not loaded yet; otherwise nothing.
	/// A parser that was never added is ignored.
	/// </summary>
	public bool Load(GCSVParser parser)
	{
		string strPath;
		if (null == parser || parser.isLoaded || false == m_hashPath.TryGetValue(parser, out strPath))
			return false;

		m_listPending.Remove(parser);
		parser.Load(strPath);
		return true;
	}

	/// <summary>
	/// Parsers loaded on demand by Load(parser) stay queued until here.
	/// </summary>
	private void _DropLoaded()
	{
		m_listPending.RemoveAll(p => p.isLoaded);
	}
}
/// @}
