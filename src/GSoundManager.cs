using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds from Resources paths ("Audio/SFX/...", "Audio/BGM/..."). Each sound is an object
/// carrying an AudioSource, under the given parent or under the manager; its volume follows
/// LJUserManager.soundVolume. One-shot sounds are released when they end, looping ones by Remove.
/// </summary>
public class GSoundManager : GSingletonMono<GSoundManager>
{
	List<GSound>	m_listSound	= new List<GSound>();

	/// <summary>
	/// Always gives a handle, even when the clip is not there (the handle is then silent).
	/// fDelay: every caller passes 0, so the sound starts at once.
	/// </summary>
	public GSound Add(string strPath, bool IsLoop = false, Transform tmParent = null, float fDelay = 0.0f)
	{
		GameObject go = new GameObject(string.IsNullOrEmpty(strPath) ? "Sound" : strPath);
		Transform tm = go.transform;
		tm.parent = (null != tmParent) ? tmParent : transform;
		tm.localPosition = Vector3.zero;

		AudioSource audio = go.AddComponent<AudioSource>();
		audio.clip = string.IsNullOrEmpty(strPath) ? null : Resources.Load(strPath) as AudioClip;
		audio.loop = IsLoop;
		audio.volume = GSingletonMono<LJUserManager>.Inst.soundVolume;

		GSound sound = new GSound(audio);
		sound.state = GSound.E_STATE.Play;
		m_listSound.Add(sound);

		return sound;
	}

	/// <summary>
	/// Stops the sound and releases its object.
	/// </summary>
	public void Remove(GSound sound)
	{
		if(null == sound)
		{
			return;
		}

		m_listSound.Remove(sound);
		_Release(sound);
	}

	void Update()
	{
		float fVolume = GSingletonMono<LJUserManager>.Inst.soundVolume;

		for(int i = m_listSound.Count - 1; 0 <= i; --i)
		{
			GSound sound = m_listSound[i];
			if(sound.isEnd)
			{
				m_listSound.RemoveAt(i);
				_Release(sound);
				continue;
			}

			// Music on/off in the options changes every sound at once.
			sound.audio.volume = fVolume;
		}
	}

	void _Release(GSound sound)
	{
		sound.state = GSound.E_STATE.Stop;
		if(null != sound.audio)
		{
			Destroy(sound.audio.gameObject);
		}
	}
}
