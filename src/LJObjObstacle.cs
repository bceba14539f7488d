/*
 * Base behaviour for map obstacles: it holds their CSV rows, plays an optional repeating alert
 * effect, sweeps for player hits and flies off once knocked out. Create picks the concrete
 * subclass from the obstacle row. A floor-moving flag wins first, then a non-zero bullet ID, then
 * a non-zero move-pattern ID, and anything else is fixed. OnEnable resets the knock-out flight and
 * starts the alert coroutine when the alert row has an ID, and OnDisable removes the alert and
 * stops coroutines. Setting changed hides the obstacle and pauses its idle sound. Clearing it
 * shows the obstacle again, or destroys it when it carries no items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------
//  障害物
//-------------------------------------------------------------------
public class LJObjObstacle : LJObject
{
	//============================================================
	// 変数
	//============================================================
	protected GParticleManager.S_Data	m_stParticle;
	/// <summary>
	/// Items tied to this obstacle; an empty list when changed is cleared means the obstacle is
	/// destroyed instead of shown again.
	/// </summary>
	protected List<LJObjItem>			m_listItem		= new List<LJObjItem>();
	/// <summary>
	/// Once set, the obstacle stops sweeping for the player and Update drives its fly-off arc.
	/// </summary>
	protected bool						m_IsOut;
	GSound								m_soundIdle;
	/// <summary>
	/// Upward speed of the fly-off arc, lowered by m_fOutGravity each scaled second; both are reset
	/// in OnEnable.
	/// </summary>
	float								m_fOutPower;
	float								m_fOutGravity;
	/// <summary>
	/// Sideways velocity of the fly-off, set through dirOut.
	/// </summary>
	Vector3								m_vDirOut		= Vector3.zero;
	//============================================================
	// プロパティ
	//============================================================
	public LJCSVObstacle.S_Data data{ get; set; }
	public LJCSVAlert.S_Data dataAlert{ get; set; }
	public LJCSVBullet.S_Data dataBullet{ get; set; }
	public LJCSVMovePattern.S_Data dataMovePattern{ get; set; }
	public override E_OBJ_TYPE objType{ get{ return E_OBJ_TYPE.Obstacle; } }
	public override bool changed {
		get{ return m_IsChanged; }

		set {
			// Only a real change acts, so assigning the same value twice does not pause, resume or
			// destroy again.
			if( m_IsChanged != value )
			{
				m_IsChanged = value;
				if( value )
				{
					gameObject.SetActive( false );
					if( null != m_soundIdle )
					{
						m_soundIdle.state = GSound.E_STATE.Pause;
					}
				}
				else
				{
                    if (m_listItem.Count == 0)
                    {
                        Destroy();
                    }
                    else
                    {
                        gameObject.SetActive(true);
                        if (null != m_soundIdle)
                        {
                            m_soundIdle.state = GSound.E_STATE.Resume;
                        }
                    }
				}
			}
		}
	}
	public Vector3 dirOut{
		set{
			// Assigning a direction knocks the obstacle out: it stores the velocity, disables the
			// collider through isOut and removes any alert effect.
			m_vDirOut = value;
            isOut = true;
			_DestroyAlert();
		}
	}
	public bool isOut{
		set{
            m_IsOut = value;
            // The collider is off for the whole flight, so a knocked-out obstacle cannot be hit
            // again.
            colliderCast.collider.enabled = !value;
		}
	}
    /// <summary>
    /// A repeat delay of zero means the alert plays one cycle and the coroutine ends.
    /// </summary>
    public bool isAlertOnce{ get{ return Mathf.Approximately( dataAlert.fDelay, 0.0f ); } }
    public List<LJObjItem> listItem{ get{ return m_listItem; } }
	//============================================================
	// Unity  フック関数
	//============================================================
	public override void Update()
	{
		base.Update();
        float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
		if( m_IsOut )
		{
			// Starting at 16 with gravity 9.8, the upward speed reaches zero after about 1.63
			// scaled seconds and then turns negative. Translate moves along the object's own axes
			// by default, and those axes turn with the 200 degrees per second spin about z.
			m_fOutPower -= m_fOutGravity * fDeltaTime;
			tmCache.Translate( ( m_vDirOut + Vector3.up * m_fOutPower ) * fDeltaTime );
			tmCache.Rotate( 0.0f, 0.0f, 200.0f * fDeltaTime );
		}
	}
	public virtual void OnEnable()
	{
		// Reset on each enable so that a pooled instance starts a fresh fly-off.
		m_fOutPower = 16.0f;
		m_fOutGravity = 9.8f;
		isOut = false;
		// An alert ID of zero means this obstacle has no alert.
		if( 0 != dataAlert.nID )
		{
			StartCoroutine( OnAlert() );
		}
	}
	public virtual void OnDisable()
	{
		_DestroyAlert();
		StopAllCoroutines();
	}
	//========================================================
	// 内部関数
	//========================================================
	public void DestructionFX()
	{
		GParticleManager.S_Data stParticle = GSingletonMono<GParticleManager>.Inst.Add( "Prefabs/Effect/effect_Destruction", tmCache );
		if( null != stParticle )
		{
			// Detached from the obstacle, so the effect keeps playing where it spawned when the
			// obstacle is hidden or returned to the pool.
			stParticle.go.transform.parent = null;
		}
	}
	public override void Destroy()
	{
        // The idle sound is released and cleared before the base teardown runs.
        if( null != m_soundIdle )
        {
            GSingletonMono<GSoundManager>.Inst.Remove( m_soundIdle );
            m_soundIdle = null;
        }
		base.Destroy();
	}
	protected void _CheckCollisionPlayer( Vector3 vDir, float fDistance )
	{
		if( m_IsOut ){ return; }
		RaycastHit stHit;
		// Sweeps the cast collider fDistance along vDir against the player mask; a hit counts only
		// while the character is checking obstacles.
		if( colliderCast.colliderCast.Cast( vDir, out stHit, fDistance, m_nLayerMask[(int)E_LAYER_MASK.Player] ) )
		{
			if( GSingletonMono<LJStageManager>.Inst.objChar.isCheckObstacle )
			{
				GSingletonMono<LJStageManager>.Inst.objChar.SetHit( colliderCast.collider, stHit.point );
			}
		}
	}
	protected void _CreateAlert()
	{
		LJCSVAlert.S_Data stCSV = dataAlert;
		if( !string.IsNullOrEmpty( stCSV.strPrefab ) )
		{
            // World alerts are parented to the map; Screen and Screen_XWorld alerts go under the
            // map camera's screen transform.
            Transform tmParent = ( (dataAlert.eType==LJCSVAlert.E_TYPE.World)?GSingletonMono<LJMap>.Inst.tmCache:GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheScreen );
			if( null != ( m_stParticle = GSingletonMono<GParticleManager>.Inst.Add( dataAlert.strPrefab, tmParent ) ) )
			{
				Transform tmCache = m_stParticle.go.transform;
				switch( dataAlert.eType )
				{
				case LJCSVAlert.E_TYPE.World:tmCache.localPosition = this.tmCache.localPosition + dataAlert.vPos;break;
				case LJCSVAlert.E_TYPE.Screen:tmCache.localPosition = dataAlert.vPos;break;
				// Uses the screen offset but takes x from the obstacle: offset (0,2,5) with the
				// obstacle at x 3 gives (3,2,5).
				case LJCSVAlert.E_TYPE.Screen_XWorld:
                    Vector3 Pos = dataAlert.vPos;
					Pos.x = this.tmCache.localPosition.x;
					tmCache.localPosition = Pos;
					break;
				}
				tmCache.localRotation = Quaternion.Euler( dataAlert.vRot );
			}
			// The sound plays whenever a prefab path is set, even if the particle could not be
			// spawned.
			GSingletonMono<GSoundManager>.Inst.Add( dataAlert.strSound );
		}
	}
	protected void _DestroyAlert()
	{
		if( null == m_stParticle ){ return; }
		if( GSingletonMono<GParticleManager>.IsValid() )
		{
			GSingletonMono<GParticleManager>.Inst.Remove( m_stParticle );
		}
		// Cleared even when the manager is invalid, so a later call does not try to remove the
		// same effect.
		m_stParticle = null;
	}
	//============================================================
	// コルーチン
	//============================================================
	IEnumerator OnAlert()
	{
		// Each cycle shows the alert for fDuration, removes it, then either ends or waits fDelay
		// before repeating. With a duration of 1 and a delay of 2, the alert is visible for 1
		// scaled second in every 3.
		bool IsExit = false;
		while( !IsExit )
		{
            // Delta is sampled again on each frame of the countdown, so a cycle begun while time
            // is stopped still ends once it runs again.
            float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
			_CreateAlert();
            float fDuration = dataAlert.fDuration;
			while( 0.0f < fDuration )
			{
                fDuration -= fDeltaTime;
				yield return null;
                fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
			}
			_DestroyAlert();
            if (isAlertOnce)
			{
				IsExit = true;
			}
			else
			{
                float fDelay = dataAlert.fDelay;
				while( 0.0f < fDelay )
				{
					fDelay -= fDeltaTime;
					yield return null;
					fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
				}
			}
		}
	}
	//============================================================
	// staticメソッド
	//============================================================
	public static LJObjObstacle GetObjObstacle( Collider col )
	{
		// Walks up from the collider's transform and returns the first obstacle component found on
		// it or an ancestor, or null at the root.
		Transform tmCheckEnemy = col.transform;
		LJObjObstacle obj = null;
		while( null != tmCheckEnemy )
		{
			if( null != ( obj = tmCheckEnemy.GetComponent< LJObjObstacle >() ) )
			{
				return obj;
			}
			tmCheckEnemy = tmCheckEnemy.parent;
		}
		return null;
	}
	public static LJObjObstacle Create( LJCSVObstacle.S_Data stCSVData, bool IsActive )
	{
		// Instances come from the map's pool and sit under the map transform.
		GameObject obj = GSingletonMono<LJMap>.Inst.pool.Add( stCSVData.strPrefab, false, GSingletonMono<LJMap>.Inst.tmCache );
		if( null == obj ){ return null; }

		LJObjObstacle script = null;
		if( stCSVData.IsFloorMoving )
		{
			LJObjObstacleFloorMove script_Floor = obj.GetComponent< LJObjObstacleFloorMove >();
			if( null == script_Floor ){ script_Floor = obj.AddComponent< LJObjObstacleFloorMove >(); }
			script = script_Floor;
		}
		else if( 0 != stCSVData.nBulletID )
		{
			LJObjObstacleCannon script_Shoot = obj.GetComponent< LJObjObstacleCannon >();
			if( null == script_Shoot ){ script_Shoot = obj.AddComponent< LJObjObstacleCannon >(); }
			script = script_Shoot;
			script.dataBullet = GSingleton<LJCSVManager>.Inst.bullet.GetData( stCSVData.nBulletID );
		}
		else if( 0 != stCSVData.nMovePatternID )
		{
			LJObjObstacleMove script_Move = obj.GetComponent< LJObjObstacleMove >();
			if( null == script_Move ){ script_Move = obj.AddComponent< LJObjObstacleMove >(); }
			script = script_Move;
			script.dataMovePattern = GSingleton<LJCSVManager>.Inst.movePattern.GetData( stCSVData.nMovePatternID );
		}
		else
		{
			LJObjObstacleFixed script_Fixed = obj.GetComponent< LJObjObstacleFixed >();
			if( null == script_Fixed ){ script_Fixed = obj.AddComponent< LJObjObstacleFixed >(); }
			script = script_Fixed;
		}
		GCommon.SetLayer( obj, LayerMask.NameToLayer( "Obstacle" ) );

		// Enabled explicitly because a recycled object may carry a disabled component; whether
		// OnEnable runs now depends on IsActive.
		script.enabled = true;
		script.gameObject.SetActive( IsActive );
		return script;
    }
}
