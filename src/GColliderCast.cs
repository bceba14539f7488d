using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sweeps this object's collider along a direction. The sweep is made of rays from a 3x3 grid on
/// the box face that leads in that direction, so a distance is measured from that face.
/// </summary>
public class GColliderCast : MonoBehaviour
{
	Collider m_collider = null;

	public Collider collider
	{
		get
		{
			if(null == m_collider)
			{
				m_collider = GetComponent<Collider>();
			}
			return m_collider;
		}
	}

	/// <summary>
	/// The caster itself; callers write colliderCast.colliderCast.Cast(...).
	/// </summary>
	public GColliderCast colliderCast { get { return this; } }

	/// <summary>
	/// Nearest hit of the sweep. On a miss, hit is left default (distance 0).
	/// </summary>
	public bool Cast(Vector3 vDir, out RaycastHit hit, float fMaxDistance, int nLayerMask)
	{
		hit = new RaycastHit();
		bool IsHit = false;

		Vector3 vDirN = vDir.normalized;
		List<Vector3> listOrigin = _GetOrigins(vDirN);
		for(int i = 0; i < listOrigin.Count; ++i)
		{
			RaycastHit stHit;
			if(Physics.Raycast(listOrigin[i], vDirN, out stHit, fMaxDistance, nLayerMask))
			{
				if(false == IsHit || stHit.distance < hit.distance)
				{
					hit = stHit;
					IsHit = true;
				}
			}
		}
		return IsHit;
	}

	/// <summary>
	/// Every collider the sweep meets, once each, nearest first.
	/// </summary>
	public RaycastHit[] CastAll(Vector3 vDir, float fMaxDistance, int nLayerMask)
	{
		Vector3 vDirN = vDir.normalized;
		List<Vector3> listOrigin = _GetOrigins(vDirN);
		List<RaycastHit> listHit = new List<RaycastHit>();
		List<Collider> listDisabled = new List<Collider>();

		for(int i = 0; i < listOrigin.Count; ++i)
		{
			// Colliders already met are switched off for a moment, so the next ray along the same
			// line finds the one behind them.
			RaycastHit stHit;
			while(Physics.Raycast(listOrigin[i], vDirN, out stHit, fMaxDistance, nLayerMask))
			{
				listHit.Add(stHit);
				stHit.collider.enabled = false;
				listDisabled.Add(stHit.collider);
			}
			for(int j = 0; j < listDisabled.Count; ++j)
			{
				listDisabled[j].enabled = true;
			}
			listDisabled.Clear();
		}

		// One hit per collider, the nearest.
		listHit.Sort((a, b) => a.distance.CompareTo(b.distance));
		List<RaycastHit> listResult = new List<RaycastHit>();
		for(int i = 0; i < listHit.Count; ++i)
		{
			bool IsFound = false;
			for(int j = 0; j < listResult.Count; ++j)
			{
				if(listResult[j].collider == listHit[i].collider)
				{
					IsFound = true;
					break;
				}
			}
			if(false == IsFound)
			{
				listResult.Add(listHit[i]);
			}
		}
		return listResult.ToArray();
	}

	/// <summary>
	/// Points of a 3x3 grid on the leading face of the collider's box (the face whose axis is
	/// largest in vDir). With no collider, the object's position alone.
	/// </summary>
	List<Vector3> _GetOrigins(Vector3 vDir)
	{
		List<Vector3> listOrigin = new List<Vector3>();
		if(null == collider)
		{
			listOrigin.Add(transform.position);
			return listOrigin;
		}

		Bounds bounds = collider.bounds;
		Vector3 vCenter = bounds.center;
		Vector3 vExtents = bounds.extents;

		float[] arDir = { vDir.x, vDir.y, vDir.z };
		float[] arExt = { vExtents.x, vExtents.y, vExtents.z };
		int nAxis = 0;
		for(int a = 1; a < 3; ++a)
		{
			if(Mathf.Abs(arDir[a]) > Mathf.Abs(arDir[nAxis]))
			{
				nAxis = a;
			}
		}
		int nAxis1 = (nAxis + 1) % 3;
		int nAxis2 = (nAxis + 2) % 3;

		for(int u = -1; u <= 1; ++u)
		{
			for(int v = -1; v <= 1; ++v)
			{
				float[] arOffset = new float[3];
				arOffset[nAxis] = (0f > arDir[nAxis] ? -1f : 1f) * arExt[nAxis];
				arOffset[nAxis1] = u * arExt[nAxis1];
				arOffset[nAxis2] = v * arExt[nAxis2];
				listOrigin.Add(vCenter + new Vector3(arOffset[0], arOffset[1], arOffset[2]));
			}
		}
		return listOrigin;
	}
}
