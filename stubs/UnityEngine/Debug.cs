// Stand-in for Unity's Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( null == message ? "Null" : message.ToString() ); }
		public static void Log( object message, Object context ) { Log( message ); }
		public static void LogWarning( object message ) { Log( message ); }
		public static void LogWarning( object message, Object context ) { Log( message ); }
		public static void LogError( object message ) { Log( message ); }
		public static void LogError( object message, Object context ) { Log( message ); }
		public static void LogException( Exception exception ) { Messages.Report( exception ); }
	}
}
