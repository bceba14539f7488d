// Stand-in for Unity's Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( null == message ? "Null" : message.ToString() ); }
		public static void LogError( object message ) { Log( message ); }
	}
}
