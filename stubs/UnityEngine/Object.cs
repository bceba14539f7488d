// Stand-in for Unity's UnityEngine.Object: name, destroy at end of frame, destroyed objects equal null, Instantiate, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextID;

		string			m_name		= string.Empty;
		int				m_id		= ++s_nextID;
		internal bool	m_destroyed;			// gone: compares equal to null
		internal bool	m_destroyPending;		// Destroy called, takes effect at the end of the frame

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal int GetInstanceID() { return m_id; }

		internal static bool IsNull( Object o ) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==( Object a, Object b )
		{
			bool an = IsNull( a ), bn = IsNull( b );
			if( an || bn )
				return an && bn;
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }

		/// <summary>
		/// This compares references only, so a destroyed object's Equals(null) is false here, while
		/// Unity's Equals uses the same null rule as == and gives true.
		/// </summary>
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return IsNull( this ) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy( Object obj ) { World.MarkDestroy( obj ); }


		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject;
			if( (object)go == null && target is Component )
				go = ( (Component)target ).gameObject;
			if( (object)go != null )
				go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate( Object original )
		{
			if( IsNull( original ) )
				throw new ArgumentException( "The Object you want to instantiate is null." );
			return Prefab.Clone( original );
		}
		public static T Instantiate<T>( T original ) where T : Object { return (T)Instantiate( (Object)original ); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach( Object o in World.FindAll( typeof( T ) ) )
				return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach( Object o in World.FindAll( typeof( T ) ) )
				list.Add( (T)o );
			return list.ToArray();
		}
	}
}
