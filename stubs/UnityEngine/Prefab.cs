// Stand-in for Unity's prefabs: Instantiate's deep copy, the placeholder prefab outline, and the serialized references a prefab would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Prefab
	{
		internal static bool	s_buildingAsset;	// new GameObjects belong to a loaded prefab, not the scene
		static int				s_fillDepth;
		static readonly object	s_skip			= new object();
		const BindingFlags		k_fields		= BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		//---- Instantiate ----------------------------------------------------------------------

		internal static Object Clone( Object original )
		{
			Component srcComp = original as Component;
			GameObject srcGo = (object)srcComp != null ? srcComp.m_gameObject : original as GameObject;
			// Only game objects and components can be copied here, while Unity's Instantiate also
			// clones other objects such as a ScriptableObject.
			if( (object)srcGo == null )
				throw new NotSupportedException( "Instantiate: " + original.GetType().Name );

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool prev = s_buildingAsset;
			s_buildingAsset = false;
			GameObject root;
			try
			{
				root = CopyTree( srcGo, map, pairs );
				root.name = srcGo.name + "(Clone)";
				root.m_transform.localPosition = srcGo.m_transform.position;
				root.m_transform.localRotation = srcGo.m_transform.rotation;
				foreach( KeyValuePair<Component, Component> p in pairs )
					CopyFields( p.Key, p.Value, map );
				foreach( KeyValuePair<Component, Component> p in pairs )
					Fill( p.Value, p.Key.m_gameObject.m_arraySpecs );
			}
			finally
			{
				s_buildingAsset = prev;
			}
			World.Refresh( root );
			return (object)srcComp != null ? map[ srcComp ] : root;
		}

		static GameObject CopyTree( GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs )
		{
			GameObject go = new GameObject( src.name );
			go.m_live = false;
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_arraySpecs = src.m_arraySpecs;
			go.m_transform.localPosition = src.m_transform.localPosition;
			go.m_transform.localRotation = src.m_transform.localRotation;
			go.m_transform.localScale = src.m_transform.localScale;
			map[ src ] = go;
			map[ src.m_transform ] = go.m_transform;
			foreach( Component c in src.m_components )
			{
				if( c is Transform || c.m_destroyed )
					continue;
				Component d = World.CreateComponent( go, c.GetType() );
				if( c is Behaviour )
					( (Behaviour)d ).m_enabled = ( (Behaviour)c ).m_enabled;
				map[ c ] = d;
				pairs.Add( new KeyValuePair<Component, Component>( c, d ) );
			}
			foreach( Transform child in src.m_transform.m_children )
			{
				if( child.m_destroyed )
					continue;
				GameObject cg = CopyTree( child.m_gameObject, map, pairs );
				cg.m_transform.m_parent = go.m_transform;
				go.m_transform.m_children.Add( cg.m_transform );
			}
			return go;
		}

		static bool IsEngine( Type t ) { return t.Assembly == typeof( Object ).Assembly; }

		// What Unity serializes on a game script: public, not [NonSerialized], not readonly.
		static bool IsSerialized( FieldInfo f )
		{
			// Unity also serializes private fields marked SerializeField. Here such fields count
			// as unserialized, so Instantiate leaves them at the copy's initial values and Fill
			// never creates objects for them.
			return f.IsPublic && false == f.IsDefined( typeof( NonSerializedAttribute ), false ) && false == f.IsInitOnly && false == f.IsLiteral;
		}

		// Game scripts copy their serialized fields; engine and NGUI stand-ins copy all their fields.
		static void CopyFields( Component src, Component dst, Dictionary<Object, Object> map )
		{
			for( Type t = src.GetType(); null != t && typeof( MonoBehaviour ) != t && typeof( Behaviour ) != t && typeof( Component ) != t; t = t.BaseType )
			{
				bool engine = IsEngine( t );
				foreach( FieldInfo f in t.GetFields( k_fields ) )
				{
					if( f.IsLiteral || f.IsDefined( typeof( NonSerializedAttribute ), false ) || ( false == engine && false == IsSerialized( f ) ) )
						continue;
					object v = CopyValue( f.GetValue( src ), map, 0 );
					if( s_skip != v )
						f.SetValue( dst, v );
				}
			}
		}

		static object CopyValue( object v, Dictionary<Object, Object> map, int depth )
		{
			if( null == v )
				return null;
			Object o = v as Object;
			if( (object)o != null )
			{
				Object r;
				return map.TryGetValue( o, out r ) ? r : o;
			}
			Type t = v.GetType();
			if( t.IsValueType || v is string )
				return v;
			if( depth > 7 || v is Delegate )
				return s_skip;
			Array a = v as Array;
			if( null != a )
			{
				Array copy = Array.CreateInstance( t.GetElementType(), a.Length );
				for( int i = 0; i < a.Length; ++i )
				{
					object e = CopyValue( a.GetValue( i ), map, depth + 1 );
					copy.SetValue( s_skip == e ? null : e, i );
				}
				return copy;
			}
			if( t.IsGenericType && typeof( List<> ) == t.GetGenericTypeDefinition() )
			{
				IList copy = (IList)Activator.CreateInstance( t );
				foreach( object item in (IList)v )
				{
					object e = CopyValue( item, map, depth + 1 );
					copy.Add( s_skip == e ? null : e );
				}
				return copy;
			}
			if( IsSerializableClass( t ) )
			{
				object copy = RuntimeHelpers.GetUninitializedObject( t );
				// Every instance field not marked NonSerialized is copied, private ones included.
				// Unity copies only the public or SerializeField fields of a nested serializable
				// class.
				for( Type bt = t; null != bt && typeof( object ) != bt; bt = bt.BaseType )
					foreach( FieldInfo f in bt.GetFields( k_fields ) )
					{
						if( f.IsDefined( typeof( NonSerializedAttribute ), false ) || f.IsLiteral )
							continue;
						object e = CopyValue( f.GetValue( v ), map, depth + 1 );
						f.SetValue( copy, s_skip == e ? null : e );
					}
				return copy;
			}
			return s_skip;
		}

		static bool IsSerializableClass( Type t )
		{
			return t.IsClass && t.IsDefined( typeof( SerializableAttribute ), false ) && false == typeof( Delegate ).IsAssignableFrom( t )
				&& t.Assembly != typeof( object ).Assembly && false == ( t.Namespace ?? "" ).StartsWith( "System" );
		}

		//---- Serialized references --------------------------------------------------------------

		// A field of these types gets a child object carrying it; Camera is left to the code that looks for one.
		static bool IsRef( Type t )
		{
			if( typeof( GameObject ) == t )
				return true;
			return typeof( Component ).IsAssignableFrom( t ) && false == t.IsAbstract && typeof( Camera ) != t
				&& typeof( Component ) != t && typeof( Behaviour ) != t && typeof( MonoBehaviour ) != t;
		}

		// The prefab's part: each serialized reference field of a game script that is still null gets a child
		// named after the field carrying that component (an existing object of that name is used, a direct child first, else
		// one deeper in the outline, as a prefab may hold a widget inside the group the code shows and hides); an array gets
		// as many as the prefab outline gives (field: Type[N]), else none.
		internal static void Fill( Component c, Dictionary<string, int> specs )
		{
			if( s_fillDepth > 4 )
				return;
			++s_fillDepth;
			try
			{
				for( Type t = c.GetType(); null != t && typeof( MonoBehaviour ) != t && typeof( Behaviour ) != t && typeof( Component ) != t; t = t.BaseType )
				{
					if( IsEngine( t ) )
						continue;
					foreach( FieldInfo f in t.GetFields( k_fields ) )
						if( IsSerialized( f ) )
							FillField( c, f, specs );
				}
			}
			finally
			{
				--s_fillDepth;
			}
		}

		static void FillField( Component c, FieldInfo f, Dictionary<string, int> specs )
		{
			Type ft = f.FieldType;
			object cur = f.GetValue( c );
			int count = 0;
			if( null != specs )
				specs.TryGetValue( f.Name, out count );

			if( IsRef( ft ) )
			{
				if( Object.IsNull( cur as Object ) )
					f.SetValue( c, MakeRef( c.m_gameObject, f.Name, ft ) );
			}
			else if( ft.IsArray )
			{
				Array a = cur as Array;
				if( null != a && ( a.Length > 0 || 0 == count ) )
					return;
				Type et = ft.GetElementType();
				Array arr = Array.CreateInstance( et, count );
				for( int i = 0; i < count; ++i )
					if( IsRef( et ) )
						arr.SetValue( MakeRef( c.m_gameObject, f.Name + "[" + i + "]", et ), i );
				f.SetValue( c, arr );
			}
			else if( ft.IsGenericType && typeof( List<> ) == ft.GetGenericTypeDefinition() )
			{
				IList list = cur as IList;
				if( null == list )
				{
					list = (IList)Activator.CreateInstance( ft );
					f.SetValue( c, list );
				}
				Type et = ft.GetGenericArguments()[ 0 ];
				if( 0 == list.Count )
					for( int i = 0; i < count; ++i )
						list.Add( IsRef( et ) ? MakeRef( c.m_gameObject, f.Name + "[" + i + "]", et ) : ( et.IsValueType ? Activator.CreateInstance( et ) : null ) );
			}
			else if( null == cur && IsSerializableClass( ft ) && false == IsEngine( ft ) && null != ft.GetConstructor( Type.EmptyTypes ) )
				f.SetValue( c, Activator.CreateInstance( ft ) );
		}

		static object MakeRef( GameObject owner, string childName, Type t )
		{
			Transform found = owner.m_transform.Find( childName );
			if( null == (object)found )
				found = Below( owner.m_transform, childName );
			GameObject child;
			if( null != (object)found && childName.IndexOf( '/' ) < 0 )
				child = found.m_gameObject;
			else
			{
				bool prev = s_buildingAsset;
				s_buildingAsset = owner.m_isAsset;
				try { child = new GameObject( childName ); }
				finally { s_buildingAsset = prev; }
				child.layer = owner.layer;
				child.m_transform.SetParent( owner.m_transform, false );
			}
			if( typeof( GameObject ) == t )
				return child;
			if( typeof( Transform ) == t )
				return child.m_transform;
			Component comp = child.GetComponent( t );
			return (object)comp != null ? comp : child.AddComponent( t );
		}

		// The first object of that name below tm, depth first.
		static Transform Below( Transform tm, string childName )
		{
			foreach( Transform c in tm.m_children )
			{
				if( false == c.m_destroyed && c.m_gameObject.name == childName )
					return c;
				Transform found = Below( c, childName );
				if( null != (object)found )
					return found;
			}
			return null;
		}

		//---- Placeholder prefab outline --------------------------------------------------------

		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static List<Action<GameObject>> s_named;	// reference fields the outline sets by an object's name, set once all objects are made

		// A component type by name, from every loaded assembly.
		internal static Type FindType( string name )
		{
			Type found;
			if( s_types.TryGetValue( name, out found ) )
				return found;
			foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch( ReflectionTypeLoadException e ) { types = e.Types; }
				foreach( Type t in types )
					if( null != t && ( t.Name == name || t.FullName == name ) && typeof( Component ).IsAssignableFrom( t ) )
					{
						found = t;
						break;
					}
				if( null != found )
					break;
			}
			if( null != found )
				s_types[ name ] = found;
			return found;
		}

		// One object a line, two spaces of indent a level: "name: Component, Component(field=value, ...)";
		// '!' after the name makes it inactive; "field: Type[N]" under an object gives its scripts' array field N entries;
		// a reference field's value names an object of the outline (boxCollider=btnBuy), a button's onClick its handler.
		internal static GameObject Parse( string assetName, string text )
		{
			bool prev = s_buildingAsset;
			s_buildingAsset = true;
			s_named = new List<Action<GameObject>>();
			try
			{
				List<GameObject> stack = new List<GameObject>();
				List<GameObject> all = new List<GameObject>();
				GameObject root = null;
				foreach( string raw in text.Replace( "\r", "" ).Split( '\n' ) )
				{
					if( 0 == raw.Trim().Length || raw.TrimStart().StartsWith( "#" ) )
						continue;
					int spaces = 0;
					while( spaces < raw.Length && ' ' == raw[ spaces ] )
						++spaces;
					int level = spaces / 2;
					string line = raw.Trim();
					string namePart = line;
					string compPart = string.Empty;
					int colon = line.IndexOf( ':' );
					if( colon >= 0 )
					{
						namePart = line.Substring( 0, colon ).Trim();
						compPart = line.Substring( colon + 1 ).Trim();
					}
					List<string> comps = SplitTop( compPart );

					if( level > 0 && 1 == comps.Count && comps[ 0 ].EndsWith( "]" ) && comps[ 0 ].IndexOf( '(' ) < 0 )
					{
						// An array field spec for the object above.
						string spec = comps[ 0 ];
						int br = spec.IndexOf( '[' );
						GameObject owner = stack[ Math.Min( level, stack.Count ) - 1 ];
						if( null == owner.m_arraySpecs )
							owner.m_arraySpecs = new Dictionary<string, int>();
						owner.m_arraySpecs[ namePart ] = int.Parse( spec.Substring( br + 1, spec.Length - br - 2 ), CultureInfo.InvariantCulture );
						continue;
					}

					bool inactive = namePart.EndsWith( "!" );
					if( inactive )
						namePart = namePart.Substring( 0, namePart.Length - 1 ).Trim();
					GameObject go = new GameObject( namePart );
					go.m_activeSelf = false == inactive;
					if( null == root )
					{
						root = go;
						go.name = assetName;
						level = 0;
					}
					else
					{
						level = Math.Max( 1, Math.Min( level, stack.Count ) );
						go.m_transform.SetParent( stack[ level - 1 ].m_transform, false );
					}
					while( stack.Count > level )
						stack.RemoveAt( stack.Count - 1 );
					stack.Add( go );
					all.Add( go );

					foreach( string comp in comps )
						AddOutlineComponent( go, comp );
				}
				foreach( Action<GameObject> set in s_named )
					set( root );
				foreach( GameObject go in all )
					foreach( Component c in go.m_components.ToArray() )
						Fill( c, go.m_arraySpecs );
				return root;
			}
			finally
			{
				s_buildingAsset = prev;
			}
		}

		static List<string> SplitTop( string s )
		{
			List<string> list = new List<string>();
			int depth = 0, start = 0;
			for( int i = 0; i <= s.Length; ++i )
			{
				if( i == s.Length || ( ',' == s[ i ] && 0 == depth ) )
				{
					string part = s.Substring( start, i - start ).Trim();
					if( part.Length > 0 )
						list.Add( part );
					start = i + 1;
				}
				else if( '(' == s[ i ] ) ++depth;
				else if( ')' == s[ i ] ) --depth;
			}
			return list;
		}

		static void AddOutlineComponent( GameObject go, string spec )
		{
			string typeName = spec;
			string args = null;
			int paren = spec.IndexOf( '(' );
			if( paren >= 0 )
			{
				typeName = spec.Substring( 0, paren ).Trim();
				args = spec.Substring( paren + 1, spec.LastIndexOf( ')' ) - paren - 1 );
			}
			Type t = FindType( typeName );
			if( null == t )
			{
				Debug.LogError( "Prefab " + go.name + ": no component type " + typeName );
				return;
			}
			Component c = typeof( Transform ) == t ? go.m_transform : go.GetComponent( t );
			if( (object)c == null || t != c.GetType() )
				c = World.CreateComponent( go, t );
			if( null == args )
				return;
			foreach( string pair in SplitTop( args ) )
			{
				int eq = pair.IndexOf( '=' );
				if( eq < 0 )
					continue;
				SetMember( c, pair.Substring( 0, eq ).Trim(), pair.Substring( eq + 1 ).Trim() );
			}
		}

		static void SetMember( object target, string member, string value )
		{
			for( Type t = target.GetType(); null != t; t = t.BaseType )
			{
				PropertyInfo p = t.GetProperty( member, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				if( null != p && p.CanWrite )
				{
					p.SetValue( target, ParseValue( p.PropertyType, value ) );
					return;
				}
				FieldInfo f = t.GetField( member, k_fields );
				if( null != f && IsRef( f.FieldType ) )
				{
					s_named.Add( delegate( GameObject root ) { f.SetValue( target, MakeRef( root, value, f.FieldType ) ); } );
					return;
				}
				if( null != f )
				{
					f.SetValue( target, ParseValue( f.FieldType, value ) );
					return;
				}
			}
			Debug.LogError( "Prefab: no member " + member + " on " + target.GetType().Name );
		}

		static object ParseValue( Type t, string s )
		{
			if( typeof( string ) == t )
				return s;
			if( typeof( List<EventDelegate> ) == t )
				return new List<EventDelegate> { new EventDelegate( s ) };
			if( t.IsEnum )
				return Enum.Parse( t, s );
			if( typeof( Vector3 ) == t || typeof( Vector2 ) == t )
			{
				string[] p = s.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
				float x = float.Parse( p[ 0 ], CultureInfo.InvariantCulture );
				float y = p.Length > 1 ? float.Parse( p[ 1 ], CultureInfo.InvariantCulture ) : 0f;
				float z = p.Length > 2 ? float.Parse( p[ 2 ], CultureInfo.InvariantCulture ) : 0f;
				return typeof( Vector2 ) == t ? (object)new Vector2( x, y ) : new Vector3( x, y, z );
			}
			return Convert.ChangeType( s, t, CultureInfo.InvariantCulture );
		}
	}
}
