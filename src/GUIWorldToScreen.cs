/*
 * Places a UI element over a world object: the target position plus offsets is projected through
 * the main camera to the screen, then back through the UI camera, and the element is scaled by
 * camera distance. It updates on enable and in Update, turning itself off after one Update during
 * play when IsUpdateOnce is set, and it hides itself with zero scale while there is no main
 * camera.
 */
using UnityEngine;

using LitJson;

[AddComponentMenu("Soltevo/UI/GUIWorldToScreen")]
[ExecuteInEditMode]
public class GUIWorldToScreen : MonoBehaviour 
{
	public Camera uiCamera;		// UI Camera
	public GameObject goTarget;
	public Transform tmLocal;
	public Vector2 ptLocalUI = Vector2.zero;
	public Vector3 vLocal = Vector3.zero;
	public float fScaleDistance;
	public float fMaxScale = 1.0f;
	public bool IsUpdateOnce = true;
	public bool IsUseStdCameraPos = false;
	
	Vector3 m_vTarget = Vector3.zero;
	static public Vector3 g_vStdCameraPos = Vector3.zero;
	Vector3 m_vInitScale = Vector3.one;
	
	void Start () 
	{
		transform.localScale = Vector3.zero;
	}
	
	void Update() 
	{
		_UpdatePos();
		if(Application.isPlaying && IsUpdateOnce)
		{
			this.enabled = false;		
		}
	}
	void OnEnable()
	{
		uiCamera = null;
		_UpdatePos();
	}
	void OnDisable()
	{
		uiCamera = null;
		goTarget = null;
	}
	void Awake()
	{
		m_vInitScale = transform.localScale;
	}
	void _UpdatePos()
	{
		if(null == Camera.main)
		{
			transform.localScale = Vector3.zero;
			return;
		}
		
		transform.localScale = m_vInitScale;
		if(null == uiCamera)
		{
			if(0 < UICamera.list.size)
			{
				uiCamera = UICamera.list[0].GetComponent<Camera>();
			}
			else 
			{
				uiCamera = UICamera.currentCamera;
			}
		}
		if(null != uiCamera && null != goTarget)
		{
			float fAddScale = null != tmLocal ? tmLocal.localScale.x : 1.0f;
			m_vTarget = goTarget.transform.position + vLocal + (null != tmLocal ? tmLocal.localPosition : Vector3.zero);
			Vector3 vScreenPos = Camera.main.WorldToScreenPoint(m_vTarget);
			Vector3 vPos = uiCamera.ScreenToWorldPoint(vScreenPos);
			transform.position = vPos;
			vPos = transform.localPosition;
			vPos.x += ptLocalUI.x;
			vPos.y += ptLocalUI.y;
			vPos.z = 0;
			transform.localPosition = vPos;
			
			float fScale = 1.0f;
			if(IsUseStdCameraPos)
			{
				// Uses squared lengths from the origin: a standard position at distance 10 and a
				// camera at 20 give 100/400 = 0.25.
				fScale = g_vStdCameraPos.sqrMagnitude / Camera.main.transform.position.sqrMagnitude;
			}
			else if(0.0f < fScaleDistance)
			{
				// Inverse distance with a floor against dividing by zero: fScaleDistance 5 at
				// distance 10 gives 0.5.
				float fDist = Mathf.Max(0.00001f, (Camera.main.transform.position - goTarget.transform.position).magnitude);
				fScale = fScaleDistance / fDist;
			}
			else
			{
				fScale = m_vInitScale.x;
			}
			
			// A non-positive fMaxScale means no cap.
			if(0.0f < fMaxScale)
			{
				fScale = Mathf.Min(fScale, fMaxScale);
			}
			
			transform.localScale = new Vector3(fAddScale*fScale, fAddScale*fScale, 1.0f);
		}
	}
}
