// Stand-in for Unity's message dispatch: finds message methods (Awake, Update, ...) by name at any access level.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The most derived method of that name, public or not, declared below MonoBehaviour.
		internal static MethodInfo Find( Type type, string name )
		{
			Dictionary<string, MethodInfo> table;
			if( false == s_cache.TryGetValue( type, out table ) )
				s_cache[ type ] = table = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if( table.TryGetValue( name, out found ) )
				return found;

			for( Type t = type; null != t && typeof( MonoBehaviour ) != t; t = t.BaseType )
			{
				// No parameters preferred over one.
				foreach( MethodInfo m in t.GetMethods( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
					if( m.Name == name && false == m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 )
					{
						if( null == found || 0 == m.GetParameters().Length )
							found = m;
					}
				if( null != found )
					break;
			}
			table[ name ] = found;
			return found;
		}

		internal static bool Send( MonoBehaviour mb, string name ) { return Send( mb, name, null ); }
		internal static bool Send( MonoBehaviour mb, string name, object arg )
		{
			MethodInfo m = Find( mb.GetType(), name );
			if( null == m )
				return false;
			object r = Call( mb, m, arg );
			// IEnumerator Start() runs as a coroutine, as in Unity.
			System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
			if( null != e )
				Coroutines.Start( mb, e );
			return true;
		}

		internal static object Call( MonoBehaviour mb, MethodInfo m, object arg )
		{
			try
			{
				return m.Invoke( mb, 0 == m.GetParameters().Length ? null : new object[] { arg } );
			}
			catch( TargetInvocationException e )
			{
				Report( e.InnerException ?? e );
			}
			catch( ArgumentException e )
			{
				Report( e );
			}
			return null;
		}

		// An exception in game code is printed and the frame goes on, as in Unity.
		internal static void Report( Exception e )
		{
			Host.s_exceptions.Add( e );
			Console.WriteLine( e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace );
		}
	}
}
