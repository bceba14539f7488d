/*
 * Switches the character's motion to a jump-turn when this trigger touches an Obstacle-layer
 * object while the character is jumping. The collider comes from a GColliderCast that is fetched
 * or added on each access, and it is switched on and off with this component.
 */
using UnityEngine;

public class LJCharNearCollider : MonoBehaviour	
{
	private	GColliderCast	m_colliderCast;
	private int				m_nObstacleLayer;
	
	public GColliderCast	colliderCast
	{
		get
		{
			if( null == ( m_colliderCast = GetComponent< GColliderCast >() ) )
			{
				m_colliderCast = gameObject.AddComponent< GColliderCast >();
			}
			
			return m_colliderCast;
		}
	}
		
	void Start ()
	{
		gameObject.layer = 0;
	}
	
	void Awake()
	{
		// Awake runs before Start, so the layer index is ready before any trigger callback can
		// fire.
		m_nObstacleLayer = LayerMask.NameToLayer( "Obstacle" );
	}
	
	void	OnEnable()
	{
		colliderCast.collider.enabled = true;
	}
	
	void	OnDisable()
	{
		colliderCast.collider.enabled = false;
	}

	void OnTriggerEnter( Collider other )
	{
		if( m_nObstacleLayer != other.gameObject.layer
			||
			LJObjChar.E_STATE.Jump != GSingletonMono< LJStageManager >.Inst.objChar.state )
		{
			return;
		}
		
		GSingletonMono< LJStageManager >.Inst.objChar.motion = LJObjChar.E_MOTION.JumpTurn;
	}
}
