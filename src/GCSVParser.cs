using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// @brief   CSV 파일 하나를 읽는 기반 클래스<br/>
/// The first row holds the column names; every following row reaches the registered callback as a
/// column-name to cell map. Cells may be quoted ("a,b"; "" inside quotes is one quote).
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class GCSVParser
{
	public delegate void OnCallbackRow(Dictionary<string, string> hashValue);

	private OnCallbackRow m_callback = null;
	private bool m_isLoaded = false;

	public GCSVParser() { }

	/// <summary>
	/// True once a file was read (or found missing) for this parser; Release makes it false again.
	/// </summary>
	public bool isLoaded { get { return m_isLoaded; } }

	public void SetCallback(OnCallbackRow callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// Only resets the loaded state: finalizers call it, so it touches no engine object.
	/// </summary>
	public virtual void Release()
	{
		m_isLoaded = false;
	}

	/// <summary>
	/// Reads the TextAsset at the Resources path. A missing file leaves the table empty but still
	/// counts as loaded, so it is not read again.
	/// </summary>
	public void Load(string strPath)
	{
		m_isLoaded = true;

		TextAsset asset = Resources.Load<TextAsset>(strPath);
		if (null == asset)
			return;

		Parse(Encoding.UTF8.GetString(asset.bytes));
	}

	/// <summary>
	/// Splits the text into rows; blank rows are skipped. A missing cell reads as "".
	/// </summary>
	private void Parse(string strText)
	{
		List<List<string>> listRow = _Split(strText.TrimStart('\uFEFF'));
		if (0 == listRow.Count)
			return;

		List<string> listKey = listRow[0];
		for (int i = 1; i < listRow.Count; ++i)
		{
			List<string> listCell = listRow[i];
			Dictionary<string, string> hashValue = new Dictionary<string, string>();
			for (int k = 0; k < listKey.Count; ++k)
			{
				string strKey = listKey[k].Trim();
				if (string.IsNullOrEmpty(strKey) || hashValue.ContainsKey(strKey))
					continue;
				hashValue.Add(strKey, (k < listCell.Count) ? listCell[k] : string.Empty);
			}

			if (null != m_callback)
				m_callback(hashValue);
		}
	}

	private static List<List<string>> _Split(string strText)
	{
		List<List<string>> listRow = new List<List<string>>();
		List<string> listCell = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool IsQuote = false;

		for (int i = 0; i < strText.Length; ++i)
		{
			char c = strText[i];
			if (IsQuote)
			{
				if ('"' == c)
				{
					if (i + 1 < strText.Length && '"' == strText[i + 1]) { sb.Append('"'); ++i; }
					else IsQuote = false;
				}
				else sb.Append(c);
				continue;
			}

			switch (c)
			{
			case '"':	IsQuote = true;	break;
			case ',':	listCell.Add(sb.ToString()); sb.Length = 0;	break;
			case '\r':	break;
			case '\n':
				listCell.Add(sb.ToString()); sb.Length = 0;
				_AddRow(listRow, listCell);
				listCell = new List<string>();
				break;
			default:	sb.Append(c);	break;
			}
		}

		listCell.Add(sb.ToString());
		_AddRow(listRow, listCell);
		return listRow;
	}

	/// <summary>
	/// A row whose cells are all empty (a blank line, or ",,," left by a spreadsheet) is dropped.
	/// </summary>
	private static void _AddRow(List<List<string>> listRow, List<string> listCell)
	{
		for (int i = 0; i < listCell.Count; ++i)
		{
			if (0 < listCell[i].Trim().Length)
			{
				listRow.Add(listCell);
				return;
			}
		}
	}

	/// <summary>
	/// Typed cell readers. An absent column or a cell that does not parse gives 0, "" or false.
	/// Numbers are read culture-invariant; an int cell written as "2.0" is truncated to 2.
	/// </summary>
	public int GetItem_Int(Dictionary<string, string> hash, string strKey)
	{
		string strValue = GetItem_Str(hash, strKey).Trim();
		int nValue;
		if (int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
			return nValue;
		float fValue;
		if (float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
			return (int)fValue;
		return 0;
	}

	public string GetItem_Str(Dictionary<string, string> hash, string strKey)
	{
		string strValue;
		if (null != hash && hash.TryGetValue(strKey, out strValue) && null != strValue)
			return strValue;
		return string.Empty;
	}

	/// <summary>
	/// "1" (any non-zero number) or "true" in any case is true; anything else is false.
	/// </summary>
	public bool GetItem_Bool(Dictionary<string, string> hash, string strKey)
	{
		string strValue = GetItem_Str(hash, strKey).Trim();
		bool bValue;
		if (bool.TryParse(strValue, out bValue))
			return bValue;
		return 0f != GetItem_Float(hash, strKey);
	}

	public float GetItem_Float(Dictionary<string, string> hash, string strKey)
	{
		float fValue;
		if (float.TryParse(GetItem_Str(hash, strKey).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
			return fValue;
		return 0f;
	}
}
/// @}
