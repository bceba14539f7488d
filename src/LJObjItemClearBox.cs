using UnityEngine;

//-------------------------------------------------------
// @brief 장애물 클리너
//-------------------------------------------------------
public class LJObjItemClearBox : LJObjItem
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

		base.GetItem();
	}
}
