using UnityEngine;

//-------------------------------------------------------
// @brief 동전 생성기
//-------------------------------------------------------
public class LJObjItemCreateCoin : LJObjItem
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

		// For this item, nValue holds the ID of the item that fills the coin row.
		LJCSVItemObject.S_Data  data = GSingleton<LJCSVManager>.Inst.itemObject.GetData( this.data.nValue );

		LJObjMapGround  groundLeft  = GSingletonMono<LJMap>.Inst.FindGround( floorID, tmCache.localPosition );
		LJObjMapGround  groundRight = GSingletonMono<LJMap>.Inst.FindGround( floorID+1, tmCache.localPosition );

		// 충돌된 거리를 구한다.
		Vector3 vDir = groundRight.tmCache.right;

		// 오른쪽 충돌 검출
		RaycastHit hitRight;
		// Casts to the walls on both sides; a missed cast gives a distance of zero, so no coins go
		// that way.
		colliderCast.colliderCast.Cast( vDir, out hitRight, float.PositiveInfinity, m_nLayerMask[ (int)E_LAYER_MASK.Wall ] );

		// 왼쪽 충돌 검출
		RaycastHit hitLeft;
		colliderCast.colliderCast.Cast( -vDir, out hitLeft, float.PositiveInfinity, m_nLayerMask[ (int)E_LAYER_MASK.Wall ] );

		// 시작 위치 설정
		Vector3 vPos = tmCache.localPosition + (groundRight.tmCache.localPosition - groundLeft.tmCache.localPosition) + Vector3.up * data.fHeight;

		// 충돌로 구한값
		float fTotalRight = hitRight.distance;
		float fTotalLeft  = hitLeft.distance;

		// 단계 설정
		float fStep = (fTotalLeft + fTotalRight) / (this.data.nCount - 1);
		float fDistanceRight = 0f;
		// The first side takes the centre coin, so the second starts one step out.
		float fDistanceLeft = fStep;

		// 오른쪽, 왼쪽 번갈아 생성
		while( true )
		{
			// 생성하기 실패 했다면
			if( !_CreateItem( vPos, vDir, ref fDistanceRight, fTotalRight, fStep ) )
			{
				// 오른쪽 그만하기
				if( !_CreateItem( vPos, -vDir, ref fDistanceLeft, fTotalLeft, fStep ) )
				{
					// 왼쪽 그만하기
					break;
				}
			}
		}

		enabledCollider = false;
	}

	//----------------------------------------
	// private 함수
	//----------------------------------------
	private bool _CreateItem( Vector3 vPos, Vector3 vDir, ref float fDistance, float fTotal, float fStep )
	{
		// A side with zero room never spawns, which also stops a zero step from looping forever.
		if( Mathf.Approximately( fTotal, 0f ) || fTotal < fDistance )
		{
			return false;
		}

		// 생성
		LJObjItem item = GSingletonMono<LJMap>.Inst.CreateItem( data.nValue,  floorID+1, vPos, Vector3.zero, false );

		if( null != item )
		{
			item.targetPos = vPos + (vDir.normalized * fDistance);

			// The item at the centre moves immediately, and the others wait 0.3 seconds.
			if( Mathf.Approximately( fDistance, 0f ) )
			{
				item.delayMoving = 0f;
			}
			else
			{
				item.delayMoving = LJConfig.ITEM_CREATE_COIN_DELAY;
			}

			item.rotateTime  = 0.3f;
		}

		fDistance += fStep;

		return true;
	}
}
