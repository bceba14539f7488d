// Stand-in for Unity's Transform: hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform			m_parent;
		internal List<Transform>	m_children		= new List<Transform>();
		Vector3		m_localPosition	= Vector3.zero;
		Quaternion	m_localRotation	= Quaternion.identity;
		Vector3		m_localScale	= Vector3.one;

		public Vector3		localPosition	{ get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion	localRotation	{ get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3		localScale		{ get { return m_localScale; } set { m_localScale = value; } }
		public Vector3		localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler( value ); } }

		public Vector3 position
		{
			get { return null == (object)m_parent ? m_localPosition : m_parent.TransformPoint( m_localPosition ); }
			set { m_localPosition = null == (object)m_parent ? value : m_parent.InverseTransformPoint( value ); }
		}
		public Quaternion rotation
		{
			get { return null == (object)m_parent ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = null == (object)m_parent ? value : Quaternion.Inverse( m_parent.rotation ) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler( value ); } }
		public Vector3 lossyScale
		{
			get { return null == (object)m_parent ? m_localScale : Vector3.Scale( m_parent.lossyScale, m_localScale ); }
		}

		public Vector3 forward	{ get { return rotation * Vector3.forward; } }
		public Vector3 right	{ get { return rotation * Vector3.right; } }
		public Vector3 up		{ get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint( Vector3 p ) { return position + rotation * Vector3.Scale( lossyScale, p ); }
		public Vector3 InverseTransformPoint( Vector3 p )
		{
			Vector3 v = Quaternion.Inverse( rotation ) * ( p - position );
			Vector3 s = lossyScale;
			return new Vector3( Div( v.x, s.x ), Div( v.y, s.y ), Div( v.z, s.z ) );
		}
		static float Div( float a, float b ) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection( Vector3 d ) { return rotation * d; }

		public void Translate( Vector3 translation ) { Translate( translation, Space.Self ); }
		public void Translate( Vector3 translation, Space relativeTo )
		{
			position += Space.Self == relativeTo ? rotation * translation : translation;
		}
		public void Translate( float x, float y, float z ) { Translate( new Vector3( x, y, z ), Space.Self ); }

		public void Rotate( Vector3 eulers ) { Rotate( eulers, Space.Self ); }
		public void Rotate( Vector3 eulers, Space relativeTo )
		{
			if( Space.Self == relativeTo )
				m_localRotation = m_localRotation * Quaternion.Euler( eulers );
			else
				rotation = Quaternion.Euler( eulers ) * rotation;
		}
		public void Rotate( float xAngle, float yAngle, float zAngle ) { Rotate( new Vector3( xAngle, yAngle, zAngle ), Space.Self ); }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent( value, true ); }
		}

		public void SetParent( Transform p ) { SetParent( p, true ); }
		public void SetParent( Transform p, bool worldPositionStays )
		{
			if( (object)p != null && p.m_destroyed )
				p = null;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;

			if( null != (object)m_parent )
				m_parent.m_children.Remove( this );
			m_parent = p;
			if( null != (object)p )
				p.m_children.Add( this );

			if( worldPositionStays )
			{
				position = pos;
				rotation = rot;
				Vector3 ps = null == (object)p ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3( Div( scale.x, ps.x ), Div( scale.y, ps.y ), Div( scale.z, ps.z ) );
			}

			World.Refresh( m_gameObject );
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while( null != (object)t.m_parent )
					t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild( int index ) { return m_children[ index ]; }

		// A name, or a path of names joined by '/'.
		public Transform Find( string n )
		{
			Transform t = this;
			foreach( string part in n.Split( '/' ) )
			{
				Transform found = null;
				foreach( Transform c in t.m_children )
					if( c.m_gameObject.name == part && false == c.m_destroyed )
					{
						found = c;
						break;
					}
				if( null == (object)found )
					return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild( string n ) { return Find( n ); }

		public IEnumerator GetEnumerator() { return new List<Transform>( m_children ).GetEnumerator(); }
	}
}
