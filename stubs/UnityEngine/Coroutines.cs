// Stand-in for Unity's coroutines (yield null, WaitForSeconds, WaitForEndOfFrame, nested routines) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction {}

	// Scaled game time, as in Unity.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds( float seconds ) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum E_WAIT { Frame, Seconds, EndOfFrame, Routine }

		internal MonoBehaviour	m_owner;
		internal IEnumerator	m_routine;
		internal bool			m_done;
		internal bool			m_running;
		internal E_WAIT			m_wait;
		internal int			m_frame;
		internal float			m_until;
		internal Coroutine		m_waitFor;
		internal Coroutine		m_nested;		// started by yielding an IEnumerator: part of this routine
	}

	internal static class Coroutines
	{
		static List<Coroutine> s_list = new List<Coroutine>();

		internal static Coroutine Start( MonoBehaviour mb, IEnumerator routine )
		{
			if( null == routine )
				throw new NullReferenceException( "routine is null" );
			if( false == mb.m_gameObject.m_live || mb.m_destroyed )
			{
				Debug.LogError( "Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!" );
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = mb;
			co.m_routine = routine;
			s_list.Add( co );
			Step( co );
			return co;
		}

		static void Step( Coroutine co )
		{
			bool moved;
			co.m_running = true;
			try
			{
				moved = co.m_routine.MoveNext();
			}
			catch( Exception e )
			{
				Messages.Report( e );
				moved = false;
			}
			co.m_running = false;
			if( co.m_done )
				return;
			if( false == moved )
			{
				Finish( co );
				return;
			}

			object y = co.m_routine.Current;
			co.m_frame = Time.frameCount;
			co.m_waitFor = null;
			if( y is WaitForSeconds )
			{
				co.m_wait = Coroutine.E_WAIT.Seconds;
				co.m_until = Time.time + ( (WaitForSeconds)y ).m_seconds;
			}
			else if( y is WaitForEndOfFrame )
				co.m_wait = Coroutine.E_WAIT.EndOfFrame;
			else if( y is Coroutine )
				WaitOn( co, (Coroutine)y );
			else if( y is IEnumerator )
			{
				Coroutine child = Start( co.m_owner, (IEnumerator)y );
				co.m_nested = child;
				WaitOn( co, child );
			}
			else
				co.m_wait = Coroutine.E_WAIT.Frame;
		}

		static void WaitOn( Coroutine co, Coroutine other )
		{
			if( null == other || other.m_done )
				co.m_wait = Coroutine.E_WAIT.Frame;
			else
			{
				co.m_wait = Coroutine.E_WAIT.Routine;
				co.m_waitFor = other;
			}
		}

		// A routine that ends resumes whoever waits on it at once.
		static void Finish( Coroutine co )
		{
			co.m_done = true;
			foreach( Coroutine w in s_list.ToArray() )
				if( false == w.m_done && false == w.m_running && Coroutine.E_WAIT.Routine == w.m_wait && w.m_waitFor == co )
					Step( w );
		}

		internal static void Stop( Coroutine co )
		{
			if( null == co || co.m_done )
				return;
			co.m_done = true;
			Stop( co.m_nested );
		}


		internal static void StopAll( MonoBehaviour mb )
		{
			foreach( Coroutine co in s_list )
				if( (object)co.m_owner == mb )
					co.m_done = true;
		}

		// After Update: routines whose wait is over go on.
		internal static void Run()
		{
			int n = s_list.Count;
			for( int i = 0; i < n; ++i )
			{
				Coroutine co = s_list[ i ];
				if( co.m_done || co.m_running )
					continue;
				bool go = false;
				switch( co.m_wait )
				{
				case Coroutine.E_WAIT.Frame:		go = Time.frameCount > co.m_frame; break;
				case Coroutine.E_WAIT.Seconds:		go = Time.frameCount > co.m_frame && Time.time >= co.m_until; break;
				case Coroutine.E_WAIT.Routine:		go = co.m_waitFor.m_done; break;
				}
				if( go )
					Step( co );
			}
		}

		internal static void RunEndOfFrame()
		{
			foreach( Coroutine co in s_list.ToArray() )
				if( false == co.m_done && false == co.m_running && Coroutine.E_WAIT.EndOfFrame == co.m_wait )
					Step( co );
			s_list.RemoveAll( c => c.m_done );
		}

		internal static void Clear() { s_list.Clear(); }
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour	mb;
			public string			name;
			public float			time;
			public float			rate;
			public int				frame;
			public bool				dead;
		}

		static List<Entry> s_list = new List<Entry>();

		internal static void Add( MonoBehaviour mb, string name, float time, float rate )
		{
			Entry e = new Entry();
			e.mb = mb;
			e.name = name;
			e.time = Time.time + time;
			e.rate = rate;
			e.frame = Time.frameCount;
			s_list.Add( e );
		}

		internal static void Cancel( MonoBehaviour mb, string name )
		{
			foreach( Entry e in s_list )
				if( (object)e.mb == mb && ( null == name || e.name == name ) )
					e.dead = true;
		}


		// Called after Update, in scaled time; never in the frame the Invoke was made.
		internal static void Run()
		{
			int n = s_list.Count;
			for( int i = 0; i < n; ++i )
			{
				Entry e = s_list[ i ];
				if( e.dead || e.frame >= Time.frameCount || Time.time < e.time )
					continue;
				if( e.mb.m_destroyed )
				{
					e.dead = true;
					continue;
				}
				if( e.rate < 0f )
					e.dead = true;
				else
					e.time = e.rate > 0f ? e.time + e.rate : Time.time;
				MethodInfo m = Messages.Find( e.mb.GetType(), e.name );
				if( null == m )
					Debug.LogError( "Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called." );
				else
					Messages.Call( e.mb, m, null );
			}
			s_list.RemoveAll( x => x.dead );
		}

		internal static void Clear() { s_list.Clear(); }
	}
}
