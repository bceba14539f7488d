/*
 * While enabled, puts a fever copy over each ground tile and wall on the map's floors, and over
 * eligible items. The map creates each copy, which links back to its source through objGround,
 * objWall or objItem. Sources are marked changed and kept in m_listGround, m_listWall and
 * m_listItem, and the copies go in the matching Fever lists. Each frame the Giant buff's remaining
 * time decides whether the copies are unbeatable. Disabling destroys the copies, unmarks the
 * sources and hands the character's current ground back to its source tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJMapChangeItem : MonoBehaviour
{
	/// <summary>
	/// Giant buff fetched in OnEnable and cleared in OnDisable; while it is null, Update does
	/// nothing.
	/// </summary>
	private LJBuff				m_buff;
	private bool				m_IsUnbeatable;
	/// <summary>
	/// Sources that received a copy, while the Fever lists hold the copies; the setter below prunes
	/// copies whose source link is gone, so a source list and its Fever list need not stay
	/// index-aligned.
	/// </summary>
	private List<LJObjMapGround>	m_listGround		= new List< LJObjMapGround >();
	private List<LJObjMapGround>	m_listGroundFever	= new List< LJObjMapGround >();
	
	private List<LJObjMapWall>		m_listWall			= new List< LJObjMapWall >();
	private List<LJObjMapWall>		m_listWallFever		= new List< LJObjMapWall >();
	
	private List<LJObjItem>			m_listItem			= new List< LJObjItem >();
	private List<LJObjItem>			m_listItemFever		= new List< LJObjItem >();
	
	/// <summary>
	/// Acts only when the value changes. On true, each live copy gets the buff's remaining time as
	/// unbeatableTime, and on false it gets 0. Each list is walked backwards so that RemoveAt on a
	/// copy with a null source link does not shift entries still to be visited.
	/// </summary>
	public bool unbeatable
	{
		set
		{
			if( m_IsUnbeatable != value )
			{
				m_IsUnbeatable = value;
				
				if( value )
				{
					for( int n = m_listGroundFever.Count; 0 < n; )
					{
						LJObjMapGround	objGround	= m_listGroundFever[--n];
						
						if( null == objGround.objGround )
						{
							m_listGroundFever.RemoveAt( n );
							continue;
						}
						
						objGround.unbeatableTime = m_buff.leftTime;
					}
					
					for( int n = m_listWallFever.Count; 0 < n; )
					{
						LJObjMapWall	objWall	= m_listWallFever[--n];
						
						if( null == objWall.objWall )
						{
							m_listWallFever.RemoveAt( n );
							continue;
						}
						
						objWall.unbeatableTime = m_buff.leftTime;
					}						
					
					for( int n = m_listItemFever.Count; 0 < n; )
					{
						LJObjItem	objItem	= m_listItemFever[--n];
						
						if( null == objItem.objItem )
						{
							m_listItemFever.RemoveAt( n );
							continue;
						}
						
						objItem.unbeatableTime = m_buff.leftTime;
					}
				}
				else
				{
					for( int n = m_listGroundFever.Count; 0 < n; )
					{
						LJObjMapGround	objGround	= m_listGroundFever[--n];
						
						if( null == objGround.objGround )
						{
							m_listGroundFever.RemoveAt( n );
							continue;
						}
						
						objGround.unbeatableTime = 0;
					}
					for( int n = m_listWallFever.Count; 0 < n; )
					{
						LJObjMapWall	objWall	= m_listWallFever[--n];
						
						if( null == objWall.objWall )
						{
							m_listWallFever.RemoveAt( n );
							continue;
						}
						
						objWall.unbeatableTime = 0;
					}						
					
					for( int n = m_listItemFever.Count; 0 < n; )
					{
						LJObjItem	objItem	= m_listItemFever[--n];
						
						if( null == objItem.objItem )
						{
							m_listItemFever.RemoveAt( n );
							continue;
						}
						
						objItem.unbeatableTime = 0;
					}
				}
			}
		}
	}

	void Update()
	{
		if( null == m_buff )
		{
			return;
		}

		// Unbeatable only in the buff's last second or less: leftTime 0.8 sets true and 2.5 sets
		// false. Since the setter ignores repeats, the lists are walked only on a switch.
		if( 1 >= m_buff.leftTime )
		{
			unbeatable = true;
		}
		else
		{
			unbeatable = false;
		}		
	}
	
	void OnEnable()
	{
		m_buff = GSingletonMono< LJBuffManager >.Inst.GetBuff( LJCSVUpgrade.E_TYPE.Giant );
			
		foreach( KeyValuePair< int, LJMap.S_Floor > kvp in GSingletonMono< LJMap >.Inst.hashFloor )
		{
			for( int i = 0, iCount = kvp.Value.listGround.Count; i < iCount; ++i )
			{
				AddGround( kvp.Value.listGround[i] );
				
				// If the character stands on this tile, point the map at the copy just added; this
				// needs AddGround to have appended it, and skips that if the copy was not created
				// (the tile is then not marked changed).
				if( GSingletonMono< LJMap >.Inst.objGroundNow == kvp.Value.listGround[i] && kvp.Value.listGround[i].changed )
				{
					GSingletonMono< LJMap >.Inst.objGroundNow = m_listGroundFever[ m_listGroundFever.Count - 1];
				}
			}
			
			for( int i = 0, iCount = kvp.Value.listWall.Count; i < iCount; ++i )
			{
				AddWall( kvp.Value.listWall[i] );
			}
			
			for( int i = 0, iCount = kvp.Value.listItem.Count; i < iCount; ++i )
			{
				AddItem( kvp.Value.listItem[i] );
			}
		}
	}
	/// <summary>
	/// For the ground, objGroundNow is pointed back at the source tile before its copy is
	/// destroyed. Every list is cleared so that a later OnEnable starts empty.
	/// </summary>
	void OnDisable()
	{
		if( 0 < m_listGroundFever.Count )
		{
			for( int i = 0, iCount = m_listGroundFever.Count; i < iCount; ++i )
			{
				if( GSingletonMono< LJMap >.Inst.objGroundNow == m_listGroundFever[i] )
				{
					GSingletonMono< LJMap >.Inst.objGroundNow = m_listGroundFever[i].objGround;
				}
				
				m_listGroundFever[i].Destroy();
			}
			
			m_listGroundFever.Clear();
		}
		
		if( 0 < m_listGround.Count )
		{
			for( int i = 0, iCount = m_listGround.Count; i < iCount; ++i )
			{
				m_listGround[i].changed = false;
			}
				
			m_listGround.Clear();
		}
		
		if( 0 < m_listWallFever.Count )
		{
			for( int i = 0, iCount = m_listWallFever.Count; i < iCount; ++i )
			{
				m_listWallFever[i].Destroy();
			}
			
			m_listWallFever.Clear();
		}
		
		if( 0 < m_listWall.Count )
		{
			for( int i = 0, iCount = m_listWall.Count; i < iCount; ++i )
			{
				m_listWall[i].changed = false;
			}
				
			m_listWall.Clear();
		}
		
		if( 0 < m_listItem.Count )
		{
			for( int i = 0, iCount = m_listItem.Count; i < iCount; ++i )
			{
				if( m_listItem[i].changed )
				{					
					m_listItem[i].changed = false;
				}
			}
				
			m_listItem.Clear();
		}		
		
		if( 0 < m_listItemFever.Count )
		{
			for( int i = 0, iCount = m_listItemFever.Count; i < iCount; ++i )
			{
				m_listItemFever[i].objItem = null;
				
				m_listItemFever[i].Destroy();
			}
			
			m_listItemFever.Clear();
		}
		
		// The Fever lists are already empty here, so this only resets m_IsUnbeatable and the next
		// enable starts from false.
		unbeatable = false;
		
		m_buff = null;
	}
	
	public void AddItem( LJObjItem item )
	{
		// Skips items that came from an obstacle, items that are themselves fever copies (their
		// objItem is set) and items with no fever ID. A copy made during the buff's last second
		// gets leftTime at once, because the setter only updates on a change.
		if( null == item || null != item.objObstacle || null != item.objItem || 0 == item.data.nFeverItemID )
		{
			return;
		}
		
		LJObjItem objItem = GSingletonMono< LJMap >.Inst.CreateItem( item.data.nFeverItemID, item.floorID, item.tmCache.localPosition, item.tmCache.localRotation.eulerAngles, true );
		
		if( null != objItem)
		{	
			objItem.objItem		= item;
			
			m_listItemFever.Add( objItem );
			
			item.changed = true;
			
			if( m_IsUnbeatable )
			{
				objItem.unbeatableTime = m_buff.leftTime;
			}
			
			m_listItem.Add( item );
		}
	}
	
	public void AddGround( LJObjMapGround ground )
	{
		if( null == ground )
		{
			return;
		}
		
		// Every tile uses the single fever ground ID from the CSV and keeps the source's floor,
		// local position, rotation and theme. If creation returns null, the source is neither
		// marked nor listed.
		LJObjMapGround objGround = GSingletonMono< LJMap >.Inst.CreateGround( GSingleton< LJCSVManager >.Inst.ground.feverID, ground.floorID, ground.tmCache.localPosition, ground.tmCache.localRotation.eulerAngles, ground.selTheme );
		
		if( null != objGround)
		{
			objGround.objGround = ground;
			
			m_listGroundFever.Add( objGround );
			
			ground.changed = true;

			if( m_IsUnbeatable )
			{
				objGround.unbeatableTime = m_buff.leftTime;
			}
			
			m_listGround.Add( ground );
		}
	}
	
	public void AddWall( LJObjMapWall wall )
	{
		if( null == wall )
		{
			return;
		}
		
		// Same pattern as AddGround, using the CSV's fever wall ID.
		LJObjMapWall objWall = GSingletonMono< LJMap >.Inst.CreateWall( GSingleton< LJCSVManager >.Inst.wall.feverID, wall.floorID, wall.tmCache.localPosition, wall.tmCache.localRotation.eulerAngles, wall.selTheme );
		
		if( null != objWall)
		{	
			objWall.objWall = wall;
			
			m_listWallFever.Add( objWall );
			
			wall.changed = true;
			
			if( m_IsUnbeatable )
			{
				objWall.unbeatableTime = m_buff.leftTime;
			}
			
			m_listWall.Add( wall );
		}
	}	
}
