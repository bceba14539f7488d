/*
 * Builds a pet object around a lazily built three-state machine: Respawn, Follow and Skill. Update
 * runs the base update and then ticks the machine. Enabling the pet calls the machine's Reset.
 * Among the handlers, only entering Follow writes a field: it stores the character's world
 * position in m_vTargetPos.
 */
using UnityEngine;

//-----------------------------------------------------------
// @brief 펫
//-----------------------------------------------------------
public class LJObjPet : LJObject
{
	//----------------------------------------
	public enum E_STATE : int
	{
		Respawn					= 0,
		Follow,
		Skill,

		Total,
	}

	//----------------------------------------
	public enum E_TYPE : int
	{
		Basic					= 0,
		Coin,
		FeverItem,
		Jewel,
		Patrol,
		TrapAttack,
		TrapBomb,
	}

	//----------------------------------------
	// 멤버 변수
	//----------------------------------------
	private GFSM<E_STATE> m_fsm;

	private E_TYPE  m_eType;

	//--------------------------
	// 추적 위치
	private Vector3 m_vTargetPos = Vector3.zero;

	//--------------------------
	// 움직일 방향
	private Vector3 m_vDir       = Vector3.zero;

	//----------------------------------------
	// 프로퍼티
	//----------------------------------------
	public LJCSVPet.S_Data data { get; set; }

	public override E_OBJ_TYPE objType { get { return E_OBJ_TYPE.Pet; } }

	//--------------------------
	// FSM
	public GFSM<E_STATE> fsm
	{ 
		get
		{
			// Built on first access with all three states registered; the handler methods below
			// are named after them.
			if( null == m_fsm )
			{
				m_fsm = new GFSM<E_STATE>();

				m_fsm.AddState( this, E_STATE.Respawn );
				m_fsm.AddState( this, E_STATE.Follow );
				m_fsm.AddState( this, E_STATE.Skill );
			}

			return m_fsm;
		}
	}

	public E_STATE state
	{
		get { return fsm.state; }
		set { fsm.state = value; }
	}

	//----------------------------------------
	// public 함수
	//----------------------------------------
	void Start()
	{
	}

	public override void Update()
	{
		base.Update();
		// The base update runs before the state handlers on every frame.
		fsm.Update();
	}

	void OnEnable()
	{
		// Every enable, including a reuse, resets the machine.
		fsm.Reset();
	}

	//----------------------------------------
	// private 함수
	//----------------------------------------
#region Respawn State
	void OnRespawnEnter()
	{
	}

	//--------------------------
	void OnRespawnUpdate()
	{
	}

	//--------------------------
	void OnRespawnExit()
	{
	}
#endregion
#region Follow State
	void OnFollowEnter()
	{
		// Takes the character's world position at the moment Follow is entered, not its local
		// position.
		m_vTargetPos = GSingletonMono<LJStageManager>.Inst.objChar.transform.position;
	}

	//--------------------------
	void OnFollowUpdate()
	{
		// 목표지점
		Vector3 vTargetPos = GSingletonMono<LJStageManager>.Inst.objChar.transform.position;
	}

	//--------------------------
	void OnFollowExit()
	{
	}
#endregion
#region Skill State
	void OnSkillEnter()
	{
	}

	//--------------------------
	void OnSkillUpdate()
	{
	}

	//--------------------------
	void OnSkillExit()
	{
	}
#endregion
}
