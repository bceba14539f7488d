using UnityEngine;
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// The player's data while the game runs. LJStorage copies every member below to and from
/// GCryptPlayerPrefs (and the cloud) by polling it every 0.1 s, so each string member gives the same
/// text on every read until the data behind it changes.
/// </summary>
public class LJUserManager : GSingletonMono<LJUserManager>
{
	//	User Info =====================================================================
	public class S_UserInfo
	{
		private GCryptValue<int>	cvGold			= new GCryptValue<int>(LJConfig.INIT_GOLD);
		private GCryptValue<int>	cvCash			= new GCryptValue<int>(LJConfig.INIT_CASH);
		private GCryptValue<int>	cvExp			= new GCryptValue<int>(0);
		private GCryptValue<int>	cvSelCharID		= new GCryptValue<int>(LJConfig.INIT_CHARID);
		private GCryptValue<int>	cvSelPetID		= new GCryptValue<int>(0);
		private GCryptValue<int>	cvSelRelayID	= new GCryptValue<int>(0);

		public int	nGold		{ get { return cvGold.value; }		set { cvGold.value = value; } }
		public int	nCash		{ get { return cvCash.value; }		set { cvCash.value = value; } }	// donut
		public int	nExp		{ get { return cvExp.value; }		set { cvExp.value = value; } }
		public int	nSelCharID	{ get { return cvSelCharID.value; }	set { cvSelCharID.value = value; } }
		public int	nSelPetID	{ get { return cvSelPetID.value; }	set { cvSelPetID.value = value; } }
		public int	nSelRelayID	{ get { return cvSelRelayID.value; }	set { cvSelRelayID.value = value; } }
	}

	//	Score =========================================================================
	public class S_Score
	{
		private GCryptValue<int>	cvFloor = new GCryptValue<int>(0);

		public int	nFloor	{ get { return cvFloor.value; } set { cvFloor.value = value; } }
	}

	//	Rank ==========================================================================
	public class S_Rank
	{
		/// Sorted by score, highest first. The player's own row has id "0".
		public List<GFaceBookManager.User>	listRank	= new List<GFaceBookManager.User>();
		public int							nRank;			// 1-based place of the player in listRank
		public int							nRivalRank;		// 1-based place of the rival (the row just above)
		public bool							isChange;
		public GFaceBookManager.User		sUserTarget;
	}

	//	Challenge (daily mission) =====================================================
	public class S_Challenge
	{
		public enum E_ChallengeState
		{
			material = 0,			// collecting the fruits
			gain_fortunecookie,		// every fruit collected, the fortune cookie is won
			complete,
		}

		public class S_Item
		{
			public int	nID;		// fruit item id (14..19)
			public bool	isGetItem;
		}

		public LJCSVDailyMission.S_Data	data				= new LJCSVDailyMission.S_Data();
		public int						nCurrentGetFruitIndex;
		public int						nMissionitemCount;
		public S_Item[]					listItem			= _NewItems();
		public E_ChallengeState			eChallengeState		= E_ChallengeState.material;

		static S_Item[] _NewItems()
		{
			S_Item[] items = new S_Item[LJConfig.MAX_CHALLENGE_ITEM_COUNT];
			for(int i = 0; i < items.Length; ++i) items[i] = new S_Item();
			return items;
		}

		/// <summary>
		/// Starts the mission row nID: its fruits are listed, none collected yet.
		/// </summary>
		public void	SetMission(int nID)
		{
			data				= GSingleton<LJCSVManager>.Inst.dailyMission.GetData(nID);
			nMissionitemCount	= Mathf.Clamp(data.nItemCount, 0, LJConfig.MAX_CHALLENGE_ITEM_COUNT);
			listItem			= _NewItems();
			for(int i = 0; i < nMissionitemCount; ++i)
			{
				listItem[i].nID			= data.GetItemID(i);
				listItem[i].isGetItem	= false;
			}
			nCurrentGetFruitIndex	= 0;
			eChallengeState			= E_ChallengeState.material;
		}

		/// nID|index|state|count|fruit:got,fruit:got...
		public string	GetObjToStr()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(data.nID).Append('|').Append(nCurrentGetFruitIndex).Append('|').Append((int)eChallengeState).Append('|').Append(nMissionitemCount).Append('|');
			for(int i = 0; i < nMissionitemCount; ++i)
			{
				if(i > 0) sb.Append(',');
				sb.Append(listItem[i].nID).Append(':').Append(listItem[i].isGetItem ? 1 : 0);
			}
			return sb.ToString();
		}

		/// An empty or unreadable text gives the empty challenge (no mission yet).
		public void	GetStrToObj(string strValue)
		{
			data					= new LJCSVDailyMission.S_Data();
			nCurrentGetFruitIndex	= 0;
			nMissionitemCount		= 0;
			listItem				= _NewItems();
			eChallengeState			= E_ChallengeState.material;

			if(string.IsNullOrEmpty(strValue)) return;

			string[] arr = strValue.Split('|');
			if(arr.Length < 5) return;

			int nID = _Int(arr[0]);
			if(0 != nID) data = GSingleton<LJCSVManager>.Inst.dailyMission.GetData(nID);
			nCurrentGetFruitIndex	= _Int(arr[1]);
			eChallengeState			= (E_ChallengeState)_Int(arr[2]);
			nMissionitemCount		= Mathf.Clamp(_Int(arr[3]), 0, LJConfig.MAX_CHALLENGE_ITEM_COUNT);

			string[] arrItem = arr[4].Split(',');
			for(int i = 0; i < nMissionitemCount && i < arrItem.Length; ++i)
			{
				string[] pair = arrItem[i].Split(':');
				listItem[i].nID			= _Int(pair[0]);
				listItem[i].isGetItem	= (pair.Length > 1 && _Int(pair[1]) != 0);
			}
		}
	}

	//	Fortune cookie (the challenge's chest) ========================================
	public class S_FortuneCookie
	{
		public LJCSVFortuneCookie.S_Data	FortuneCookie		= new LJCSVFortuneCookie.S_Data();
		public DateTime						dtEndTime			= DateTime.MinValue;	// the chest opens by itself at this time
		public string						strNotificationID	= string.Empty;

		/// Donuts asked to open the chest at once: whole hours left plus one.
		public int	nCompleteImmediateDonut
		{
			get { return (dtEndTime - DateTime.Now).Hours + 1; }
		}

		/// <summary>
		/// Gives a chest from the fortune-cookie table; its timer starts at once (Basic and Bronze
		/// 3 h, Silver 8 h, Gold 12 h).
		/// </summary>
		public void	SetFortuneCookie()
		{
			FortuneCookie	= GSingleton<LJCSVManager>.Inst.fortuneCookie.GetRandomData();
			dtEndTime		= _Second(DateTime.Now.AddMinutes(_GetMinutes(FortuneCookie.eType)));
		}

		/// Clears the chest once its reward is given.
		public void	Reset()
		{
			FortuneCookie		= new LJCSVFortuneCookie.S_Data();
			dtEndTime			= DateTime.MinValue;
			strNotificationID	= string.Empty;
		}

		static int	_GetMinutes(LJCSVFortuneCookie.E_TYPE eType)
		{
			switch(eType)
			{
			case LJCSVFortuneCookie.E_TYPE.Bronze:	return LJConfig.MAX_CHALLENGE_REMAININGTIME_BRONZE_MIN;
			case LJCSVFortuneCookie.E_TYPE.Silver:	return LJConfig.MAX_CHALLENGE_REMAININGTIME_SILVER_MIN;
			case LJCSVFortuneCookie.E_TYPE.Gold:	return LJConfig.MAX_CHALLENGE_REMAININGTIME_GOLD_MIN;
			}
			return LJConfig.MAX_CHALLENGE_REMAININGTIME_BASIC_MIN;
		}

		/// nID|endTicks|notificationID
		public string	GetObjToStr()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", FortuneCookie.nID, dtEndTime.Ticks, strNotificationID);
		}

		public void	GetStrToObj(string strValue)
		{
			Reset();

			if(string.IsNullOrEmpty(strValue)) return;

			string[] arr = strValue.Split(new char[]{'|'}, 3);
			if(arr.Length < 3) return;

			int nID = _Int(arr[0]);
			if(0 != nID) FortuneCookie = GSingleton<LJCSVManager>.Inst.fortuneCookie.GetData(nID);
			dtEndTime			= _Ticks(arr[1]);
			strNotificationID	= arr[2];
		}
	}

	//	Time reward ===================================================================
	public class S_TimeReward
	{
		public DateTime	dtOpenTime			= DateTime.MinValue;	// the next free reward is ready at this time
		public string	strNotificationID	= string.Empty;

		/// Stamps the next open time, MAX_TIMEREWARD_TIME_MIN from now.
		public void	SetTimeReward()
		{
			dtOpenTime = _Second(DateTime.Now.AddMinutes(LJConfig.MAX_TIMEREWARD_TIME_MIN));
		}

		public void	Reset()
		{
			dtOpenTime			= DateTime.MinValue;
			strNotificationID	= string.Empty;
		}

		/// openTicks|notificationID
		public string	GetObjToStr()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}|{1}", dtOpenTime.Ticks, strNotificationID);
		}

		public void	GetStrToObj(string strValue)
		{
			Reset();

			if(string.IsNullOrEmpty(strValue)) return;

			string[] arr = strValue.Split(new char[]{'|'}, 2);
			if(arr.Length < 2) return;

			dtOpenTime			= _Ticks(arr[0]);
			strNotificationID	= arr[1];
		}
	}

	//	Members =======================================================================
	public	S_UserInfo		userInfo		= new S_UserInfo();
	public	S_Score			highScore		= new S_Score();
	public	S_Score			totalScore		= new S_Score();
	public	S_Rank			rank			= new S_Rank();
	public	S_Challenge		challenge		= new S_Challenge();
	public	S_FortuneCookie	fortuneCookie	= new S_FortuneCookie();
	public	S_TimeReward	timeReward		= new S_TimeReward();

	public	int				buyCount;

	public	float			soundVolume			= 1.0f;
	public	bool			todayADFirstShow;

	public	bool			bFirstTimeLogin;
	public	bool			bFirstTimeGameServiceLogin;
	public	bool			bFirstTimeLobby;
	public	bool			bFirstTimePlay;

	/// Time of the first login of the day, to whole seconds.
	public	DateTime		todayFirstLoginTime	= DateTime.MinValue;

	// id -> value lists, kept as text for LJStorage (the same pattern as LJAchievementsManager)
	Dictionary<int, GCryptValue<int>>	m_hashChar		= new Dictionary<int, GCryptValue<int>>();	// character id -> 1 when owned
	Dictionary<int, GCryptValue<int>>	m_hashItem		= new Dictionary<int, GCryptValue<int>>();	// item id -> amount
	Dictionary<int, GCryptValue<int>>	m_hashUpgrade	= new Dictionary<int, GCryptValue<int>>();	// upgrade type -> level
	Dictionary<int, GCryptValue<int>>	m_hashURLView	= new Dictionary<int, GCryptValue<int>>();	// free shop row id -> 1 when visited

	string	m_strCharList		= string.Empty;
	string	m_strPetList		= string.Empty;
	string	m_strItemList		= string.Empty;
	string	m_strUpgradeList	= string.Empty;
	string	m_strURLView		= string.Empty;

	//	Lists as text ==================================================================
	public	string	charList
	{
		get { return _GetStr(m_hashChar, ref m_strCharList); }
		set { _SetStr(m_hashChar, ref m_strCharList, value); }
	}

	public	string	petList
	{
		get { return m_strPetList; }
		set { m_strPetList = (null == value) ? string.Empty : value; }
	}

	public	string	itemList
	{
		get { return _GetStr(m_hashItem, ref m_strItemList); }
		set { _SetStr(m_hashItem, ref m_strItemList, value); }
	}

	public	string	upgradeList
	{
		get { return _GetStr(m_hashUpgrade, ref m_strUpgradeList); }
		set { _SetStr(m_hashUpgrade, ref m_strUpgradeList, value); }
	}

	public	string	freeItemURLView
	{
		get { return _GetStr(m_hashURLView, ref m_strURLView); }
		set { _SetStr(m_hashURLView, ref m_strURLView, value); }
	}

	/// The text LJStorage saves; always todayFirstLoginTime.ToString(). Unreadable text gives DateTime.MinValue.
	public	string	strTodayFirstLoginTime
	{
		get { return todayFirstLoginTime.ToString(); }
		set
		{
			DateTime dt;
			todayFirstLoginTime = (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
		}
	}

	/// <summary>
	/// True on the first read of a new day: the day's first login time is stamped then.
	/// </summary>
	public	bool	isFirstLoginToday
	{
		get
		{
			DateTime now = DateTime.Now;
			if(todayFirstLoginTime.Date == now.Date) return false;

			todayFirstLoginTime = _Second(now);
			return true;
		}
	}

	//	Game Method ===================================================================
	/// <summary>
	/// Back to a new player's data: 1000 gold, 5 donuts, character 2 owned and selected.
	/// </summary>
	public	void	Release()
	{
		userInfo		= new S_UserInfo();
		highScore		= new S_Score();
		totalScore		= new S_Score();
		rank			= new S_Rank();
		challenge		= new S_Challenge();
		fortuneCookie	= new S_FortuneCookie();
		timeReward		= new S_TimeReward();

		buyCount		= 0;

		charList		= string.Empty;
		petList			= string.Empty;
		itemList		= string.Empty;
		upgradeList		= string.Empty;
		freeItemURLView	= string.Empty;

		todayFirstLoginTime	= DateTime.MinValue;
		soundVolume			= 1.0f;
		todayADFirstShow	= false;

		bFirstTimeLogin				= false;
		bFirstTimeGameServiceLogin	= false;
		bFirstTimeLobby				= false;
		bFirstTimePlay				= false;

		SetCharacter(LJConfig.INIT_CHARID);
	}

	//	Character
	/// Marks a character as owned (does not select it).
	public	void	SetCharacter(int nID)
	{
		_SetValue(m_hashChar, ref m_strCharList, nID, 1);
	}

	public	bool	HasCharacter(int nID)
	{
		return 0 != _GetValue(m_hashChar, nID);
	}

	//	Item (boosters)
	public	int		GetItemAmount(int nItemID)
	{
		return _GetValue(m_hashItem, nItemID);
	}

	public	void	SetItemAmount(int nItemID, int nValue)
	{
		_SetValue(m_hashItem, ref m_strItemList, nItemID, nValue);
	}

	public	void	UpdateItemAmount(int nItemID, int nAmount)
	{
		SetItemAmount(nItemID, GetItemAmount(nItemID) + nAmount);
	}

	//	Upgrade
	public	int		GetUpgradeLevel(LJCSVUpgrade.E_TYPE eType)
	{
		return _GetValue(m_hashUpgrade, (int)eType);
	}

	public	void	UpgradeLevel(LJCSVUpgrade.E_TYPE eType)
	{
		_SetValue(m_hashUpgrade, ref m_strUpgradeList, (int)eType, GetUpgradeLevel(eType) + 1);
	}

	/// <summary>
	/// The sum of every upgrade row at the player's current level.
	/// </summary>
	public	LJStatus	GetUpgradeStatus()
	{
		LJStatus status = LJStatus.zero;
		for(int i = 0; i < (int)LJCSVUpgrade.E_TYPE.Total; ++i)
		{
			LJCSVUpgrade.E_TYPE eType = (LJCSVUpgrade.E_TYPE)i;
			LJCSVUpgrade.S_Data data = GSingleton<LJCSVManager>.Inst.upgrade.GetData(eType, GetUpgradeLevel(eType));
			status = status + data.status;
		}
		return status;
	}

	//	Free shop links
	/// Every link row of the free shop starts as not visited.
	public	void	InitURLView()
	{
		m_hashURLView.Clear();
		foreach(KeyValuePair<int, LJCSVFreeItemShop.S_Data> param in GSingleton<LJCSVManager>.Inst.freeItemShop.hashData)
		{
			if(LJCSVFreeItemShop.E_ACTIONTYPE.URLView == param.Value.eActionType)
			{
				m_hashURLView[param.Key] = new GCryptValue<int>(0);
			}
		}
		m_strURLView = string.Empty;
	}

	public	bool	IsURLView(int nID)
	{
		return 0 != _GetValue(m_hashURLView, nID);
	}

	public	void	SetURLView(int nID, bool IsView)
	{
		_SetValue(m_hashURLView, ref m_strURLView, nID, IsView ? 1 : 0);
	}

	//	Rank
	/// <summary>
	/// Rebuilds the ranking: the player (id "0", score = best floor), the Facebook friends when
	/// connected, and the built-in friends of the friends table, highest score first. The rival is
	/// the row just above the player.
	/// </summary>
	public	void	SetRank()
	{
		List<GFaceBookManager.User> list = new List<GFaceBookManager.User>();

		GFaceBookManager.User me = new GFaceBookManager.User();
		me.id		= "0";
		me.name		= GSingleton<LJCSVManager>.Inst.friends.GetData(0).strName;
		me.url		= string.Empty;
		me.score	= highScore.nFloor;
		list.Add(me);

		if(GSingletonMono<GFaceBookManager>.Inst.connected)
		{
			list.AddRange(GSingletonMono<GFaceBookManager>.Inst.listFriend);
		}

		foreach(KeyValuePair<int, LJCSVFriends.S_Data> param in GSingleton<LJCSVManager>.Inst.friends.hashData)
		{
			if(0 == param.Key) continue;

			GFaceBookManager.User user = new GFaceBookManager.User();
			user.id		= param.Key.ToString();
			user.name	= param.Value.strName;
			user.url	= string.Empty;
			user.score	= param.Value.nScore;
			list.Add(user);
		}

		// Stable sort, highest first; on a tie the player stays above.
		List<GFaceBookManager.User> sorted = new List<GFaceBookManager.User>(list.Count);
		for(int i = 0; i < list.Count; ++i)
		{
			int k = sorted.Count;
			while(k > 0 && sorted[k-1].score < list[i].score) --k;
			sorted.Insert(k, list[i]);
		}

		rank.listRank = sorted;
		rank.nRank = 1;
		for(int i = 0; i < sorted.Count; ++i)
		{
			if("0" == sorted[i].id) { rank.nRank = i + 1; break; }
		}
		rank.nRivalRank = (rank.nRank > 1) ? rank.nRank - 1 : rank.nRank;
	}

	//	Helpers =======================================================================
	static string	_GetStr(Dictionary<int, GCryptValue<int>> hash, ref string strCache)
	{
		if(string.IsNullOrEmpty(strCache))
		{
			strCache = GCryptPlayerPrefs.ConvertObj2Str<GCryptValue<int>>(hash);
		}
		return strCache;
	}

	static void		_SetStr(Dictionary<int, GCryptValue<int>> hash, ref string strCache, string value)
	{
		hash.Clear();
		if(!string.IsNullOrEmpty(value))
		{
			GCryptPlayerPrefs.ConvertStr2Obj<GCryptValue<int>>(hash, value);
		}
		strCache = (null == value) ? string.Empty : value;
	}

	static int		_GetValue(Dictionary<int, GCryptValue<int>> hash, int nKey)
	{
		GCryptValue<int> cv;
		return hash.TryGetValue(nKey, out cv) ? cv.value : 0;
	}

	static void		_SetValue(Dictionary<int, GCryptValue<int>> hash, ref string strCache, int nKey, int nValue)
	{
		GCryptValue<int> cv;
		if(hash.TryGetValue(nKey, out cv))	cv.value = nValue;
		else								hash[nKey] = new GCryptValue<int>(nValue);
		strCache = string.Empty;
	}

	static int		_Int(string str)
	{
		int n;
		return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
	}

	static DateTime	_Ticks(string str)
	{
		long n;
		if(!long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return DateTime.MinValue;
		return new DateTime(n);
	}

	/// Drops the part below a second, so a time reads back the same from its text.
	static DateTime	_Second(DateTime dt)
	{
		return new DateTime(dt.Ticks - (dt.Ticks % TimeSpan.TicksPerSecond), dt.Kind);
	}
}
