/*
 * Grants the ChangeItem buff when picked up while the character's deathType is Total, using the
 * status's changeItemTime and the buff UI's Add callback.
 */
using UnityEngine;


//-------------------------------------------------------
// @brief 모양 변경 아이템
//-------------------------------------------------------
public class LJObjItemChangeItem : LJObjItem
{
	//----------------------------------------
	// 상속 함수
	//----------------------------------------
	void Start()
	{
		// Runs after Awake, so GetItem never waits for an animation and destroys the item at once.
		m_IsAniGetItem = false;
	}

	//--------------------------
	public override void GetItem()
	{
		// 먹을 수 있는 상태인가?
		if( !_IsEnableGetItem() )
		{
			return;
		}

		base.GetItem();

		// 버프 추가
		GSingletonMono<LJBuffManager>.Inst.Add( LJCSVUpgrade.E_TYPE.ChangeItem, GSingletonMono<LJStageManager>.Inst.status.changeItemTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add );
	}
}
