using UnityEngine;

/// <summary>
/// While enabled, shakes tmCamera on the chosen axes by a random offset inside a small sphere,
/// then puts it back and switches itself off. arCameraAnimator is the camera rig's animator
/// (Shake, ZoomInOut_* triggers and the isJumpShake bool).
/// </summary>
public class GCameraShakeSphere : MonoBehaviour
{
	const float SHAKE_TIME = 0.5f;
	const float SHAKE_RADIUS = 0.1f;

	public Transform tmCamera;
	public bool x = true;
	public bool y = true;
	public bool z = true;
	public Animator arCameraAnimator;

	float m_fTime = 0f;
	Vector3 m_vOffset = Vector3.zero;

	void OnEnable()
	{
		m_fTime = SHAKE_TIME;
	}

	void OnDisable()
	{
		_SetOffset(Vector3.zero);
	}

	void Update()
	{
		m_fTime -= Time.deltaTime;
		if(0f >= m_fTime)
		{
			enabled = false;
			return;
		}

		Vector3 vOffset = new Vector3(x ? Random.Range(-1f, 1f) : 0f, y ? Random.Range(-1f, 1f) : 0f, z ? Random.Range(-1f, 1f) : 0f);
		if(1f < vOffset.sqrMagnitude)
		{
			vOffset = vOffset.normalized;
		}
		_SetOffset(vOffset * SHAKE_RADIUS);
	}

	/// <summary>
	/// Only the change of offset is applied, so other movement of tmCamera is kept.
	/// </summary>
	void _SetOffset(Vector3 vOffset)
	{
		if(null != tmCamera)
		{
			tmCamera.localPosition += vOffset - m_vOffset;
		}
		m_vOffset = vOffset;
	}
}
