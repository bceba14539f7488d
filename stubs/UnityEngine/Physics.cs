// Stand-in for Unity's physics: box colliders as world axis-aligned boxes, Raycast, layers, and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;

		public bool enabled		{ get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger;
		public Bounds bounds	{ get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds( transform.position, Vector3.zero ); }
		internal bool isLive { get { return m_enabled && false == m_destroyed && m_gameObject.m_live; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center	= Vector3.zero;
		public Vector3 size		= Vector3.one;

		// The box's eight corners in world space, boxed again along the world axes.
		internal override Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			Vector3 min = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
			Vector3 max = -min;
			for( int i = 0; i < 8; ++i )
			{
				Vector3 p = t.TransformPoint( center + new Vector3( 0 != ( i & 1 ) ? h.x : -h.x, 0 != ( i & 2 ) ? h.y : -h.y, 0 != ( i & 4 ) ? h.z : -h.z ) );
				min = new Vector3( Math.Min( min.x, p.x ), Math.Min( min.y, p.y ), Math.Min( min.z, p.z ) );
				max = new Vector3( Math.Max( max.x, p.x ), Math.Max( max.y, p.y ), Math.Max( max.z, p.z ) );
			}
			return new Bounds( ( min + max ) * 0.5f, max - min );
		}
	}

	public struct RaycastHit
	{
		internal Collider m_collider;

		public Vector3		point;
		public float		distance;
		public Collider		collider	{ get { return m_collider; } }
		public Transform	transform	{ get { return null == m_collider ? null : m_collider.transform; } }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own from 8.
		static readonly string[] k_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Pet", "Wall", "Ground", "Item", "Obstacle" };

		public static int NameToLayer( string layerName )
		{
			if( string.IsNullOrEmpty( layerName ) )
				return -1;
			return Array.IndexOf( k_names, layerName );
		}
	}

	public static class Physics
	{
		static HashSet<long>					s_pairs		= new HashSet<long>();

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask )
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if( dir.sqrMagnitude < 1E-12f )
				return false;
			bool hit = false;
			float best = maxDistance;
			foreach( Collider col in World.s_colliders )
			{
				if( false == col.isLive || 0 == ( layerMask & ( 1 << col.m_gameObject.layer ) ) )
					continue;
				float dist;
				if( Slab( col.WorldBounds(), origin, dir, out dist ) && dist <= best )
				{
					best = dist;
					hit = true;
					hitInfo.m_collider = col;
					hitInfo.distance = dist;
					hitInfo.point = origin + dir * dist;
				}
			}
			return hit;
		}

		// Entry distance of a ray into a box; a ray starting inside hits nothing, as in Unity.
		static bool Slab( Bounds b, Vector3 o, Vector3 d, out float dist )
		{
			dist = 0f;
			Vector3 min = b.min, max = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for( int a = 0; a < 3; ++a )
			{
				float oa = 0 == a ? o.x : ( 1 == a ? o.y : o.z );
				float da = 0 == a ? d.x : ( 1 == a ? d.y : d.z );
				float lo = 0 == a ? min.x : ( 1 == a ? min.y : min.z );
				float hi = 0 == a ? max.x : ( 1 == a ? max.y : max.z );
				if( Math.Abs( da ) < 1E-9f )
				{
					if( oa < lo || oa > hi )
						return false;
					continue;
				}
				float t1 = ( lo - oa ) / da, t2 = ( hi - oa ) / da;
				if( t1 > t2 ) { float tt = t1; t1 = t2; t2 = tt; }
				if( t1 > tmin ) { tmin = t1; axis = a; }
				if( t2 < tmax ) tmax = t2;
				if( tmin > tmax )
					return false;
			}
			if( tmin < 0f || axis < 0 )
				return false;
			dist = tmin;
			return true;
		}

		static bool Overlap( Bounds a, Bounds b )
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
		}

		static bool Related( Transform a, Transform b )
		{
			for( Transform t = a; (object)t != null; t = t.m_parent )
				if( t == (object)b ) return true;
			for( Transform t = b; (object)t != null; t = t.m_parent )
				if( t == (object)a ) return true;
			return false;
		}

		// Each frame: overlapping colliders where one is a trigger get OnTriggerEnter once, then OnTriggerStay.
		// Colliders of one body (one inside the other's hierarchy) do not meet.
		internal static void Triggers()
		{
			// Unlike Unity, no Rigidbody is needed on either collider for a pair to count as
			// touching.
			List<Collider> cols = new List<Collider>();
			foreach( Collider col in World.s_colliders )
				if( col.isLive )
					cols.Add( col );
			Bounds[] bounds = new Bounds[ cols.Count ];
			for( int i = 0; i < cols.Count; ++i )
				bounds[ i ] = cols[ i ].WorldBounds();

			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stay = new List<KeyValuePair<Collider, Collider>>();
			HashSet<long> now = new HashSet<long>();
			for( int i = 0; i < cols.Count; ++i )
			{
				if( false == cols[ i ].isTrigger )
					continue;
				for( int j = 0; j < cols.Count; ++j )
				{
					if( i == j || ( cols[ j ].isTrigger && j < i ) )
						continue;
					if( false == Overlap( bounds[ i ], bounds[ j ] ) || Related( cols[ i ].transform, cols[ j ].transform ) )
						continue;
					Collider a = cols[ i ], b = cols[ j ];
					if( a.GetInstanceID() > b.GetInstanceID() ) { Collider t = a; a = b; b = t; }
					long key = ( (long)a.GetInstanceID() << 32 ) | (uint)b.GetInstanceID();
					now.Add( key );
					( s_pairs.Contains( key ) ? stay : enter ).Add( new KeyValuePair<Collider, Collider>( a, b ) );
				}
			}
			// A pair that stops overlapping simply drops out of s_pairs, so OnTriggerExit is never
			// sent in this stub, while Unity sends it.
			s_pairs = now;

			foreach( KeyValuePair<Collider, Collider> p in enter )
			{
				Send( p.Key, "OnTriggerEnter", p.Value );
				Send( p.Value, "OnTriggerEnter", p.Key );
			}
			foreach( KeyValuePair<Collider, Collider> p in stay )
			{
				Send( p.Key, "OnTriggerStay", p.Value );
				Send( p.Value, "OnTriggerStay", p.Key );
			}
		}

		// Sent to every script on the collider's object, enabled or not, as in Unity.
		static void Send( Collider to, string message, Collider other )
		{
			if( false == to.isLive || false == other.isLive )
				return;
			foreach( Component c in to.m_gameObject.m_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb != null && mb.m_awoken && false == mb.m_destroyed && to.m_gameObject.m_live )
					Messages.Send( mb, message, other );
			}
		}

		internal static void Clear() { s_pairs.Clear(); }
	}
}
