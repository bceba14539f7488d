// Replacement for NGUI's Localization: texts by key from a CSV ("KEY,English,Korean,...") read through loadFunction.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate byte[] LoadFunction(string path);

	public static LoadFunction loadFunction;

	static string[] s_arrLanguage = new string[0];
	static Dictionary<string, string[]> s_hashText = new Dictionary<string, string[]>();
	static bool s_IsLoaded = false;
	static string s_strLanguage;

	public static string language
	{
		get
		{
			if (null == s_strLanguage)
			{
				Load();
				s_strLanguage = PlayerPrefs.GetString("Language", 0 < s_arrLanguage.Length ? s_arrLanguage[0] : "English");
			}
			return s_strLanguage;
		}
		set
		{
			Load();
			s_strLanguage = value;
			PlayerPrefs.SetString("Language", value);
			Broadcast("OnLocalize");
		}
	}

	public static void Reset()
	{
		s_strLanguage = null;
	}

	public static string Get(string key)
	{
		Load();
		int nIndex = System.Array.IndexOf(s_arrLanguage, language);
		string[] arrText;
		if (0 <= nIndex && s_hashText.TryGetValue(key, out arrText) && nIndex < arrText.Length && !string.IsNullOrEmpty(arrText[nIndex]))
			return arrText[nIndex];
		return key;
	}

	// The file "Localization" is read once, on the first use after loadFunction is set.
	static void Load()
	{
		// With no loadFunction nothing is read and every Get returns its key, whereas NGUI falls
		// back to a Resources text asset in that case.
		if (s_IsLoaded || null == loadFunction)
			return;
		s_IsLoaded = true;
		byte[] bytes = loadFunction("Localization");
		if (null == bytes)
			return;
		List<List<string>> rows = ReadCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
		if (0 == rows.Count)
			return;
		s_arrLanguage = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; ++i)
		{
			List<string> row = rows[i];
			if (0 == row.Count || string.IsNullOrEmpty(row[0]))
				continue;
			s_hashText[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
		}
	}

	// Fields split by commas; a quoted field may hold commas, line breaks and doubled quotes.
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool IsQuoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (IsQuoted)
			{
				if ('"' == c)
				{
					if (i + 1 < text.Length && '"' == text[i + 1])
					{
						field.Append('"');
						++i;
					}
					else
						IsQuoted = false;
				}
				else
					field.Append(c);
			}
			else if ('"' == c)
				IsQuoted = true;
			else if (',' == c)
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if ('\n' == c || '\r' == c)
			{
				if ('\r' == c && i + 1 < text.Length && '\n' == text[i + 1])
					++i;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else
				field.Append(c);
		}
		if (0 < field.Length || 0 < row.Count)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}

	// NGUI tells every shown behaviour that the language changed.
	static void Broadcast(string strMethod)
	{
		List<MonoBehaviour> list = new List<MonoBehaviour>(Host.Behaviours());
		for (int i = 0; i < list.Count; ++i)
		{
			MonoBehaviour mb = list[i];
			if (null == mb || !mb.gameObject.activeInHierarchy)
				continue;
			MethodInfo method = FindMethod(mb.GetType(), strMethod);
			if (null == method)
				continue;
			try
			{
				method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	static MethodInfo FindMethod(System.Type type, string strMethod)
	{
		for (; null != type; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (null != method)
				return method;
		}
		return null;
	}
}
