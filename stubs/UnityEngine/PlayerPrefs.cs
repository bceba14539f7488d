// Stand-in for Unity's PlayerPrefs: kept in prefs.txt in Application.persistentDataPath, loaded on first use, written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string file { get { return Path.Combine( Application.persistentDataPath, "prefs.txt" ); } }

		// One "type<TAB>key<TAB>value" a line; type is i, f or s.
		static Dictionary<string, object> values
		{
			get
			{
				if( null != s_values )
					return s_values;
				s_values = new Dictionary<string, object>();
				if( File.Exists( file ) )
					foreach( string line in File.ReadAllLines( file, Encoding.UTF8 ) )
					{
						string[] p = line.Split( '\t' );
						if( p.Length < 3 )
							continue;
						string key = Unescape( p[ 1 ] ), v = Unescape( p[ 2 ] );
						if( "i" == p[ 0 ] ) s_values[ key ] = int.Parse( v, CultureInfo.InvariantCulture );
						else if( "f" == p[ 0 ] ) s_values[ key ] = float.Parse( v, CultureInfo.InvariantCulture );
						else s_values[ key ] = v;
					}
				return s_values;
			}
		}

		public static int GetInt( string key, int defaultValue ) { object v; return values.TryGetValue( key, out v ) && v is int ? (int)v : defaultValue; }
		public static float GetFloat( string key, float defaultValue ) { object v; return values.TryGetValue( key, out v ) && v is float ? (float)v : defaultValue; }
		public static string GetString( string key, string defaultValue ) { object v; return values.TryGetValue( key, out v ) && v is string ? (string)v : defaultValue; }

		public static void SetInt( string key, int value ) { values[ key ] = value; }
		public static void SetFloat( string key, float value ) { values[ key ] = value; }
		public static void SetString( string key, string value ) { values[ key ] = value ?? string.Empty; }

		public static void DeleteKey( string key ) { values.Remove( key ); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach( KeyValuePair<string, object> kv in values )
			{
				string type = kv.Value is int ? "i" : ( kv.Value is float ? "f" : "s" );
				string v = kv.Value is float ? ( (float)kv.Value ).ToString( "R", CultureInfo.InvariantCulture ) : Convert.ToString( kv.Value, CultureInfo.InvariantCulture );
				sb.Append( type ).Append( '\t' ).Append( Escape( kv.Key ) ).Append( '\t' ).Append( Escape( v ) ).Append( '\n' );
			}
			Directory.CreateDirectory( Application.persistentDataPath );
			File.WriteAllText( file, sb.ToString(), new UTF8Encoding( false ) );
		}

		/// <summary>
		/// Drops the in-memory values without writing them, so the next read loads prefs.txt again.
		/// Unity's PlayerPrefs has no such member.
		/// </summary>
		internal static void Forget() { s_values = null; }

		static string Escape( string s ) { return s.Replace( "\\", "\\\\" ).Replace( "\t", "\\t" ).Replace( "\n", "\\n" ).Replace( "\r", "\\r" ); }
		static string Unescape( string s )
		{
			StringBuilder sb = new StringBuilder();
			for( int i = 0; i < s.Length; ++i )
			{
				if( '\\' == s[ i ] && i + 1 < s.Length )
				{
					char c = s[ ++i ];
					sb.Append( 't' == c ? '\t' : ( 'n' == c ? '\n' : ( 'r' == c ? '\r' : c ) ) );
				}
				else
					sb.Append( s[ i ] );
			}
			return sb.ToString();
		}
	}
}
