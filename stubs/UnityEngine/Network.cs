// Stand-in for Unity's WWW (no network: every request ends at once with an error) and AndroidJavaClass (the phone's Java side).
using System;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public WWW( string url ) {}

		public bool			isDone	{ get { return true; } }
		public string		error	{ get { return "Could not resolve host: no network"; } }
		public Texture2D	texture	{ get { return null; } }
		public void Dispose() {}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException( string message ) : base( message ) {}
	}

	// Answers the Java classes the game names as a phone on Wi-Fi would; any other class or method is an error.
	public class AndroidJavaClass : IDisposable
	{
		const string k_networkUtil = "com.taltevik.unitysdk.NetworkUtil";

		string m_className;

		public AndroidJavaClass( string className )
		{
			if( k_networkUtil != className )
				throw new AndroidJavaException( "java.lang.ClassNotFoundException: " + className );
			m_className = className;
		}

		public void CallStatic( string methodName, params object[] args ) { Answer( methodName ); }
		public T CallStatic<T>( string methodName, params object[] args ) { return (T)Convert.ChangeType( Answer( methodName ), typeof( T ) ); }

		object Answer( string methodName )
		{
			if( "getConnectivityStatus" == methodName )
				return 1;	// Wi-Fi
			throw new AndroidJavaException( "java.lang.NoSuchMethodError: " + m_className + "." + methodName );
		}

		public void Dispose() {}
	}
}
