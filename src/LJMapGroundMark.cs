/*
 * A floor-number marker taken from the map's pool under a given parent. Create adds this component
 * when the pooled object lacks it and then activates the object. Setting floor writes the number
 * into the first UILabel found on the object or its children, which is cached once found.
 */
using UnityEngine;

public class LJMapGroundMark : MonoBehaviour
{
	private Transform	m_tmCache;
	private UILabel		m_uiLabelFloor;
	
	
	public Transform tmCache
	{
		get
		{
			if( null == m_tmCache )
			{
				m_tmCache = transform;
			}
			
			return m_tmCache;
		}
	}
	
	UILabel uiLabelFloor
	{
		get
		{
			if( null == m_uiLabelFloor )
			{
				m_uiLabelFloor = GetComponentInChildren<UILabel>();
			}
			
			return m_uiLabelFloor;
		}
	}
	
	public int floor
	{
		set
		{
			uiLabelFloor.text = value.ToString();
		}
	}

	public static LJMapGroundMark	Create( Transform tmParent )
	{
		GameObject objMark	= GSingletonMono< LJMap >.Inst.pool.Add( "Prefabs/Ground/Ground_Mark", false, tmParent );
		
		LJMapGroundMark	cs	= objMark.GetComponent< LJMapGroundMark >();
		
		if( null == cs )
		{
			cs	= objMark.AddComponent<LJMapGroundMark>();
		}
		
		objMark.SetActive( true );
		
		return cs;
	}
}
