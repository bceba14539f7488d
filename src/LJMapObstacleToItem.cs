/*
 * While enabled, turns each obstacle that has an item-change ID into the items that the spawn
 * table lists for that ID. Obstacles are marked changed and kept in m_listObstacle, while the
 * items link back through objObstacle and are kept in m_listItem. The ChangeItem buff's remaining
 * time drives unbeatable with the same last-second rule used for Giant. Disabling destroys the
 * items and unmarks the obstacles.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJMapObstacleToItem: MonoBehaviour
{
	private LJBuff						m_buff;
	private bool						m_IsUnbeatable;
	private List<LJObjObstacle>			m_listObstacle	= new List< LJObjObstacle >();
	private List<LJObjItem>	m_listItem		= new List< LJObjItem >();

	/// <summary>
	/// Walks backwards so that removing an item whose objObstacle link is null does not skip
	/// entries. Live items get leftTime on true and 0 on false.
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
					for( int n = m_listItem.Count; 0 < n; )
					{
						LJObjItem	objItem	= m_listItem[--n];
						
						if( null == objItem.objObstacle )
						{
							m_listItem.RemoveAt( n );
							continue;
						}
						
						objItem.unbeatableTime = m_buff.leftTime;
					}
				}
				else
				{
					for( int n = m_listItem.Count; 0 < n; )
					{
						LJObjItem	objItem	= m_listItem[--n];
						
						if( null == objItem.objObstacle )
						{
							m_listItem.RemoveAt( n );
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

		// For example, a leftTime of 0.5 sets true and 3 sets false.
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
		m_buff = GSingletonMono< LJBuffManager >.Inst.GetBuff( LJCSVUpgrade.E_TYPE.ChangeItem );
		
		foreach( KeyValuePair< int, LJMap.S_Floor > kvp in GSingletonMono< LJMap >.Inst.hashFloor )
		{
			LJCSVMapStage.S_Data dataStage	= GSingleton< LJCSVManager >.Inst.mapStage.GetData( kvp.Key );
			
			for( int i = 0, iCount = kvp.Value.listObstacle.Count; i < iCount; ++i )
			{
				// The destruction effect plays only for obstacles that AddObstacle turns into
				// items, those with an item-change ID.
				if( 0 != kvp.Value.listObstacle[i].data.nItemChangeID )
				{
					kvp.Value.listObstacle[i].DestructionFX();
				}
				
				AddObstacle( kvp.Value.listObstacle[i] );
			}
		}
	}

	void OnDisable()
	{
		// Obstacles are only unmarked, not destroyed, while the spawned items are destroyed.
		if( 0 < m_listObstacle.Count )
		{
			for( int i = 0, iCount = m_listObstacle.Count; i < iCount; ++i )
			{
				m_listObstacle[i].changed = false;
			}
				
			m_listObstacle.Clear();
		}
				
		if( 0 < m_listItem.Count )
		{
			for( int i = 0, iCount = m_listItem.Count; i < iCount; ++i )
			{
				m_listItem[i].Destroy();
			}
				
			m_listItem.Clear();
		}
		
		unbeatable = false;
		
		m_buff = null;
	}
	
	public void AddObstacle( LJObjObstacle obstacle )
	{
		if( null == obstacle || 0 == obstacle.data.nItemChangeID )
		{
			return;
		}
		
		LJCSVSpawnItemObject.S_Data dataItemChange = GSingleton< LJCSVManager >.Inst.spawnItemObject.GetData( obstacle.data.nItemChangeID );
		
		// Makes one item per entry up to nItemCount, with zero rotation. An obstacle at (2,0,10)
		// with an entry offset of (0,1,0) spawns at (2,1,10).
		for( int i = 0; i < dataItemChange.nItemCount; ++i )
		{	
			LJObjItem objItem = GSingletonMono< LJMap >.Inst.CreateItem( dataItemChange.itemList[i].nID, obstacle.floorID, obstacle.tmCache.localPosition + dataItemChange.itemList[i].vPos, Vector3.zero, true );
			
			if( null != objItem)
			{	
				objItem.objObstacle	= obstacle;
				
				if( m_IsUnbeatable )
				{
					objItem.unbeatableTime = m_buff.leftTime;
				}

				m_listItem.Add( objItem );
			}
		}
		
		// The obstacle is marked and listed even if every item creation returned null.
		obstacle.changed = true;
			
		m_listObstacle.Add( obstacle );
	}
}
