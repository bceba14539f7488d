/*
 * Keeps the player's progress in sync with encrypted local preferences and, when game services are
 * signed in, with a cloud key-value store. While enabled, a timer polls the user, achievement and
 * tutorial managers every 0.1 s and compares each value against a private cached copy. Each
 * changed value is written under a fixed key to both stores, and the tick ends with one save and
 * sync. Load and the cloud reload copy stored values into the managers and the cache together.
 * Reset clears both stores, and the synchronise callback from the cloud manager finishes reloads
 * and pending reset callbacks.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class LJStorage : GSingletonMono<LJStorage>
{
	/// <summary>
	/// Parameterless callback type, used only for the completion notice passed to Reset.
	/// </summary>
	public	delegate	void	func();

	/// <summary>
	/// Cached copies of the last value written or loaded for each key. OnCheckChangedData compares
	/// live manager values against them, so a value equal to its cache is never rewritten.
	/// </summary>
	private	int		m_nGold;
	private	int		m_nExp;
	private	int		m_nCash;
	private	int		m_nSelCharID;
	private	int		m_nSelPetID;
	private	int		m_nSelRelayID;
	private	int		m_nHighScore;
	private int		m_nTotalScore;
	private	int		m_nBuyCount;

	/// <summary>
	/// List fields hold the managers' serialized string forms, and comparisons are by string value.
	/// </summary>
	private	string	m_strCharList		= string.Empty;
	private	string	m_strPetList		= string.Empty;
	private	string	m_strItemList		= string.Empty;
	private	string 	m_strUpgradeList	= string.Empty;

	private	string	m_strFreeItemURLView	= string.Empty;

	private	string	m_strAchievements		= string.Empty;

	private	string	m_strChallenge			= string.Empty;
	private string	m_strChallengeReward	= string.Empty;

	private string	m_strTimeReward			= string.Empty;

	/// <summary>
	/// Held as a string, and compared with Equals, so this field must never be null or the poll
	/// throws.
	/// </summary>
	private	string	m_strTodayFirstLoginTime= string.Empty;

	/// <summary>
	/// Compared with != on floats, so any tiny difference in volume counts as a change and is
	/// saved.
	/// </summary>
	private	float	m_fSoundVolume;

	/// <summary>
	/// Starts at 1, the same default Load and the cloud reload use when the key is absent.
	/// </summary>
	private	int		m_nCurrentTutorialID= 1;

	private	bool	m_IsTodayADFirstShow;

	private	bool	m_IsFirstTimeLogin;
	private	bool	m_IsFirstTimeGameServiceLogin;
	private	bool	m_IsFirstTimeLobby;
	private	bool	m_IsFirstTimePlay;

	/// <summary>
	/// Completion callback from Reset. Without cloud it runs at once. With cloud it is held until a
	/// successful synchronise, then cleared so it runs only once.
	/// </summary>
	private	func	m_onCallback;
	/// <summary>
	/// Dirty flag: set by any changed value or by Reset, consumed and cleared by _Save.
	/// </summary>
	private	bool	m_IsSave;
	/// <summary>
	/// Set by LoadCloud so that the next synchronise result triggers a reload from the cloud store.
	/// </summary>
	private	bool	m_IsReload;
	/// <summary>
	/// True while a cloud reload is pending. LoadCloud sets it, and Load or any synchronise result
	/// with m_IsReload set clears it.
	/// </summary>
	public	bool	wait
	{
		get;
		set;
	}
	/// <summary>
	/// Write-only switch for the poll: true schedules OnCheckChangedData after 0.1 s and then every
	/// 0.1 s, and false cancels it. Enabling twice schedules a second repeating call, while one
	/// false cancels both.
	/// </summary>
	public	bool	isEnabled
	{
		set
		{
			if(value == true)	InvokeRepeating("OnCheckChangedData",0.1f,0.10f);
			else				CancelInvoke("OnCheckChangedData");
		}
	}

	//	Awake =========================================================================
	public override void Awake()
	{
		// Routes the cloud manager's synchronise and change events here at startup, before
		// LoadCloud or Reset can start a synchronise whose result must reach OnDidSynchroniseCB.
		base.Awake();

		GSingletonMono<VELROBEXCloudServiceManager>.Inst.callbackSynchronise = OnDidSynchroniseCB;
		GSingletonMono<VELROBEXCloudServiceManager>.Inst.callbackChanged		= OnKeyValueStoreChangedCB;
	}

	//	Update ========================================================================
	void	OnCheckChangedData()
	{
		//	リストアです。
		GSingletonMono<VELROBEXBillingManager>.Inst.RestorePurchases(OnRestorePurchasesCB);

		// Every block below follows one pattern: if the live value differs from the cache, copy it
		// into the cache, mark dirty, write the encrypted local pref, and write the cloud key only
		// when authenticated. For example, if gold goes from 100 to 150, the cache becomes 150 and
		// "gold"=150 is written. The next tick sees 150 == 150 and writes nothing.
		if(m_nGold != GSingletonMono<LJUserManager>.Inst.userInfo.nGold)
		{
			m_nGold = GSingletonMono<LJUserManager>.Inst.userInfo.nGold;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("gold",m_nGold);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("gold",m_nGold);
		}

		if(m_nExp != GSingletonMono<LJUserManager>.Inst.userInfo.nExp)
		{
			m_nExp = GSingletonMono<LJUserManager>.Inst.userInfo.nExp;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("exp",m_nExp);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("exp",m_nExp);
		}

		if(m_nCash != GSingletonMono<LJUserManager>.Inst.userInfo.nCash)
		{
			m_nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("cash",m_nCash);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("cash",m_nCash);
		}

		if(m_nSelCharID != GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID)
		{
			m_nSelCharID = GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("selCharID",m_nSelCharID);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("selCharID",m_nSelCharID);
		}

		if(m_nSelPetID != GSingletonMono<LJUserManager>.Inst.userInfo.nSelPetID)
		{
			m_nSelPetID = GSingletonMono<LJUserManager>.Inst.userInfo.nSelPetID;
			m_IsSave = true;
			// Key spelled "setlPetID"; Load, the cloud reload and Reset use the same spelling, and
			// all four must stay identical.
			GCryptPlayerPrefs.SetInt("setlPetID",m_nSelPetID);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("setlPetID",m_nSelPetID);
		}

		if(m_nSelRelayID != GSingletonMono<LJUserManager>.Inst.userInfo.nSelRelayID)
		{
			m_nSelRelayID = GSingletonMono<LJUserManager>.Inst.userInfo.nSelRelayID;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("selRelayID",m_nSelRelayID);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("selRelayID",m_nSelRelayID);
		}

		// High and total scores persist only their nFloor field.
		if(m_nHighScore != GSingletonMono<LJUserManager>.Inst.highScore.nFloor)
		{
			m_nHighScore = GSingletonMono<LJUserManager>.Inst.highScore.nFloor;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("highScore",m_nHighScore);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("highScore",m_nHighScore);
		}

		if(m_nTotalScore != GSingletonMono<LJUserManager>.Inst.totalScore.nFloor)
		{
			m_nTotalScore = GSingletonMono<LJUserManager>.Inst.totalScore.nFloor;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("totalScore",m_nTotalScore);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("totalScore",m_nTotalScore);
		}

		if(m_nBuyCount != GSingletonMono<LJUserManager>.Inst.buyCount)
		{
			m_nBuyCount = GSingletonMono<LJUserManager>.Inst.buyCount;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("buyCount",m_nBuyCount);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("buyCount",m_nBuyCount);
		}

		if(m_strCharList != GSingletonMono<LJUserManager>.Inst.charList)
		{
			m_strCharList = GSingletonMono<LJUserManager>.Inst.charList;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("charList",m_strCharList);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("charList",m_strCharList);
		}

		if(m_strPetList != GSingletonMono<LJUserManager>.Inst.petList)
		{
			m_strPetList = GSingletonMono<LJUserManager>.Inst.petList;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("petList",m_strPetList);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("petList",m_strPetList);
		}

		if(m_strItemList != GSingletonMono<LJUserManager>.Inst.itemList)
		{
			m_strItemList = GSingletonMono<LJUserManager>.Inst.itemList;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("itemList",m_strItemList);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("itemList",m_strItemList);
		}

		if(m_strUpgradeList != GSingletonMono<LJUserManager>.Inst.upgradeList)
		{
			m_strUpgradeList = GSingletonMono<LJUserManager>.Inst.upgradeList;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("upgradeList",m_strUpgradeList);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("upgradeList",m_strUpgradeList);
		}

		if(m_strFreeItemURLView != GSingletonMono<LJUserManager>.Inst.freeItemURLView)
		{
			m_strFreeItemURLView = GSingletonMono<LJUserManager>.Inst.freeItemURLView;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("freeItemURLView",m_strFreeItemURLView);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("freeItemURLView",m_strFreeItemURLView);
		}

		// Achievement data comes from LJAchievementsManager rather than the user manager, but it
		// is stored in the same way.
		if(m_strAchievements != GSingletonMono<LJAchievementsManager>.Inst.list)
		{
			m_strAchievements = GSingletonMono<LJAchievementsManager>.Inst.list;
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("achievementsList",m_strAchievements);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("achievementsList",m_strAchievements);
		}

		// Challenge, fortune cookie and time reward objects are compared by their serialized
		// strings. On a change GetObjToStr runs twice, once to compare and once to store.
		if(m_strChallenge != GSingletonMono<LJUserManager>.Inst.challenge.GetObjToStr())
		{
			m_strChallenge = GSingletonMono<LJUserManager>.Inst.challenge.GetObjToStr();
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("challenge",m_strChallenge);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("challenge",m_strChallenge);
		}

		if(m_strChallengeReward != GSingletonMono<LJUserManager>.Inst.fortuneCookie.GetObjToStr())
		{
			m_strChallengeReward = GSingletonMono<LJUserManager>.Inst.fortuneCookie.GetObjToStr();
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("challengeReward",m_strChallengeReward);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("challengeReward",m_strChallengeReward);
		}

		if(m_strTimeReward != GSingletonMono<LJUserManager>.Inst.timeReward.GetObjToStr())
		{
			m_strTimeReward = GSingletonMono<LJUserManager>.Inst.timeReward.GetObjToStr();
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("timeReward",m_strTimeReward);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("timeReward",m_strTimeReward);
		}

		// Key spelled "todayFirstLiginTime"; Load, the cloud reload and Reset read and delete that
		// exact key.
		if(!m_strTodayFirstLoginTime.Equals(GSingletonMono<LJUserManager>.Inst.strTodayFirstLoginTime))
		{
			m_strTodayFirstLoginTime = GSingletonMono<LJUserManager>.Inst.todayFirstLoginTime.ToString();
			m_IsSave = true;
			GCryptPlayerPrefs.SetString("todayFirstLiginTime",m_strTodayFirstLoginTime);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetString("todayFirstLiginTime",m_strTodayFirstLoginTime);
		}

		if(m_fSoundVolume != GSingletonMono<LJUserManager>.Inst.soundVolume)
		{
			m_fSoundVolume = GSingletonMono<LJUserManager>.Inst.soundVolume;
			m_IsSave = true;
			GCryptPlayerPrefs.SetFloat("soundVolume",m_fSoundVolume);
			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetFloat("soundVolume",m_fSoundVolume);
		}

		// Tutorial progress comes from LJTutorialManager.currentID.
		if(m_nCurrentTutorialID != GSingletonMono<LJTutorialManager>.Inst.currentID)
		{
			m_nCurrentTutorialID = GSingletonMono<LJTutorialManager>.Inst.currentID;
			m_IsSave = true;
			GCryptPlayerPrefs.SetInt("currentTutorialID",m_nCurrentTutorialID);
			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetInt("currentTutorialID",m_nCurrentTutorialID);
		}

		// The boolean flags use SetBool on both stores and follow the same change test.
		if(m_IsTodayADFirstShow != GSingletonMono<LJUserManager>.Inst.todayADFirstShow)
		{
			m_IsTodayADFirstShow = GSingletonMono<LJUserManager>.Inst.todayADFirstShow;
			m_IsSave = true;
			GCryptPlayerPrefs.SetBool("todayAdFirstShow",m_IsTodayADFirstShow);
			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetBool("todayAdFirstShow",m_IsTodayADFirstShow);
		}

		if(m_IsFirstTimeLogin != GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin)
		{
			m_IsFirstTimeLogin = GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin;
			m_IsSave = true;
			GCryptPlayerPrefs.SetBool("firstTimeLogin",m_IsFirstTimeLogin);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetBool("firstTimeLogin",m_IsFirstTimeLogin);
		}

		if(m_IsFirstTimeGameServiceLogin != GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin)
		{
			m_IsFirstTimeGameServiceLogin = GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin;
			m_IsSave = true;
			GCryptPlayerPrefs.SetBool("firstTimeGameServiceLogin",m_IsFirstTimeGameServiceLogin);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetBool("firstTimeGameServiceLogin",m_IsFirstTimeGameServiceLogin);
		}

		if(m_IsFirstTimeLobby != GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby)
		{
			m_IsFirstTimeLobby = GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby;
			m_IsSave = true;
			GCryptPlayerPrefs.SetBool("firstTimeLobby",m_IsFirstTimeLobby);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetBool("firstTimeLobby",m_IsFirstTimeLobby);
		}

		if(m_IsFirstTimePlay != GSingletonMono<LJUserManager>.Inst.bFirstTimePlay)
		{
			m_IsFirstTimePlay = GSingletonMono<LJUserManager>.Inst.bFirstTimePlay;
			m_IsSave = true;
			GCryptPlayerPrefs.SetBool("firstTimePlay",m_IsFirstTimePlay);

			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.SetBool("firstTimePlay",m_IsFirstTimePlay);
		}

		// Saving once at the end means many changes in one tick cost a single disk save and one
		// cloud synchronise, and a tick with no changes costs neither.
		_Save();
	}

	/// <summary>
	/// Scans the shop table for the first entry whose product string equals the restored
	/// transaction's product identifier. It passes that entry's type, amount and strIGAWorks to
	/// LJUIShopItem.BillingBuy and stops. If nothing matches, nothing happens.
	/// </summary>
	void	OnRestorePurchasesCB(VELROBEXBillingManager.E_BILLING_RESULT eResult, VoxelBusters.NativePlugins.BillingTransaction billing)
	{
		foreach(KeyValuePair<int,LJCSVShop.S_Data> param in GSingleton<LJCSVManager>.Inst.shop.hashData)
		{
			if(param.Value.strProduct.Equals(billing.ProductIdentifier))
			{
				LJUIShopItem.BillingBuy(eResult,param.Value.eType,param.Value.nAmount,param.Value.strIGAWorks);
				break;
			}
		}
	}

	//	Game Method ===================================================================
	public void	Reset(func onCallback)
	{
		// Polling stops first, so a tick cannot write the managers' live values back into the
		// stores just cleared.
		isEnabled		= false;
		// Stored before any branch, so both the immediate call below and the deferred call in
		// OnDidSynchroniseCB see it.
		m_onCallback	= onCallback;

		//	Notification設定を削除
		GSingletonMono<VELROBEXNotificationManager>.Inst.RemoveAll();

		// With cloud, each cloud key is removed by name, so this list must include every key
		// written in OnCheckChangedData. The callback is not called here; it waits for the
		// synchronise started by _Save to succeed.
		if(_IsEnableCloud())
		{
			// The login scene loads from the local prefs, so they are cleared here too.
			GCryptPlayerPrefs.DeleteAll();
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("gold");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("exp");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("cash");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("selCharID");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("setlPetID");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("selRelayID");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("highScore");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("totalScore");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("buyCount");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("charList");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("petList");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("itemList");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("upgradeList");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("freeItemURLView");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("achievementsList");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("challenge");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("challengeReward");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("timeReward");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("todayFirstLiginTime");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("soundVolume");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("currentTutorialID");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("todayAdFirstShow");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("firstTimeLogin");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("firstTimeGameServiceLogin");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("firstTimeLobby");
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.DeleteKeyCrypt("firstTimePlay");
		}else
		{
			// Without cloud, only local prefs are cleared, and the callback runs at once, before
			// the save below.
			GCryptPlayerPrefs.DeleteAll();

			if(m_onCallback != null) m_onCallback();
		}

		// Forces the dirty flag so _Save runs even though no tracked value changed. With cloud,
		// this is the synchronise whose success fires the held callback.
		m_IsSave = true;
		_Save();
	}

	public	void	Load()
	{
		// Each line reads a key with its default and assigns it to both the manager and the cache
		// in one chain. Because the two then match, the next poll writes nothing back. On a fresh
		// install gold becomes LJConfig.INIT_GOLD in both places, and cash and selected character
		// use their LJConfig initial values.
		GSingletonMono<LJUserManager>.Inst.userInfo.nGold		= m_nGold		= GCryptPlayerPrefs.GetInt("gold",LJConfig.INIT_GOLD);
		GSingletonMono<LJUserManager>.Inst.userInfo.nExp		= m_nExp		= GCryptPlayerPrefs.GetInt("exp",0);
		GSingletonMono<LJUserManager>.Inst.userInfo.nCash		= m_nCash		= GCryptPlayerPrefs.GetInt("cash",LJConfig.INIT_CASH);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID	= m_nSelCharID	= GCryptPlayerPrefs.GetInt("selCharID",LJConfig.INIT_CHARID);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelPetID	= m_nSelPetID	= GCryptPlayerPrefs.GetInt("setlPetID",0);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelRelayID	= m_nSelRelayID	= GCryptPlayerPrefs.GetInt("selRelayID",0);
		GSingletonMono<LJUserManager>.Inst.highScore.nFloor		= m_nHighScore	= GCryptPlayerPrefs.GetInt("highScore",0);
		GSingletonMono<LJUserManager>.Inst.totalScore.nFloor	= m_nTotalScore	= GCryptPlayerPrefs.GetInt("totalScore",0);
		GSingletonMono<LJUserManager>.Inst.buyCount				= m_nBuyCount	= GCryptPlayerPrefs.GetInt("buyCount",0);

		// The three reward objects rebuild themselves from the stored string through GetStrToObj.
		// An absent key passes an empty string.
		GSingletonMono<LJUserManager>.Inst.challenge.GetStrToObj(m_strChallenge = GCryptPlayerPrefs.GetString("challenge",string.Empty));
		GSingletonMono<LJUserManager>.Inst.fortuneCookie.GetStrToObj(m_strChallengeReward = GCryptPlayerPrefs.GetString("challengeReward",string.Empty));
		GSingletonMono<LJUserManager>.Inst.timeReward.GetStrToObj(m_strTimeReward = GCryptPlayerPrefs.GetString("timeReward",string.Empty));


		GSingletonMono<LJUserManager>.Inst.charList		= m_strCharList		= GCryptPlayerPrefs.GetString("charList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.petList		= m_strPetList		= GCryptPlayerPrefs.GetString("petList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.itemList		= m_strItemList		= GCryptPlayerPrefs.GetString("itemList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.upgradeList	= m_strUpgradeList	= GCryptPlayerPrefs.GetString("upgradeList",string.Empty);

		GSingletonMono<LJUserManager>.Inst.freeItemURLView = m_strFreeItemURLView = GCryptPlayerPrefs.GetString("freeItemURLView",string.Empty);

		GSingletonMono<LJAchievementsManager>.Inst.list		= m_strAchievements		= GCryptPlayerPrefs.GetString("achievementsList",string.Empty);

		GSingletonMono<LJUserManager>.Inst.strTodayFirstLoginTime	= m_strTodayFirstLoginTime	= GCryptPlayerPrefs.GetString("todayFirstLiginTime",string.Empty);

		// Volume defaults to 1.0 when no value is stored.
		GSingletonMono<LJUserManager>.Inst.soundVolume		= m_fSoundVolume	= GCryptPlayerPrefs.GetFloat("soundVolume",1.0f);

		GSingletonMono<LJTutorialManager>.Inst.currentID	= m_nCurrentTutorialID		= GCryptPlayerPrefs.GetInt("currentTutorialID",1);

		GSingletonMono<LJUserManager>.Inst.todayADFirstShow		= m_IsTodayADFirstShow		= GCryptPlayerPrefs.GetBool("todayAdFirstShow",false);

		GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin		= m_IsFirstTimeLogin		= GCryptPlayerPrefs.GetBool("firstTimeLogin",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin = m_IsFirstTimeGameServiceLogin	= GCryptPlayerPrefs.GetBool("firstTimeGameServiceLogin",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby		= m_IsFirstTimeLobby		= GCryptPlayerPrefs.GetBool("firstTimeLobby",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimePlay		= m_IsFirstTimePlay			= GCryptPlayerPrefs.GetBool("firstTimePlay",false);

		// Fills in the starting character and URL view data only when the loaded strings are null
		// or empty, and keeps the caches in step.
		_InitCharList();
		_InitURLLink();

		// Clears any pending wait, even though a local load does not involve the cloud.
		wait = false;
	}

	/// <summary>
	/// Does nothing unless something is dirty. Otherwise it writes the local prefs, asks the cloud
	/// store to synchronise when authenticated, and resets the flag.
	/// </summary>
	void	_Save()
	{
		if(m_IsSave == true)
		{
			GCryptPlayerPrefs.Save();
			if(_IsEnableCloud()) GSingletonMono<VELROBEXCloudServiceManager>.Inst.Synchronise();
			m_IsSave = false;
		}
	}

	/// <summary>
	/// Starts an asynchronous reload. The values arrive only in OnDidSynchroniseCB, so callers
	/// should poll wait. Without authentication nothing happens and wait keeps its value.
	/// </summary>
	public	void	LoadCloud()
	{
		if(_IsEnableCloud())
		{
			wait		= true;
			m_IsReload	= true;
			GSingletonMono<VELROBEXCloudServiceManager>.Inst.Synchronise();
		}
	}

	/// <summary>
	/// Mirrors Load key for key, but it reads from the cloud store with the same defaults, updating
	/// managers and caches together so the poll does not echo the values back. It leaves wait to
	/// the callback.
	/// </summary>
	void	_LoadCloudService()
	{
		GSingletonMono<LJUserManager>.Inst.userInfo.nGold		= m_nGold		= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("gold",LJConfig.INIT_GOLD);
		GSingletonMono<LJUserManager>.Inst.userInfo.nExp		= m_nExp		= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("exp",0);
		GSingletonMono<LJUserManager>.Inst.userInfo.nCash		= m_nCash		= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("cash",LJConfig.INIT_CASH);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID	= m_nSelCharID	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("selCharID",LJConfig.INIT_CHARID);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelPetID	= m_nSelPetID	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("setlPetID",0);
		GSingletonMono<LJUserManager>.Inst.userInfo.nSelRelayID	= m_nSelRelayID	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("selRelayID",0);
		GSingletonMono<LJUserManager>.Inst.highScore.nFloor		= m_nHighScore	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("highScore",0);
		GSingletonMono<LJUserManager>.Inst.totalScore.nFloor	= m_nTotalScore	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("totalScore",0);
		GSingletonMono<LJUserManager>.Inst.buyCount				= m_nBuyCount	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("buyCount",0);
		GSingletonMono<LJUserManager>.Inst.charList				= m_strCharList	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("charList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.petList				= m_strPetList	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("petList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.itemList				= m_strItemList	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("itemList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.upgradeList			= m_strUpgradeList	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("upgradeList",string.Empty);
		GSingletonMono<LJUserManager>.Inst.freeItemURLView		= m_strFreeItemURLView = GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("freeItemURLView",string.Empty);
		GSingletonMono<LJAchievementsManager>.Inst.list			= m_strAchievements	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("achievementsList",string.Empty);

		GSingletonMono<LJUserManager>.Inst.challenge.GetStrToObj(m_strChallenge = GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("challenge",string.Empty));
		GSingletonMono<LJUserManager>.Inst.fortuneCookie.GetStrToObj( m_strChallengeReward = GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("challengeReward",string.Empty));
		GSingletonMono<LJUserManager>.Inst.timeReward.GetStrToObj(m_strTimeReward = GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("timeReward",string.Empty));

		GSingletonMono<LJUserManager>.Inst.strTodayFirstLoginTime	= m_strTodayFirstLoginTime	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetString("todayFirstLiginTime",string.Empty);

		GSingletonMono<LJUserManager>.Inst.soundVolume		= m_fSoundVolume	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetFloat("soundVolume",1.0f);

		GSingletonMono<LJTutorialManager>.Inst.currentID	= m_nCurrentTutorialID		= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("currentTutorialID",1);


		GSingletonMono<LJUserManager>.Inst.todayADFirstShow		= m_IsTodayADFirstShow	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetBool("todayAdFirstShow",false);

		GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin		= m_IsFirstTimeLogin	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetBool("firstTimeLogin",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin = m_IsFirstTimeGameServiceLogin = GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetBool("firstTimeGameServiceLogin",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby		= m_IsFirstTimeLobby	= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetBool("firstTimeLobby",false);
		GSingletonMono<LJUserManager>.Inst.bFirstTimePlay		= m_IsFirstTimePlay		= GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetBool("firstTimePlay",false);

		_InitCharList();
		_InitURLLink();
	}

	/// <summary>
	/// A null or empty list is replaced by one holding only LJConfig.INIT_CHARID via SetCharacter.
	/// The cache takes the new string, so the next poll sees no difference and does not write this
	/// default list by itself.
	/// </summary>
	void	_InitCharList()
	{
		if(string.IsNullOrEmpty(GSingletonMono<LJUserManager>.Inst.charList)){
			GSingletonMono<LJUserManager>.Inst.charList = string.Empty;
			GSingletonMono<LJUserManager>.Inst.SetCharacter(LJConfig.INIT_CHARID);

			m_strCharList = GSingletonMono<LJUserManager>.Inst.charList;
		}
	}

	/// <summary>
	/// Same pattern for the URL view data, which is rebuilt by InitURLView when empty.
	/// </summary>
	void	_InitURLLink()
	{
		if(string.IsNullOrEmpty(GSingletonMono<LJUserManager>.Inst.freeItemURLView)){
			GSingletonMono<LJUserManager>.Inst.freeItemURLView = string.Empty;
			GSingletonMono<LJUserManager>.Inst.InitURLView();

			m_strFreeItemURLView = GSingletonMono<LJUserManager>.Inst.freeItemURLView;
		}
	}

	/// <summary>
	/// Cloud reads and writes depend only on whether game services report the player as
	/// authenticated, checked again on each call.
	/// </summary>
	bool	_IsEnableCloud()
	{
		return GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated;
	}

	//	Callback ======================================================================
	public void	OnDidSynchroniseCB(bool success)
	{
		// On failure any held Reset callback is kept for a later successful synchronise.
		if(success == false)
		{
			//	A failed reload keeps the data already loaded and ends the wait.
			if(m_IsReload == true)
			{
				m_IsReload	= false;
				wait		= false;
			}
			return;
		}

		// A successful synchronise runs the held Reset callback once and clears it before any
		// reload below.
		if(m_onCallback != null)
		{
			m_onCallback();
			m_onCallback = null;
		}

		// Only a reload requested by LoadCloud copies cloud values into the managers. Plain saves
		// that synchronise skip this step.
		if(m_IsReload == true)
		{
			_LoadCloudService();
			m_IsReload	= false;
			wait		= false;
		}
	}

	/// <summary>
	/// Every branch ends in break with no action, so a change report from the store alters neither
	/// the managers, the caches nor the wait flag.
	/// </summary>
	public void	OnKeyValueStoreChangedCB(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason _reason)
	{
		switch(_reason)
		{
			//	Value was changed by external source i.e. changed by the other device or user.
		case VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.SERVER_CHANGE:
			break;

			//	Value was changed when initial synchronisation is made.
		case VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.INITIAL_SYNC_CHANGE:
			break;

			//	Value was changed on account of supplied iCloud token got invalidated 
			//	because of user switched his account
			//	or iCloud is disabled from settings, e.g. if user has iOS device.
		case VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.ACCOUNT_CHANGE:
			break;

			//	Value was changed because data store capacity was exceeded.
		case VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.QUOTA_VIOLATION_CHANGE:
			break;
		default:
			break;
		}
	}
}
