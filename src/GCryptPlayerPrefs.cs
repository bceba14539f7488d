/*
 * Stores ints, floats, strings and bools in Unity PlayerPrefs as text. Both the key and the value
 * pass through GCrypt.AES_encrypt with aes_key, and reads encrypt the key again to find the entry,
 * then decrypt the stored value. Typed getters parse that text with invariant culture and return
 * the caller's default when parsing fails. ConvertObj2Str and ConvertStr2Obj turn an int-keyed
 * dictionary of GCryptValue<int> into text and back, so it can be kept with SetString.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with every key and value stored AES-encrypted (GCrypt, with aes_key).
/// </summary>
public static class GCryptPlayerPrefs
{
	/// <summary>
	/// Every key and value is encrypted with this. A read finds its entry only by encrypting the
	/// same key with the same aes_key, so entries are looked up under whatever value it holds at
	/// read time.
	/// </summary>
	public static string aes_key = "AES_KEY_PLACEHOLDER";

	public static void SetInt(string strKey, int nValue)
	{
		_Set(strKey, nValue.ToString(CultureInfo.InvariantCulture));
	}
	public static void SetFloat(string strKey, float fValue)
	{
		// The "R" round-trip format writes enough digits for GetFloat to parse back the same
		// float.
		_Set(strKey, fValue.ToString("R", CultureInfo.InvariantCulture));
	}
	public static void SetString(string strKey, string strValue)
	{
		_Set(strKey, strValue);
	}
	public static void SetBool(string strKey, bool IsValue)
	{
		_Set(strKey, IsValue ? "1" : "0");
	}

	public static int GetInt(string strKey, int nDefault)
	{
		int nValue = 0;
		if(int.TryParse(_Get(strKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
		{
			return nValue;
		}
		return nDefault;
	}
	public static float GetFloat(string strKey, float fDefault)
	{
		float fValue = 0f;
		if(float.TryParse(_Get(strKey), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
		{
			return fValue;
		}
		return fDefault;
	}
	/// <summary>
	/// A missing key, or one saved as an empty string, gives the default.
	/// </summary>
	public static string GetString(string strKey, string strDefault)
	{
		string strValue = _Get(strKey);
		if(string.IsNullOrEmpty(strValue))
		{
			return strDefault;
		}
		return strValue;
	}
	public static bool GetBool(string strKey, bool IsDefault)
	{
		string strValue = _Get(strKey);
		if(string.IsNullOrEmpty(strValue))
		{
			return IsDefault;
		}
		// Only exactly "1" is true. "0" or any other non-empty text gives false, not the default.
		return "1" == strValue;
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the dictionary as "key=value" pairs separated by commas, e.g. "1=5,3=20".
	/// </summary>
	public static string ConvertObj2Str<T>(Dictionary<int, T> hashValue) where T : GCryptValue<int>
	{
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<int, T> it in hashValue)
		{
			if(0 < sb.Length)
			{
				sb.Append(',');
			}
			sb.Append(it.Key.ToString(CultureInfo.InvariantCulture));
			sb.Append('=');
			sb.Append(it.Value.value.ToString(CultureInfo.InvariantCulture));
		}
		return sb.ToString();
	}

	/// <summary>
	/// Reads text written by ConvertObj2Str into the dictionary, replacing the entries it names.
	/// </summary>
	public static void ConvertStr2Obj<T>(Dictionary<int, T> hashValue, string strValue) where T : GCryptValue<int>, new()
	{
		// An empty string splits into one empty pair, which the length check skips, so the
		// dictionary is left unchanged. A pair whose parts are not invariant integers makes
		// int.Parse throw.
		string[] arPair = strValue.Split(',');
		for(int i = 0; i < arPair.Length; ++i)
		{
			string[] arValue = arPair[i].Split('=');
			if(2 != arValue.Length)
			{
				continue;
			}
			T t = new T();
			t.value = int.Parse(arValue[1], CultureInfo.InvariantCulture);
			hashValue[int.Parse(arValue[0], CultureInfo.InvariantCulture)] = t;
		}
	}

	static void _Set(string strKey, string strValue)
	{
		PlayerPrefs.SetString(GCrypt.AES_encrypt(strKey, aes_key), GCrypt.AES_encrypt(strValue, aes_key));
	}
	static string _Get(string strKey)
	{
		return GCrypt.AES_decrypt(PlayerPrefs.GetString(GCrypt.AES_encrypt(strKey, aes_key), string.Empty), aes_key);
	}
}
