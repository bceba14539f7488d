/*
 * Stores game data in the native cloud key-value store through NPBinding.CloudServices. Scalar
 * setters write strings whose key and value are both AES-encrypted with GCryptPlayerPrefs.aes_key,
 * and the getters encrypt the key the same way and decrypt the result. Lists and dictionaries use
 * plain keys and values. Every accessor calls Init first, so the store is set up lazily and only
 * once. Sync and external-change events reach the callbacks set through the write-only properties
 * only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class VELROBEXCloudServiceManager : GSingletonMono<VELROBEXCloudServiceManager>
{
	public static string aes_key = "AES_KEY_PLACEHOLDER";

	public delegate void funcSynchronise(bool success);
	funcSynchronise m_onCallbackSynchronise;
	/// <summary>
	/// Write-only, and a single delegate, so setting it replaces any earlier callback.
	/// </summary>
	public VELROBEXCloudServiceManager.funcSynchronise callbackSynchronise {  set { m_onCallbackSynchronise = value; } }

	public delegate void funcChanged(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason _reason);
	funcChanged m_onCallbackChanged;
	public VELROBEXCloudServiceManager.funcChanged callbackChanged {  set { m_onCallbackChanged = value; } }

	private bool m_IsInit = false ;

	/// <summary>
	/// Ignored until Init has run.
	/// </summary>
	public bool isEnabledCloudService { set { if(m_IsInit){ NPBinding.CloudServices.isUpdate = value ; } } }

	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler count balanced
		// across enable cycles.
		VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidSynchroniseEvent 	+= OnKeyValueStoreDidSynchronise;
		VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidChangeExternallyEvent 	+= OnKeyValueStoreChanged;
	}

	void OnDisable()
	{
		VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidSynchroniseEvent 		-= OnKeyValueStoreDidSynchronise;
		VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidChangeExternallyEvent 	-= OnKeyValueStoreChanged;
	}

	public void Init()
	{
		if(m_IsInit){return;}

		// Set before Initialise so that repeated calls return at the guard.
		m_IsInit = true ;
		NPBinding.CloudServices.Initialise();
	}

	public void Synchronise()
	{
		// Does nothing, not even Init, while the game services manager reports unavailable.
		if(false==GSingletonMono<VELROBEXGameServicesManager>.Inst.available){return;}

		Init() ;

		NPBinding.CloudServices.Synchronise();
	}

	public void DeleteKeyCrypt(string _key)
	{
		Init() ;

		// Removes entries written by the scalar setters, which store under encrypted keys;
		// DeleteKey removes the plain keys used by SetList and SetDictionary.
		NPBinding.CloudServices.RemoveKey(GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key));
	}

	public void DeleteKey(string _key)
	{
		Init() ;

		NPBinding.CloudServices.RemoveKey(_key);
	}

	public void SetBool(string _key , bool _value)
	{
		Init() ;

		// Stored as "1" or "0", which GetBool parses back.
		NPBinding.CloudServices.SetString(GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key) , GCrypt.AES_encrypt((_value ? 1 : 0).ToString() , GCryptPlayerPrefs.aes_key));
	}

	public void SetString(string _key , string _value)
	{
		Init() ;

		NPBinding.CloudServices.SetString(GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key) , GCrypt.AES_encrypt(_value , GCryptPlayerPrefs.aes_key));
	}

	public void SetInt(string _key , int _value)
	{
		Init() ;

		NPBinding.CloudServices.SetString(GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key) , GCrypt.AES_encrypt(_value.ToString() , GCryptPlayerPrefs.aes_key));
	}

	public void SetFloat(string _key , float _value)
	{
		Init() ;

		// "R" with the invariant culture gives round-trippable text with a '.' separator on any
		// device locale, for example 0.1f gives "0.1", matching GetFloat's invariant parse.
		NPBinding.CloudServices.SetString(GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key) , GCrypt.AES_encrypt(_value.ToString("R", CultureInfo.InvariantCulture) , GCryptPlayerPrefs.aes_key));
	}

	public void SetList(string _key , IList _value)
	{
		Init() ;

		// Unlike the scalar setters, the key and value are stored unencrypted.
		NPBinding.CloudServices.SetList(_key	, _value);
	}

	public void SetDictionary(string _key , IDictionary _value)
	{
		Init() ;

		NPBinding.CloudServices.SetDictionary(_key	, _value);
	}

	public string GetString(string _key , string _defaultValue)
	{
		Init() ;

		// The value is found only if AES_encrypt returns the same text it gave when the key was
		// written.
		string key = GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key);
		string strValue = NPBinding.CloudServices.GetString(key);
		string value = GCrypt.AES_decrypt(strValue,GCryptPlayerPrefs.aes_key);
		// An empty decrypted value counts as missing, so a stored empty string returns the
		// default.
		if (false==string.IsNullOrEmpty(value))
		{
			return value;
		}

		return _defaultValue;
	}

	public bool GetBool(string _key , bool _defaultValue)
	{
		Init() ;

		string key = GCrypt.AES_encrypt(_key , GCryptPlayerPrefs.aes_key);
		string strValue = NPBinding.CloudServices.GetString(key);
		string value = GCrypt.AES_decrypt(strValue,GCryptPlayerPrefs.aes_key);
		if (false==string.IsNullOrEmpty(value))
		{
            int nValue = 0 ;
            if ( int.TryParse(value, out nValue))
            {
                // Any integer other than 1 reads as false, for example "2"; non-numeric text
                // returns the default.
                return nValue==1 ? true : false ;
            }

			return _defaultValue;
		}

		return _defaultValue;
	}

	public int GetInt(string _key , int _defaultValue)
	{
		Init() ;

		string key = GCrypt.AES_encrypt(_key, GCryptPlayerPrefs.aes_key);
		string sizeString = NPBinding.CloudServices.GetString(key);
		string value = GCrypt.AES_decrypt(sizeString,GCryptPlayerPrefs.aes_key);
		if (false==string.IsNullOrEmpty(value))
		{
			int nValue = 0 ;
			if(int.TryParse(value , out nValue))
			{
				return nValue ;
			}
			
			// Stored text that is not an integer falls back to the default.
			return _defaultValue;
		}
		
		return _defaultValue;
	}

	public float GetFloat(string _key , float _defaultValue)
	{
		Init() ;

		string key = GCrypt.AES_encrypt(_key, GCryptPlayerPrefs.aes_key);
		string sizeString = NPBinding.CloudServices.GetString(key);
		string value = GCrypt.AES_decrypt(sizeString,GCryptPlayerPrefs.aes_key);
		if (false==string.IsNullOrEmpty(value))
		{
			float returnValue = 0.0f ;
			if(float.TryParse(value , NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue))
			{
				return returnValue ;
			}
			
			return _defaultValue;
		}
		
		return _defaultValue;
	}

	public IList GetList(string _key)
	{
		Init() ;

		// Reads a plain key, pairing with SetList.
		return NPBinding.CloudServices.GetList(_key);
	}

	public IDictionary GetDictionary(string _key)
	{
		Init() ;

		return NPBinding.CloudServices.GetDictionary(_key);
	}

	void OnKeyValueStoreDidSynchronise(bool _success)
	{
		if(null!=m_onCallbackSynchronise)
		{
			m_onCallbackSynchronise(_success);
		}
	}

	/// <summary>
	/// Only the reason is forwarded; the changed keys are dropped.
	/// </summary>
	void OnKeyValueStoreChanged(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
	{
		if(null!=m_onCallbackChanged)
		{
			m_onCallbackChanged(_reason);
		}
	}
}
