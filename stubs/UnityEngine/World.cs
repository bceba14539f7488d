// Stand-in for Unity's scene object bookkeeping: every live object, Awake/OnEnable/OnDisable/OnDestroy, destroy at end of frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class World
	{
		internal static List<GameObject>	s_objects		= new List<GameObject>();	// scene objects, creation order
		internal static List<Component>		s_components	= new List<Component>();	// their components, creation order
		internal static List<Collider>		s_colliders		= new List<Collider>();		// the colliders among them
		static List<Object>					s_destroyQueue	= new List<Object>();

		internal static void Register( GameObject go )
		{
			if( go.m_isAsset )
				return;
			go.m_live = true;
			s_objects.Add( go );
			s_components.Add( go.m_transform );
		}

		internal static Component CreateComponent( GameObject go, Type type )
		{
			if( null == type || false == typeof( Component ).IsAssignableFrom( type ) || type.IsAbstract )
				throw new ArgumentException( "AddComponent: not a component type: " + type );
			Component c = (Component)Activator.CreateInstance( type, true );
			c.m_gameObject = go;
			go.m_components.Add( c );
			if( false == go.m_isAsset )
			{
				s_components.Add( c );
				if( c is Collider )
					s_colliders.Add( (Collider)c );
			}
			return c;
		}

		// Awake once, then OnEnable, for a component on a live object.
		internal static bool s_loading;		// a scene is being built: Awake waits until all its objects exist

		internal static void Wake( Component c )
		{
			if( c.m_destroyed || ( s_loading && false == c.m_awoken ) )
				return;
			if( false == c.m_awoken )
			{
				c.m_awoken = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb != null )
					Messages.Send( mb, "Awake" );
			}
			if( c.m_destroyed || false == c.m_gameObject.m_live )
				return;
			Behaviour b = c as Behaviour;
			if( (object)b == null )
				c.OnLiveChanged( true );
			else if( b.m_enabled )
				SendEnable( b );
		}

		static void Sleep( Component c )
		{
			if( false == c.m_awoken || c.m_destroyed )
				return;
			Behaviour b = c as Behaviour;
			if( (object)b == null )
				c.OnLiveChanged( false );
			else if( b.m_enabled )
				SendDisable( b );
			MonoBehaviour mb = c as MonoBehaviour;
			if( (object)mb != null )
				Coroutines.StopAll( mb );
		}

		internal static void SendEnable( Behaviour b )
		{
			b.OnLiveChanged( true );
			MonoBehaviour mb = b as MonoBehaviour;
			if( (object)mb != null )
				Messages.Send( mb, "OnEnable" );
		}

		internal static void SendDisable( Behaviour b )
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if( (object)mb != null )
				Messages.Send( mb, "OnDisable" );
			b.OnLiveChanged( false );
		}

		// Brings the messages sent in line with whether the object is now live (active in the scene).
		internal static void Refresh( GameObject go )
		{
			bool live = go.isLive;
			if( live && false == go.m_live )
			{
				go.m_live = true;
				foreach( Component c in go.m_components.ToArray() )
				{
					if( false == go.m_live )
						return;
					Wake( c );
				}
				foreach( Transform child in go.m_transform.m_children.ToArray() )
					Refresh( child.m_gameObject );
			}
			else if( false == live && go.m_live )
			{
				go.m_live = false;
				foreach( Component c in go.m_components.ToArray() )
				{
					if( go.m_live )
						return;
					Sleep( c );
				}
				foreach( Transform child in go.m_transform.m_children.ToArray() )
					Refresh( child.m_gameObject );
			}
		}

		internal static void MarkDestroy( Object obj )
		{
			if( Object.IsNull( obj ) || obj.m_destroyPending )
				return;
			// Any other Object passed to Destroy is ignored here, while Unity would destroy it
			// too, for example a texture or a ScriptableObject.
			if( obj is GameObject || obj is Component )
			{
				obj.m_destroyPending = true;
				s_destroyQueue.Add( obj );
			}
		}


		internal static void FlushDestroys()
		{
			while( s_destroyQueue.Count > 0 )
			{
				Object[] batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach( Object o in batch )
					DestroyNow( o, true );
			}
		}

		internal static void DestroyNow( Object obj, bool messages )
		{
			if( Object.IsNull( obj ) )
				return;
			GameObject go = obj as GameObject;
			if( (object)go != null )
			{
				if( messages )
					Dispose( go );
				MarkTree( go );
				Transform p = go.m_transform.m_parent;
				if( (object)p != null )
				{
					p.m_children.Remove( go.m_transform );
					go.m_transform.m_parent = null;
				}
				return;
			}
			Component c = obj as Component;
			if( (object)c == null )
			{
				obj.m_destroyed = true;
				return;
			}
			if( c is Transform )
			{
				Debug.LogError( "Destroying the transform component is not permitted." );
				c.m_destroyPending = false;
				return;
			}
			if( messages && c.m_gameObject.m_live )
				Sleep( c );
			MonoBehaviour mb = c as MonoBehaviour;
			if( messages && (object)mb != null && mb.m_awoken )
				Messages.Send( mb, "OnDestroy" );
			Forget( c );
			c.m_gameObject.m_components.Remove( c );
		}

		// OnDisable for the live, then OnDestroy, through the whole tree.
		static void Dispose( GameObject go )
		{
			if( go.m_live )
			{
				go.m_live = false;
				foreach( Component c in go.m_components.ToArray() )
					Sleep( c );
			}
			foreach( Component c in go.m_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb != null && mb.m_awoken && false == mb.m_destroyed )
					Messages.Send( mb, "OnDestroy" );
			}
			foreach( Transform child in go.m_transform.m_children.ToArray() )
				if( false == child.m_destroyed )
					Dispose( child.m_gameObject );
		}

		static void MarkTree( GameObject go )
		{
			go.m_live = false;
			go.m_destroyed = true;
			foreach( Component c in go.m_components )
				Forget( c );
			foreach( Transform child in go.m_transform.m_children )
				MarkTree( child.m_gameObject );
		}

		static void Forget( Component c )
		{
			c.m_destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if( (object)mb != null )
			{
				Coroutines.StopAll( mb );
				Invokes.Cancel( mb, null );
			}
			c.OnLiveChanged( false );
		}

		internal static void Compact()
		{
			s_objects.RemoveAll( o => o.m_destroyed );
			s_components.RemoveAll( c => c.m_destroyed );
			s_colliders.RemoveAll( c => c.m_destroyed );
		}

		// Active objects only, as Unity's FindObjectsOfType.
		internal static IEnumerable<Object> FindAll( Type type )
		{
			if( typeof( GameObject ) == type )
			{
				foreach( GameObject go in s_objects.ToArray() )
					if( false == go.m_destroyed && go.activeInHierarchy )
						yield return go;
				yield break;
			}
			foreach( Component c in s_components.ToArray() )
				if( false == c.m_destroyed && type.IsInstanceOfType( c ) && c.m_gameObject.activeInHierarchy )
					yield return c;
		}

		// Everything goes at once, without messages (Host.Reset).
		internal static void Clear()
		{
			foreach( GameObject go in s_objects )
				if( false == go.m_destroyed )
					MarkTree( go );
			s_objects.Clear();
			s_components.Clear();
			s_colliders.Clear();
			s_destroyQueue.Clear();
		}
	}
}
