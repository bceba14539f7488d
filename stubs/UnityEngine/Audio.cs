// Stand-in for Unity's AudioSource, AudioClip and ParticleSystem (silent and invisible: they keep their state only).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		bool	m_playing;
		float	m_start;

		public AudioClip clip;
		public float volume	= 1f;
		public bool loop;

		public bool isPlaying { get { return m_playing && null != clip && ( loop || Time.time - m_start < clip.length ); } }
		public void Play() { m_playing = true; m_start = Time.time; }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void UnPause() { m_playing = true; }
	}

	// A Play lasts one second of game time (plus any Simulate time) unless it loops.
	public class ParticleSystem : Component
	{
		bool	m_playing;
		float	m_start;
		float	m_simulated;

		public bool loop;

		public bool isPlaying { get { return m_playing && ( loop || Time.time - m_start + m_simulated < 1f ); } }
		public void Play() { m_playing = true; m_start = Time.time; m_simulated = 0f; }
		public void Simulate( float t, bool withChildren, bool restart )
		{
			if( restart )
				Play();
			m_simulated += t;
		}
	}
}
