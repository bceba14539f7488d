using UnityEngine;

/// <summary>
/// Handle to one sound made by GSoundManager.Add. Setting state plays, pauses, resumes or stops it.
/// A sound whose clip is not there keeps its handle but stays silent.
/// </summary>
public class GSound
{
	public enum E_STATE
	{
		Play,		// from the beginning
		Pause,		// keeps the position
		Resume,		// carries on from the paused position
		Stop,
	}

	AudioSource		m_audio;
	E_STATE			m_eState	= E_STATE.Stop;

	public GSound(AudioSource audio)
	{
		m_audio = audio;
	}

	public AudioSource audio { get { return m_audio; } }

	public E_STATE state
	{
		get { return m_eState; }
		set
		{
			m_eState = value;

			// The sound object goes with its parent, so the handle may outlive it.
			if(null == m_audio)
			{
				return;
			}

			switch(value)
			{
			case E_STATE.Play:		m_audio.Stop(); m_audio.Play();	break;
			case E_STATE.Pause:		m_audio.Pause();				break;
			case E_STATE.Resume:	m_audio.UnPause();				break;
			case E_STATE.Stop:		m_audio.Stop();					break;
			}
		}
	}

	/// <summary>
	/// A one-shot sound is over once it stops playing (at once when it has no clip); a looping or
	/// paused one lasts until it is removed.
	/// </summary>
	public bool isEnd
	{
		get
		{
			if(null == m_audio)
			{
				return true;
			}
			if(m_audio.loop || E_STATE.Pause == m_eState)
			{
				return false;
			}
			return null == m_audio.clip || false == m_audio.isPlaying;
		}
	}
}
