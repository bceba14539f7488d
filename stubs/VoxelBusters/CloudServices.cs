// Stand-in for VoxelBusters Native Plugins' cloud key-value store: a store in memory, synchronised at once.
using System.Collections;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public enum eCloudDataStoreValueChangeReason
	{
		SERVER_CHANGE,
		INITIAL_SYNC_CHANGE,
		ACCOUNT_CHANGE,
		QUOTA_VIOLATION_CHANGE,
	}

	public class CloudServices
	{
		public delegate void KeyValueStoreDidSynchronise(bool success);
		public delegate void KeyValueStoreDidChangeExternally(eCloudDataStoreValueChangeReason reason, string[] changedKeys);

		public static event KeyValueStoreDidSynchronise KeyValueStoreDidSynchroniseEvent;
		// Never raised: no other device shares this store.
		public static event KeyValueStoreDidChangeExternally KeyValueStoreDidChangeExternallyEvent;

		internal static void ForgetListeners()
		{
			KeyValueStoreDidSynchroniseEvent = null;
			KeyValueStoreDidChangeExternallyEvent = null;
		}

		readonly Dictionary<string, object> m_hashStore = new Dictionary<string, object>();

		/// <summary>Kept as set; the store in memory has no server to update.</summary>
		public bool isUpdate { get; set; }

		public void Initialise()
		{
		}

		public void Synchronise()
		{
			if (null != KeyValueStoreDidSynchroniseEvent) { KeyValueStoreDidSynchroniseEvent(true); }
		}

		public void RemoveKey(string key) { m_hashStore.Remove(key); }

		public void SetString(string key, string value) { m_hashStore[key] = value; }
		public void SetList(string key, IList value) { m_hashStore[key] = value; }
		public void SetDictionary(string key, IDictionary value) { m_hashStore[key] = value; }

		/// <summary>A key never set gives null.</summary>
		public string GetString(string key) { return _Get(key) as string; }
		public IList GetList(string key) { return _Get(key) as IList; }
		public IDictionary GetDictionary(string key) { return _Get(key) as IDictionary; }

		object _Get(string key)
		{
			object value = null;
			m_hashStore.TryGetValue(key, out value);
			return value;
		}
	}
}
