// Stand-in for Unity's Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject	m_gameObject;
		internal bool		m_awoken;		// Awake sent (or, for engine components, first made live)

		public GameObject	gameObject	{ get { return m_gameObject; } }
		public Transform	transform	{ get { return m_gameObject.m_transform; } }
		public override string name		{ get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent( Type type ) { return m_gameObject.GetComponent( type ); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) { return m_gameObject.GetComponentsInChildren<T>( includeInactive ); }

		public void SendMessage( string methodName ) { m_gameObject.SendMessage( methodName ); }

		// Engine components' own reaction to becoming enabled and live, or not.
		internal virtual void OnLiveChanged( bool live ) {}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if( m_enabled == value )
					return;
				m_enabled = value;
				if( m_awoken && false == m_destroyed && m_gameObject.m_live )
				{
					if( value ) World.SendEnable( this );
					else World.SendDisable( this );
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine( IEnumerator routine ) { return Coroutines.Start( this, routine ); }
		public void StopCoroutine( Coroutine routine ) { Coroutines.Stop( routine ); }
		public void StopAllCoroutines() { Coroutines.StopAll( this ); }

		public void Invoke( string methodName, float time ) { Invokes.Add( this, methodName, time, -1f ); }
		public void InvokeRepeating( string methodName, float time, float repeatRate ) { Invokes.Add( this, methodName, time, repeatRate ); }
		public void CancelInvoke() { Invokes.Cancel( this, null ); }
		public void CancelInvoke( string methodName ) { Invokes.Cancel( this, methodName ); }
	}
}
