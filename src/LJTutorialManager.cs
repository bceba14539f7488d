using UnityEngine;

/// <summary>
/// Runs the tutorial lessons in play. Lesson currentID is the LJCSVTutorial row of that id: its
/// talk (LJCSVTalk rows, one a tap) is shown first, while the tutorial owns the taps, then the
/// lesson waits for its event (state) and currentID moves on to the next lesson.
/// Lesson 1 talks during the run's intro and starts the prussian when its talk ends.
/// </summary>
public class LJTutorialManager : GSingletonMono<LJTutorialManager>
{
	public enum E_STATE
	{
		GetCoin = 0,
		Fever,
		GetSP,
		GetItem,
	}

	enum E_STEP
	{
		None,		// no lesson running
		Talk,		// talk shown, taps go to the tutorial
		Event,		// waiting for the lesson's event
	}

	E_STEP					m_eStep		= E_STEP.None;
	LJCSVTutorial.S_Data	m_data;
	int						m_nTalkID;
	E_STATE					m_eState;

	int						m_nTalkEndFrame	= -1;

	int						m_nCurrentID	= 1;
	bool					m_IsWait		= true;

	/// Lesson number; 1 is the first lesson. Saved by LJStorage.
	public int	currentID	{ get { return m_nCurrentID; } set { m_nCurrentID = value; } }

	/// True while a lesson's talk is shown, and in the frame of the tap that closed it, whichever
	/// of LJScenePlay and this manager reads the tap first: jump input is ignored then.
	public bool	play		{ get { return E_STEP.Talk == m_eStep || m_nTalkEndFrame == Time.frameCount; } }

	/// True from a scene load until the run's intro ends (LJStageManager clears it).
	public bool	wait		{ get { return m_IsWait; } set { m_IsWait = value; } }

	/// The play events; the one the current lesson waits for ends it.
	public E_STATE	state
	{
		get { return m_eState; }
		set
		{
			m_eState = value;

			if(E_STEP.Event == m_eStep && m_data.nState == (int)value)
			{
				m_eStep		= E_STEP.None;
				currentID	= m_data.nNextID;		// 0: the tutorial is over
			}
		}
	}

	void OnLevelWasLoaded(int nLevel)
	{
		m_eStep		= E_STEP.None;
		wait		= true;
	}

	void Update()
	{
		switch(m_eStep)
		{
		case E_STEP.None:
			if(wait)
			{
				// The first lesson belongs to the intro: the prussian waits for it.
				if(1 == currentID && _IsPrussianReady())
				{
					if(false == _Begin())
					{
						GSingletonMono<LJStageManager>.Inst.objPrussian.motion = LJObjETCPrussian.E_MOTION.Action;
					}
				}
			}
			else if(1 != currentID)
			{
				_Begin();
			}
			break;

		case E_STEP.Talk:
			if(Input.GetMouseButtonDown(0))
			{
				m_nTalkEndFrame = Time.frameCount;
				_Talk(GSingleton<LJCSVManager>.Inst.talk.GetData(m_nTalkID).nNextID);
			}
			break;
		}
	}

	/// Starts lesson currentID; false when the table has no such lesson.
	bool	_Begin()
	{
		m_data = GSingleton<LJCSVManager>.Inst.tutorial.GetData(currentID);
		if(0 == m_data.nID) return false;

		_Talk(m_data.nTalkID);
		return true;
	}

	/// Shows talk row nTalkID; with no such row the talk is over and the lesson waits for its event.
	void	_Talk(int nTalkID)
	{
		LJCSVTalk.S_Data talk = GSingleton<LJCSVManager>.Inst.talk.GetData(nTalkID);
		if(0 != talk.nID)
		{
			m_nTalkID	= nTalkID;
			m_eStep		= E_STEP.Talk;
			Debug.Log(Localization.Get(talk.strText));
			return;
		}

		m_eStep = E_STEP.Event;

		if(wait && _IsPrussianReady())
		{
			GSingletonMono<LJStageManager>.Inst.objPrussian.motion = LJObjETCPrussian.E_MOTION.Action;
		}
	}

	bool	_IsPrussianReady()
	{
		if(false == GSingletonMono<LJStageManager>.IsValid()) return false;

		LJObjETCPrussian objPrussian = GSingletonMono<LJStageManager>.Inst.objPrussian;
		return (null != objPrussian && objPrussian.gameObject.activeInHierarchy && LJObjETCPrussian.E_MOTION.Action != objPrussian.motion);
	}
}
