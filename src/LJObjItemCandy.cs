using UnityEngine;

//-------------------------------------------------------
// @brief 사탕 
//-------------------------------------------------------
public class LJObjItemCandy : LJObjItem
{
	//----------------------------------------
	// public 함수
	//----------------------------------------
	public override void GetItem()
	{
		// 먹을 수 있는 상태인가?
		if( !_IsEnableGetItem() )
		{
			return;
		}

		// 골드 추가
		GSingletonMono<LJStageManager>.Inst.gold += data.nValue;

		base.GetItem();
	}
}
