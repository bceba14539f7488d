/*
 * Tracks one integer progress value per achievement type in GCryptValue wrappers, and converts the
 * whole table to and from a string through the list property using GCryptPlayerPrefs.
 * UpdateProgress changes a value only for types that have achievement rows, then, while game
 * services are authenticated, reports each row whose threshold the value has reached unless that
 * achievement is found already complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJAchievementsManager : GSingletonMono<LJAchievementsManager> 
{
	Dictionary<int, GCryptValue<int>> m_hashList = new Dictionary<int, GCryptValue<int>>();
	string m_strList = string.Empty;

	public string list
	{
		get
		{
			// The string is rebuilt lazily; UpdateProgress clears it so the next read includes new
			// values.
			if(string.IsNullOrEmpty(m_strList))
			{
				m_strList = GCryptPlayerPrefs.ConvertObj2Str<GCryptValue<int>>(m_hashList);
			}
			return m_strList;
		}
		set
		{
			if(!string.IsNullOrEmpty(value)) 
			{
				GCryptPlayerPrefs.ConvertStr2Obj<GCryptValue<int>>(m_hashList, value);
			}
			m_strList = value;
		}
	}
		
	public int GetProgress(LJCSVAchievements.E_TYPE eType)
	{
		int nType = (int)eType;
		if(!m_hashList.ContainsKey(nType))
		{
			m_hashList[nType] = new GCryptValue<int>(0);
		}
		return m_hashList[nType].value;
	}
	public void UpdateProgress(LJCSVAchievements.E_TYPE eType, int nValue)
	{
		List<LJCSVAchievements.S_Data> listData = null;
		if(GSingleton<LJCSVManager>.Inst.achievements.hashData.TryGetValue(eType, out listData))
		{
			int nType = (int)eType;
			if(!m_hashList.ContainsKey(nType))
			{
				m_hashList[nType] = new GCryptValue<int>(0);
			}
			
			switch(eType)
			{
			// MaxFloor stores the latest value, while coin and play types accumulate: two Play
			// updates of 1 give 2.
			case LJCSVAchievements.E_TYPE.MaxFloor:
				m_hashList[nType].value = nValue;
				break;
			case LJCSVAchievements.E_TYPE.Coin_InGame:
				m_hashList[nType].value += nValue;
				break;
			case LJCSVAchievements.E_TYPE.Play:
				m_hashList[nType].value += nValue;
				break;
			}
			
			m_strList = string.Empty;
			// ios game center or android google play
			if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
			{
				for(int i=0, nMax=listData.Count; i<nMax; ++i)
				{
					VoxelBusters.NativePlugins.Achievement achievement = GSingletonMono<VELROBEXGameServicesManager>.Inst.FindAchievement(listData[i].strGlobalID);
					if(null != achievement && Mathf.Approximately((float)achievement.PercentageCompleted, 100))
					{
						// already achievement to earned
						continue;
					}
				
					if(listData[i].nValue <= m_hashList[nType].value)
					{
						GSingletonMono<VELROBEXGameServicesManager>.Inst.ReportProgressWithGlobalID(listData[i].strGlobalID, 1, null);
					}
				}
			}
		}	
	}
}
