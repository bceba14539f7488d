/*
 * An obstacle with no motion of its own; its teardown strips the component so the pooled object
 * can take a different obstacle component later.
 */
using UnityEngine;

//-------------------------------------------------------------------
//  移動しない障害物
//-------------------------------------------------------------------
public class LJObjObstacleFixed : LJObjObstacle
{
	//============================================================
	// Unity  フック関数
	//============================================================
	public override void Destroy()
	{
		base.Destroy();
		Destroy( this );
	}
}
