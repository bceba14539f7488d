// Stand-in for Unity's Resources and TextAsset: reads Resources/ beside the running assembly (.prefab outlines, text tables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes;

		public byte[] bytes	{ get { return m_bytes; } }
		public string text	{ get { return Encoding.UTF8.GetString( m_bytes ).TrimStart( '\uFEFF' ); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[]			k_textExt	= { ".csv", ".txt", ".bytes", ".json", ".xml" };
		static Dictionary<string, Object>	s_cache		= new Dictionary<string, Object>();

		static string root { get { return Path.Combine( AppContext.BaseDirectory, "Resources" ); } }

		// A path with no file gives null, as in Unity.
		public static Object Load( string path )
		{
			Object o;
			if( s_cache.TryGetValue( path, out o ) && false == Object.IsNull( o ) )
				return o;
			o = null;
			string file = Path.Combine( root, path );
			string name = Path.GetFileName( path );
			if( File.Exists( file + ".prefab" ) )
				o = Prefab.Parse( name, File.ReadAllText( file + ".prefab" ) );
			else
				foreach( string ext in k_textExt )
					if( File.Exists( file + ext ) )
					{
						TextAsset t = new TextAsset();
						t.m_bytes = File.ReadAllBytes( file + ext );
						o = t;
						break;
					}
			if( null == o )
				return null;
			o.name = name;
			s_cache[ path ] = o;
			return o;
		}

		public static T Load<T>( string path ) where T : Object { return Load( path ) as T; }
		public static Object Load( string path, Type systemTypeInstance )
		{
			// Only the one file that Load picks is tested, and a .prefab wins over text files.
			// Unity instead looks for an asset of the requested type at that path.
			Object o = Load( path );
			return null != o && systemTypeInstance.IsInstanceOfType( o ) ? o : null;
		}

		// Everything under the folder (subfolders too), by file name.
		public static Object[] LoadAll( string path )
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine( root, path );
			if( false == Directory.Exists( dir ) )
				return list.ToArray();
			List<string> files = new List<string>( Directory.GetFiles( dir, "*", SearchOption.AllDirectories ) );
			files.Sort( StringComparer.Ordinal );
			foreach( string f in files )
			{
				string ext = Path.GetExtension( f );
				if( ".prefab" != ext && Array.IndexOf( k_textExt, ext ) < 0 )
					continue;
				string rel = Path.GetRelativePath( root, f );
				rel = rel.Substring( 0, rel.Length - ext.Length ).Replace( Path.DirectorySeparatorChar, '/' );
				Object o = Load( rel );
				if( null != o )
					list.Add( o );
			}
			return list.ToArray();
		}

		internal static void Clear() { s_cache.Clear(); }
	}
}
