using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the character's buffs (upgrade types). Each one counts down in game time and ends by
/// itself. Giant is the fever: it begins and ends the character's fever and the fever music here.
/// Shield and Shadow change the character's model while they run. The change components on LJMap
/// follow HasBuff(Giant) and HasBuff(ChangeItem) in LJMap's own update.
/// </summary>
public class LJBuffManager : GSingletonMono<LJBuffManager>
{
	public delegate void funcAdd(LJBuff buff);

	// One object per type, kept and reused.
	Dictionary<LJCSVUpgrade.E_TYPE, LJBuff>	m_hashBuff	= new Dictionary<LJCSVUpgrade.E_TYPE, LJBuff>();
	// The buffs running now.
	List<LJBuff>							m_listBuff	= new List<LJBuff>();

	/// <summary>
	/// Starts the buff for fTime seconds; a type already running only gets its time back.
	/// onAdd gets the buff afterwards (LJUIBuff.Add shows its widget).
	/// </summary>
	public void Add(LJCSVUpgrade.E_TYPE eType, float fTime, funcAdd onAdd = null)
	{
		LJBuff buff = null;
		if(false == m_hashBuff.TryGetValue(eType, out buff))
		{
			buff = new LJBuff();
			buff.type = eType;
			m_hashBuff.Add(eType, buff);
		}

		buff.duration = fTime;
		buff.leftTime = fTime;

		if(false == m_listBuff.Contains(buff))
		{
			m_listBuff.Add(buff);
			_Begin(eType);
		}

		// Unbeatable is the character's blink, restarted on every add.
		if(LJCSVUpgrade.E_TYPE.Unbeatable == eType && null != _GetChar())
		{
			_GetChar().unbeatableTime = fTime;
		}

		if(null != onAdd)
		{
			onAdd(buff);
		}
	}

	public bool HasBuff(LJCSVUpgrade.E_TYPE eType)
	{
		return null != GetBuff(eType);
	}

	/// <summary>
	/// The running buff of that type, or null.
	/// </summary>
	public LJBuff GetBuff(LJCSVUpgrade.E_TYPE eType)
	{
		for(int i = 0; i < m_listBuff.Count; ++i)
		{
			if(eType == m_listBuff[i].type)
			{
				return m_listBuff[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The buff that decides the character's model: Shield (ball), else Shadow (ghost), else Total.
	/// </summary>
	public LJCSVUpgrade.E_TYPE GetBuffType()
	{
		if(HasBuff(LJCSVUpgrade.E_TYPE.Shield))
		{
			return LJCSVUpgrade.E_TYPE.Shield;
		}
		if(HasBuff(LJCSVUpgrade.E_TYPE.Shadow))
		{
			return LJCSVUpgrade.E_TYPE.Shadow;
		}
		return LJCSVUpgrade.E_TYPE.Total;
	}

	/// <summary>
	/// Multiplier the buff puts on its stat. No table gives a buff a rate, so it is the neutral 1
	/// (the character's move step multiplies by it).
	/// </summary>
	public float GetBuffValue(LJCSVUpgrade.E_TYPE eType)
	{
		return 1.0f;
	}

	/// <summary>
	/// Ends that buff now, without the unbeatable time a buff that runs out leaves.
	/// </summary>
	public void Remove(LJCSVUpgrade.E_TYPE eType)
	{
		LJBuff buff = GetBuff(eType);
		if(null == buff)
		{
			return;
		}

		buff.leftTime = 0.0f;
		m_listBuff.Remove(buff);
		_End(eType);
	}

	public void RemoveAll()
	{
		while(0 < m_listBuff.Count)
		{
			Remove(m_listBuff[m_listBuff.Count - 1].type);
		}
	}

	/// <summary>
	/// Leaving the play scene: every buff stops, with no effect on the character, which goes with
	/// the scene.
	/// </summary>
	public void Release()
	{
		for(int i = 0; i < m_listBuff.Count; ++i)
		{
			m_listBuff[i].leftTime = 0.0f;
		}
		m_listBuff.Clear();
	}

	void Update()
	{
		for(int i = m_listBuff.Count - 1; 0 <= i; --i)
		{
			LJBuff buff = m_listBuff[i];
			buff.leftTime -= Time.deltaTime;
			if(0.0f < buff.leftTime)
			{
				continue;
			}

			buff.leftTime = 0.0f;
			m_listBuff.RemoveAt(i);
			_End(buff.type);

			// A buff that runs out leaves the character unbeatable for a moment (LJConfig), so the
			// change of size or model does not kill it at once. The new buff is appended, past i.
			float fUnbeatable = _GetUnbeatableTime(buff.type);
			if(0.0f < fUnbeatable)
			{
				Add(LJCSVUpgrade.E_TYPE.Unbeatable, fUnbeatable);
			}
		}
	}

	LJObjChar _GetChar()
	{
		return GSingletonMono<LJStageManager>.Inst.objChar;
	}

	void _Begin(LJCSVUpgrade.E_TYPE eType)
	{
		LJObjChar objChar = _GetChar();
		if(null == objChar)
		{
			return;
		}

		switch(eType)
		{
		case LJCSVUpgrade.E_TYPE.Giant:
			objChar.fever.state = LJFever.E_STATE.Begin;
			objChar.OnFeverBegin();
			GSingletonMono<LJStageManager>.Inst.PlayBGM(LJStageManager.E_BGM.Fever);
			break;

		case LJCSVUpgrade.E_TYPE.Shield:
		case LJCSVUpgrade.E_TYPE.Shadow:
			_ResetModel(objChar);
			break;

		case LJCSVUpgrade.E_TYPE.Spring:
			_ShowBalloon(true);
			break;
		}
	}

	void _End(LJCSVUpgrade.E_TYPE eType)
	{
		LJObjChar objChar = _GetChar();
		if(null == objChar)
		{
			return;
		}

		switch(eType)
		{
		case LJCSVUpgrade.E_TYPE.Giant:
			objChar.fever.state = LJFever.E_STATE.End;
			objChar.OnFeverEnd();
			GSingletonMono<LJStageManager>.Inst.PlayBGM(LJStageManager.E_BGM.Normal);
			// Fever points fill again from zero.
			GSingletonMono<LJStageManager>.Inst.fp = 0;
			break;

		case LJCSVUpgrade.E_TYPE.Shield:
		case LJCSVUpgrade.E_TYPE.Shadow:
			_ResetModel(objChar);
			break;

		case LJCSVUpgrade.E_TYPE.Spring:
			_ShowBalloon(false);
			break;

		case LJCSVUpgrade.E_TYPE.Unbeatable:
			objChar.unbeatableTime = 0.0f;
			break;
		}
	}

	/// <summary>
	/// The balloon LJStageManager hangs on the character, hidden, is up while Spring runs.
	/// </summary>
	void _ShowBalloon(bool IsShow)
	{
		GameObject goBalloon = GSingletonMono<LJStageManager>.Inst.goBalloon;
		if(null != goBalloon)
		{
			goBalloon.SetActive(IsShow);
		}
	}

	/// <summary>
	/// The model setter turns the plain model into the ball or ghost (or their fever models) for
	/// the buffs running now; the run effect and sound are then made again in that variant.
	/// </summary>
	void _ResetModel(LJObjChar objChar)
	{
		objChar.model = HasBuff(LJCSVUpgrade.E_TYPE.Giant) ? LJObjChar.E_MODEL.Hulk : LJObjChar.E_MODEL.Normal;
		objChar.OnResetMoving();
	}

	float _GetUnbeatableTime(LJCSVUpgrade.E_TYPE eType)
	{
		switch(eType)
		{
		case LJCSVUpgrade.E_TYPE.Giant:		return LJConfig.TIME_UNBEATABLE_GIANT;
		case LJCSVUpgrade.E_TYPE.Shield:	return LJConfig.TIME_UNBEATABLE_SHIELD;
		case LJCSVUpgrade.E_TYPE.Shadow:	return LJConfig.TIME_UNBEATABLE_SHADOW;
		case LJCSVUpgrade.E_TYPE.Spring:	return LJConfig.TIME_UNBEATABLE_SPRING;
		case LJCSVUpgrade.E_TYPE.MoveSpeed:	return LJConfig.TIME_UNBEATABLE_MOVESPEED;
		}
		return 0.0f;
	}
}
