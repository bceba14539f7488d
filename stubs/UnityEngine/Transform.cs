// Stand-in for Unity's Transform: hierarchy and local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform			m_parent;
		internal List<Transform>	m_children		= new List<Transform>();
		Vector3		m_localPosition	= Vector3.zero;
		Quaternion	m_localRotation	= Quaternion.identity;
		Vector3		m_localScale	= Vector3.one;

		public Vector3		localPosition	{ get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion	localRotation	{ get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3		localScale		{ get { return m_localScale; } set { m_localScale = value; } }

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
		public Vector3 lossyScale
		{
			get { return null == (object)m_parent ? m_localScale : Vector3.Scale( m_parent.lossyScale, m_localScale ); }
		}

		public Vector3 forward	{ get { return rotation * Vector3.forward; } }
		public Vector3 right	{ get { return rotation * Vector3.right; } }

		/// <summary>
		/// Unity composes the full parent matrices. Here this object's world rotation and lossy
		/// scale are used, which matches Unity's result only while no rotated ancestor has a
		/// non-uniform scale.
		/// </summary>
		public Vector3 TransformPoint( Vector3 p ) { return position + rotation * Vector3.Scale( lossyScale, p ); }
		public Vector3 InverseTransformPoint( Vector3 p )
		{
			Vector3 v = Quaternion.Inverse( rotation ) * ( p - position );
			Vector3 s = lossyScale;
			return new Vector3( Div( v.x, s.x ), Div( v.y, s.y ), Div( v.z, s.z ) );
		}
		static float Div( float a, float b ) { return b == 0f ? 0f : a / b; }

		// In the object's own axes, as Unity's default.
		public void Translate( Vector3 translation ) { position += rotation * translation; }
		public void Rotate( Vector3 eulers ) { m_localRotation = m_localRotation * Quaternion.Euler( eulers ); }
		public void Rotate( float xAngle, float yAngle, float zAngle ) { Rotate( new Vector3( xAngle, yAngle, zAngle ) ); }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent( value, true ); }
		}

		/// <summary>
		/// Unity's SetParent is public, with one- and two-argument forms. Here it is internal, so
		/// game code goes through the parent setter, which keeps the world position.
		/// </summary>
		internal void SetParent( Transform p, bool worldPositionStays )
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
	}
}
