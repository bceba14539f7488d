/*
 * A projectile fired by cannon obstacles. It moves in a straight line at the bullet row's speed,
 * sweeps for the player each frame and goes back to the map pool after covering the row's
 * distance. Create takes or adds the component, resets the travelled distance and copies the
 * firing obstacle's data and floor. Destroy then strips the component after the base teardown.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------
//  障害物の弾
//-------------------------------------------------------------------
public class LJObjObstacleBullet : LJObjObstacle
{
	//============================================================
	// 変数
	//============================================================
	float			m_fDistance;
	Vector3			m_vDir		= Vector3.zero;
	//============================================================
	// プロパティ
	//============================================================
	public override E_OBJ_TYPE objType{ get{ return E_OBJ_TYPE.Bullet; } }
	//============================================================
	// Unity  フック関数
	//============================================================
	public override void Destroy()
	{
		base.Destroy();
		// Removes this component from its object so the pooled object can take another obstacle
		// component next time.
		Destroy( this );
	}

	public override void Update ()
	{
		base.Update();
		if( ! m_IsOut )
		{
            float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
			Vector3 vPos = tmCache.localPosition;
			float fSpeed = dataBullet.fSpeed * fDeltaTime;
			// The sweep covers this frame's full step before the bullet moves.
			_CheckCollisionPlayer( m_vDir, fSpeed );
			m_fDistance += fSpeed;
			// With a range of 10 and a speed of 5, the bullet is returned to the pool after 2
			// scaled seconds; the position and spin below still apply on that frame.
			if( dataBullet.fDistance <= m_fDistance )
			{
				GSingletonMono<LJMap>.Inst.pool.Remove( this.gameObject, GSingletonMono<LJMap>.Inst.tmCache );
			}
			vPos += ( m_vDir * fSpeed );
			tmCache.localPosition = vPos;
			tmCache.Rotate( dataBullet.vRotate * fDeltaTime ); 
		}
	}

    //============================================================
    // staticメソッド
    //============================================================
    public static LJObjObstacleBullet Create( LJCSVBullet.S_Data stCSV, Vector3 vPos, Vector3 vDir, LJCSVObstacle.S_Data parentData, int nFloorID )
    {
        // Without a prefab path no bullet is made and null is returned.
        if( string.IsNullOrEmpty( stCSV.strPrefab ) ){ return null; }
        GameObject obj = GSingletonMono<LJMap>.Inst.pool.Add( stCSV.strPrefab, true, GSingletonMono<LJMap>.Inst.tmCache );
        LJObjObstacleBullet script = obj.GetComponent< LJObjObstacleBullet >();
        if( null == script ){ script = obj.AddComponent< LJObjObstacleBullet >(); }
        script.m_fDistance = 0.0f;
        script.dataBullet = stCSV;
        script.m_vDir = vDir;
        script.tmCache.localPosition = vPos;
        script.data = parentData;
        script.floorID = nFloorID;
        // Turns the bullet to face its direction of travel when the row asks for it.
        if( stCSV.IsDirRotate ){ script.tmCache.localRotation = Quaternion.LookRotation( vDir.normalized, Vector3.up ); }
        GCommon.SetLayer( obj, LayerMask.NameToLayer( "Obstacle" ) );
        return script;
    }
}
