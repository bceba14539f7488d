// Stand-in for Unity's GameObject: components, active state, layer, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component>	m_components	= new List<Component>();
		internal Transform			m_transform;
		internal bool				m_activeSelf	= true;
		internal bool				m_isAsset;			// part of a loaded prefab: never gets messages
		internal bool				m_dontDestroy;
		internal bool				m_live;				// Awake/OnEnable sent for being active in the scene
		internal System.Collections.Generic.Dictionary<string, int> m_arraySpecs;	// prefab outline: array field -> length

		public int		layer;
		public string	tag		= "Untagged";

		public GameObject( string name )
		{
			this.name = name;
			m_isAsset = Prefab.s_buildingAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add( m_transform );
			World.Register( this );
		}

		public Transform	transform	{ get { return m_transform; } }
		public GameObject	gameObject	{ get { return this; } }
		public bool			activeSelf	{ get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for( Transform t = m_transform; (object)t != null; t = t.m_parent )
					if( false == t.m_gameObject.m_activeSelf )
						return false;
				return true;
			}
		}

		// In the running scene (not a prefab asset) and active.
		internal bool isLive { get { return false == m_isAsset && false == m_destroyed && activeInHierarchy; } }

		public void SetActive( bool value )
		{
			if( m_activeSelf == value )
				return;
			m_activeSelf = value;
			World.Refresh( this );
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }
		public Component AddComponent( Type type )
		{
			Component c = World.CreateComponent( this, type );
			Prefab.Fill( c, null );
			if( m_live )
				World.Wake( c );
			return c;
		}


		public T GetComponent<T>()
		{
			foreach( Component c in m_components )
				if( c is T && false == c.m_destroyed )
					return (T)(object)c;
			return default( T );
		}
		public Component GetComponent( Type type )
		{
			foreach( Component c in m_components )
				if( type.IsInstanceOfType( c ) && false == c.m_destroyed )
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach( Component c in m_components )
				if( c is T && false == c.m_destroyed )
					list.Add( (T)(object)c );
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>( false );
			return all.Length > 0 ? all[ 0 ] : default( T );
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive )
		{
			List<T> list = new List<T>();
			Collect( this, includeInactive, list );
			return list.ToArray();
		}
		static void Collect<T>( GameObject go, bool includeInactive, List<T> list )
		{
			if( false == includeInactive && false == go.activeInHierarchy )
				return;
			foreach( Component c in go.m_components )
				if( c is T && false == c.m_destroyed )
					list.Add( (T)(object)c );
			foreach( Transform child in go.m_transform.m_children )
				Collect( child.m_gameObject, includeInactive, list );
		}

		public void SendMessage( string methodName )
		{
			if( false == isLive )
				return;
			bool found = false;
			foreach( Component c in m_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb == null || mb.m_destroyed )
					continue;
				System.Reflection.MethodInfo m = Messages.Find( mb.GetType(), methodName );
				if( null == m )
					continue;
				found = true;
				Messages.Call( mb, m, null );
			}
			if( false == found )
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
		}
	}
}
