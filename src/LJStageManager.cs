/*
 * Runs one play session as a scene-wide singleton. It builds the player character and the objects
 * attached to it, keeps the session counters and plays the background music. A coroutine state
 * machine moves the session through Ready, Play, GameOver, Revive and Resume. Init resets
 * everything, loads the selected character and the map floors, then enters Ready; Ready plays the
 * intro and switches to Play, which loads floors every frame until something outside sets another
 * state. Three floor schedules (fruit, random box, mega jump) are rolled by the Update methods and
 * tested per floor by the matching IsCreate methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other code reaches this class through GSingletonMono&lt;LJStageManager&gt;.Inst, and
/// _UpdateShieldPassive reads the character through that same instance.
/// </summary>
public class LJStageManager : GSingletonMono<LJStageManager>
{
    //*----------------------------------------------------------------------------*/
	//* @public
	//*----------------------------------------------------------------------------*/
    //* @brief Enum
    public enum E_STATE
    {
        Ready,      // 시작
        Play,       // 진행
        GameOver,   // 게임오버
        Revive,     // 부활
        Resume,     // 계속하기

        /// <summary>
        /// fsm registers no handler for Total, so it only serves as a count of the states.
        /// </summary>
        Total       // 갯수
    }

    public enum E_BGM
    {
        Normal,
        Fever,
        Result,

        /// <summary>
        /// PlayBGM has no case for Total, so passing it only creates the three paused tracks and
        /// changes nothing else.
        /// </summary>
        Total
    }

    //*----------------------------------------------------------------------------*/
	//* @protected
	//*----------------------------------------------------------------------------*/
    //* @brief Variable
    private GFSMCoroutine<E_STATE>  m_fsm;  // fsm

    /// <summary>
    /// Found once from the main camera's parent and cached by the cameraShake property.
    /// </summary>
    private GCameraShakeSphere      m_cameraShake;  // camera shake
    private LJObjChar               m_objChar;      // char object
    private LJObjPet                m_objPet;       // pet object
    private LJObjETCPrussian        m_objPrussian;  // prussian object
    private GameObject              m_goBalloon;    // balloon object
    private LJMapCamera             m_mapCamera;    // map camera
    /// <summary>
    /// The sum of character, pet, item and upgrade stats, rebuilt by Init(statusItem,
    /// statusUpgrade). OnReady copies its obstacleIgnore and shieldPassive into the counters below,
    /// and _UpdateShieldPassive reads its shieldTime.
    /// </summary>
    private LJStatus                m_status = LJStatus.zero;   // 총 스텟

    // 점수, 골드
    private GCryptValue<int>        m_cvSP;         // sp score
    private GCryptValue<int>        m_cvFP;         // fp score
    private GCryptValue<int>        m_cvCP;         // cp score
    private GCryptValue<int>        m_cvScore;      // score
    private GCryptValue<int>        m_cvGold;       // gold

    // 배속
    private GCryptValue<float>      m_cvTimeScale;  // time scale
    
    // 이어하기
    private GCryptValue<int>        m_cvCashRelayUseCount;   // 유료 이어하기 횟수
    /// <summary>
    /// Init sets both relay counts and the free revive flag to their start values; Reset leaves
    /// them alone.
    /// </summary>
    private GCryptValue<int>        m_cvRelayUseCount;   // 이어하기 횟수
    private GCryptValue<bool>       m_cvUseFreeRevive;   // 공짜 부활 사용 여부

    private GCryptValue<bool>       m_cvGetRandomBox;    // 랜덤박스 먹음 여부
    private GCryptValue<int>        m_cvObstacleIgnore;  // 장애물 무시
    /// <summary>
    /// The number of automatic shields left. OnReady loads it from m_status, Reset sets it to 0,
    /// and _UpdateShieldPassive takes one each time it grants a shield.
    /// </summary>
    private GCryptValue<int>        m_cvShieldPassive;   // 실드 패시브

    /// <summary>
    /// PlayBGM creates these three tracks on first use, and _ReleasePlayBGM removes them during
    /// Reset. Each session therefore builds them again, and the normal track follows the theme
    /// selected at that moment.
    /// </summary>
    private GSound                  m_soundBGM;         // bgm
    private GSound                  m_soundFeverBGM;    // fever bgm
    private GSound                  m_soundResultBGM;   // result bgm

    /// <summary>
    /// Set by OnResume and kept after the effect finishes, until Reset releases it through
    /// _ReleasePauseFX.
    /// </summary>
    private GParticleManager.S_Data m_stPauseFX;        // pause fx

    private GParticleManager.S_Data m_stStartFX;        // start fx

    /// <summary>
    /// Created lazily as a root object by tmCameraShake.
    /// </summary>
    private Transform               m_tmCameraShake;    // camera shake dummy
    
    // rival
    private bool m_isRival = false;

    private List<int>                   m_listCreateFruitFloor = new List<int>();
    /// <summary>
    /// Rebuilt by MakeRandomBoxTable and passed to the gift box random table.
    /// </summary>
    private List<LJCSVUpgrade.E_TYPE>   m_listRandomBox = new List<LJCSVUpgrade.E_TYPE>();

    /// <summary>
    /// The floor ID where the next fruit item appears, plus how many times the schedule has been
    /// rolled since the last reset; see UpdateFruit and IsCreateFruitItem.
    /// </summary>
    private int m_nCreateFruitFloorID;  // 과일 생성 바닥 위치
    private int m_nCreateFruitCount;    // 과일 생성 갯수

    /// <summary>
    /// The same scheme as the fruit schedule, driven by UpdateRandomBox and IsCreateRandomBox.
    /// </summary>
    private int m_nCreateRandomBoxFloorID;  // 랜덤 박스 생성 바닥 위치
    private int m_nCreateRandomBoxCount;    // 랜덤 박스 생성 갯수

    /// <summary>
    /// The same scheme again, driven by UpdateMegaJump and IsCreateMegaJump.
    /// </summary>
    private int m_nCreateMegaJumpFloorID;  // 메가점프 생성 바닥 위치
    private int m_nCreateMegaJumpCount;    // 메가점프 생성 갯수

    //*----------------------------------------------------------------------------*/
	//* @property
	//*----------------------------------------------------------------------------*/
    //* @brief 무적인가
    public bool isInvincibility { get; set; }

    //* @brief fsm
    public GFSMCoroutine<E_STATE> fsm 
    { 
        get 
        { 
            if (null == m_fsm) 
            {
                // Built on first access, so reading or writing state works even before Init. Each
                // handler is a coroutine that GFSMCoroutine runs for the state it is registered
                // under.
                m_fsm = new GFSMCoroutine<E_STATE>(this);
                m_fsm.AddState(E_STATE.Ready, OnReady);
                m_fsm.AddState(E_STATE.Play, OnPlay);
                m_fsm.AddState(E_STATE.GameOver, OnGameOver);
                m_fsm.AddState(E_STATE.Revive, OnRevive);
                m_fsm.AddState(E_STATE.Resume, OnResume);
            }

            return m_fsm; 
        } 
    }
    //* @brief state
    public E_STATE state
    {
        get
        {
            return fsm.state;
        }
        set
        {
            // Writing a state switches the machine, which starts the handler registered for that
            // state. OnPlay and OnGameOver watch for such a switch to end their loops.
            fsm.state = value;
        }
    }

    //* @brief camera shake
    public GCameraShakeSphere cameraShake 
    { 
        get 
        {
            // camera shake
            if (null == m_cameraShake && null != Camera.main)
            {
                // Looks on the parent of the main camera's transform. The result is null while no
                // camera is tagged main, and it is retried on the next read.
                m_cameraShake = Camera.main.transform.parent.GetComponent<GCameraShakeSphere>();
            }
            return m_cameraShake;
        } 
    }

    //* @brief char object
    public LJObjChar objChar
    { 
        get
        {
            return m_objChar;
        } 
    }

    //* @brief pet object
    public LJObjPet objPet
    { 
        get
        {
            return m_objPet;
        }
    }

    //* @brief prussian object
    public LJObjETCPrussian objPrussian
    { 
        get
        {
            return m_objPrussian;
        }
    }

    //* @brief balloon object
    public GameObject goBalloon
    { 
        get
        {
            return m_goBalloon;
        }
    }

    //* @brief map camera
    public LJMapCamera mapCamera
    { 
        get
        {
            if (null == m_mapCamera && null != Camera.main)
            {
                // Adds LJMapCamera to the main camera on first use. Init, LoadChar and every
                // timeScale write read this property, so any of them can attach the component as a
                // side effect.
                m_mapCamera = Camera.main.gameObject.AddComponent<LJMapCamera>();
            }
            return m_mapCamera;
        }
    }

    //* @brief sp score
    public int sp
    { 
        get
        { 
            // Every counter below follows this pattern: the GCryptValue wrapper is created on
            // first get or set, and all reads and writes go through its value property.
            if (null == m_cvSP)
                m_cvSP = new GCryptValue<int>();
            
            return m_cvSP.value;
        } 

        set
        { 
            if (null == m_cvSP)
                m_cvSP = new GCryptValue<int>();
            
            m_cvSP.value = value;
        } 
    }

    //* @brief fp score
    public int fp
    { 
        get
        { 
            if (null == m_cvFP)
                m_cvFP = new GCryptValue<int>();
            
            return m_cvFP.value;
        } 

        set
        { 
            if (null == m_cvFP)
                m_cvFP = new GCryptValue<int>();
            
            m_cvFP.value = value;
        } 
    }

    //* @brief cp score
    public int cp
    { 
        get
        { 
            if (null == m_cvCP)
                m_cvCP = new GCryptValue<int>();
            
            return m_cvCP.value;
        } 

        set
        { 
            if (null == m_cvCP)
                m_cvCP = new GCryptValue<int>();
            
            m_cvCP.value = value;
        } 
    }

    //* @brief score
    public int score
    { 
        get
        { 
            if (null == m_cvScore)
                m_cvScore = new GCryptValue<int>();
            
            return m_cvScore.value;
        } 

        set
        { 
            if (null == m_cvScore)
                m_cvScore = new GCryptValue<int>();
            
            m_cvScore.value = value;
        } 
    }

    //* @brief gold score
    public int gold
    { 
        get
        { 
            if (null == m_cvGold)
                m_cvGold = new GCryptValue<int>();
            
            return m_cvGold.value;
        } 

        set
        { 
            if (null == m_cvGold)
                m_cvGold = new GCryptValue<int>();
            
            m_cvGold.value = value;
        } 
    }

    //* @brief timescale
    public float timeScale
    { 
        get
        { 
            if (null == m_cvTimeScale)
                m_cvTimeScale = new GCryptValue<float>();
            
            return m_cvTimeScale.value;
        } 

        set
        { 
            if (null == m_cvTimeScale)
                m_cvTimeScale = new GCryptValue<float>();
            
            // This value is stored only in the wrapper and is not written to Unity's
            // Time.timeScale. Its one effect here is switching the map camera.
            m_cvTimeScale.value = value;

            // map camera
            if (null != mapCamera)
            {
                // off
                if (Mathf.Approximately(value, 0f))
                {
                    // A value of 0, within Mathf.Approximately, disables the map camera; any other
                    // value, such as 1 or 0.5, enables it.
                    mapCamera.enabled = false;
                }
                // on
                else
                {
                    mapCamera.enabled = true;
                }
            }
        } 
    }

    //* @brief 스텟
    public LJStatus status
    { 
        get
        { 
            // There is no setter. Only Init(statusItem, statusUpgrade) replaces this value, and
            // Reset leaves it unchanged.
            return m_status;
        } 
    }

    //* @brief 유료 이어하기 횟수
    public int cashRelayUseCount
    { 
        get
        { 
            if (null == m_cvCashRelayUseCount)
                m_cvCashRelayUseCount = new GCryptValue<int>();
            
            return m_cvCashRelayUseCount.value;
        } 

        set
        { 
            if (null == m_cvCashRelayUseCount)
                m_cvCashRelayUseCount = new GCryptValue<int>();
            
            m_cvCashRelayUseCount.value = value;
        } 
    }

    //* @brief 이어하기 횟수
    public int relayUseCount
    { 
        get
        { 
            if (null == m_cvRelayUseCount)
                m_cvRelayUseCount = new GCryptValue<int>();
            
            return m_cvRelayUseCount.value;
        } 

        set
        { 
            if (null == m_cvRelayUseCount)
                m_cvRelayUseCount = new GCryptValue<int>();
            
            m_cvRelayUseCount.value = value;
        } 
    }

    //* @brief 공짜 부활 사용 여부
    public bool usedFreeRevive
    { 
        get
        { 
            if (null == m_cvUseFreeRevive)
                m_cvUseFreeRevive = new GCryptValue<bool>();
            
            return m_cvUseFreeRevive.value;
        } 

        set
        { 
            if (null == m_cvUseFreeRevive)
                m_cvUseFreeRevive = new GCryptValue<bool>();
            
            m_cvUseFreeRevive.value = value;
        } 
    }

     //* @brief 랜덤박스 먹음 여부
    public bool isGetRandomBox
    { 
        get
        { 
            if (null == m_cvGetRandomBox)
                m_cvGetRandomBox = new GCryptValue<bool>();
            
            return m_cvGetRandomBox.value;
        } 

        set
        { 
            if (null == m_cvGetRandomBox)
                m_cvGetRandomBox = new GCryptValue<bool>();
            
            m_cvGetRandomBox.value = value;
        } 
    }

    //* @brief 장애물 무시
    public int obstacleIgnore
    {
        get
        {
            if (null == m_cvObstacleIgnore)
                m_cvObstacleIgnore = new GCryptValue<int>();

            return m_cvObstacleIgnore.value;
        }

        set
        {
            if (null == m_cvObstacleIgnore)
                m_cvObstacleIgnore = new GCryptValue<int>();

            m_cvObstacleIgnore.value = value;
        }
    }

    //* @brief 실드 패시브
    public int shieldPassive
    {
        get
        {
            if (null == m_cvShieldPassive)
                m_cvShieldPassive = new GCryptValue<int>();

            return m_cvShieldPassive.value;
        }

        set
        {
            if (null == m_cvShieldPassive)
                m_cvShieldPassive = new GCryptValue<int>();

            m_cvShieldPassive.value = value;
        }
    }

    //* @brief camera shake dummy
    public Transform tmCameraShake
    { 
        get 
        { 
            // 생성되지 않음
            if (null == m_tmCameraShake)
            {
                // The object has no parent, so these local values are also its world position,
                // rotation and scale.
                m_tmCameraShake = new GameObject("CameraShake").transform;
                m_tmCameraShake.localPosition = Vector3.zero;
                m_tmCameraShake.localRotation = Quaternion.identity;
                m_tmCameraShake.localScale = Vector3.one;
            }

            return m_tmCameraShake; 
        } 
    }
    
    //* @brief 경쟁자 여부
    public bool rival
    { 
        get
        { 
            // OnReady decides this again only when the user has a high score above floor 0;
            // otherwise the previous value stays.
            return m_isRival;
        } 
    }
    //*----------------------------------------------------------------------------*/
	//* @public
	//*----------------------------------------------------------------------------*/
    //* @brief 초기화
    /// <param name = "statusItem">아이템 스텟</param>
    /// <param name = "statusUpgrade">강화 스텟</param>
    public void Init(LJStatus statusItem, LJStatus statusUpgrade)
    {
        // Runs the full Init first, so the character whose stats are summed below is the one just
        // loaded. Any earlier pet has been destroyed by Reset, so the pet adds stats only if
        // m_objPet is set again by this point.
        Init();

        // 스텟 합
        m_status = LJStatus.zero;

        // Starting from LJStatus.zero means repeated Init calls do not stack stats.
        if (null != m_objChar)
            m_status += m_objChar.data.status;
        if (null != m_objPet)
            m_status += m_objPet.data.status;

        m_status += statusItem;
        m_status += statusUpgrade;
    }

    //* @brief 초기화
    public void Init()
    { 
        // Turns the component back on after Release disabled it. Reset then destroys the old
        // character and music before the map and camera are reset and a new character is loaded,
        // so objects are not duplicated.
        enabled = true;

        // done reset
        Reset();

        // initialize 
        mapCamera.Reset();

        // LoadChar, which runs next, parents the character under this map's tmCache.
        GSingletonMono<LJMap>.Inst.Reset();

        // load character
        LoadChar(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);

        // load bg
        GSingleton<LJCSVManager>.Inst.mapStage.LoadBG(0);

        GSingletonMono<LJMap>.Inst.enabled = true;

        // Loads floors once up front; OnPlay keeps calling LoadFloor every frame afterwards.
        GSingletonMono<LJMap>.Inst.LoadFloor();

        // valid count
        cashRelayUseCount = 0;
        // Relay counts and usedFreeRevive are cleared only here, not in Reset.
        relayUseCount = 0;

        // normal time scale
        timeScale = 1f;

        // The state is set to Ready after the character, prussian and floors exist, because
        // OnReady uses all of them.
        usedFreeRevive = false;

        // ready state
        state = E_STATE.Ready;

        // Counts one Play toward achievements per Init, but only while game services report an
        // authenticated user.
        if (GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
        {
            GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Play, 1);
        }
    }

    //* @brief 종료
    public void Release()
    { 
        // done reset
        Reset();
        
        // time scale zero
        timeScale = 0f;

        // not update
        enabled = false;

        // fsm reset
        fsm.Reset();
    }

    //* @brief 리셋
    public void Reset()
    { 
        // 버프 리셋
        GSingletonMono<LJBuffManager>.Inst.RemoveAll();

        // char
        sp = 0;
        // Reset clears buffs and these counters, sets timeScale to 1, destroys the character, pet,
        // prussian and balloon, releases music and effects, and re-rolls the three floor
        // schedules. It does not change cp, obstacleIgnore or the relay counts.
        fp = 0;
        gold = 0;
        score = 0;
        shieldPassive = 0;

        // time scale
        timeScale = 1f;

        // char
        if (null != m_objChar)
        {
            // Unity destroys the object at the end of the frame, so the field is nulled at once to
            // make later null checks treat it as gone.
            GameObject.Destroy(m_objChar.gameObject);
            m_objChar = null;
        }

        // pet
        if (null != m_objPet)
        {
            GameObject.Destroy(m_objPet.gameObject);
            m_objPet = null;
        }

        // prussian
        if (null != m_objPrussian)
        {
            GameObject.Destroy(m_objPrussian.gameObject);
            m_objPrussian = null;
        }

        // balloon object
        if (null != m_goBalloon)
        {
            GameObject.Destroy(m_goBalloon);
            m_goBalloon = null;
        }

        // sound play bgm
        _ReleasePlayBGM();

        // fx
        _ReleasePauseFX();

        // Releases only if m_stStartFX is set; in this class only Reset touches it.
        _ReleaseStartFX();

        // fruit
        UpdateFruit(true);

		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RefreshDailyMission();

		// Lays out the fruit slots to match the current challenge's item count.
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RepositionFruitSlot(GSingletonMono<LJUserManager>.Inst.challenge.data.nItemCount );

        // random box
        UpdateRandomBox(true);

        // After this call each schedule's count is 1 and its target floor is a fresh roll.
        UpdateMegaJump(true);

        // Clears the random box flag for the new run.
        isGetRandomBox = false;
    }

    //* @brief bgm 재생
    /// <param name = "eBGM">배경음</param>
    public void PlayBGM(E_BGM eBGM)
    {
        // The first call creates all three tracks paused, so the switch below always finds them.
        // Later calls only change their states.
        if (null == m_soundBGM)
        {
            // The normal track's clip is chosen from the theme selected when it is first created.
            m_soundBGM = GSingletonMono<GSoundManager>.Inst.Add(LJConfig.GetBGMNormal(GSingleton<LJCSVManager>.Inst.mapStage.selThemeObjID), true, null);
            m_soundBGM.state = GSound.E_STATE.Pause;
        }

        if (null == m_soundFeverBGM)
        {
            m_soundFeverBGM = GSingletonMono<GSoundManager>.Inst.Add("Audio/BGM/larva_fever_bgm", true, null);
            m_soundFeverBGM.state = GSound.E_STATE.Pause;
        }

        if (null == m_soundResultBGM)
        {
            m_soundResultBGM = GSingletonMono<GSoundManager>.Inst.Add("Audio/BGM/result_larva_bgm", true, null);
            m_soundResultBGM.state = GSound.E_STATE.Pause;
        }

        // set play
        switch (eBGM)
        {
            case E_BGM.Normal:
            {
                // Resume continues the normal track from where Fever or Result paused it instead
                // of starting over.
                m_soundBGM.state = GSound.E_STATE.Resume;
                m_soundFeverBGM.state = GSound.E_STATE.Stop;
                m_soundResultBGM.state = GSound.E_STATE.Stop;
            }
            break;

            case E_BGM.Fever:
            {
                // The normal track is paused, not stopped, so a later Normal call can continue it.
                m_soundBGM.state = GSound.E_STATE.Pause;
                m_soundFeverBGM.state = GSound.E_STATE.Play;
                m_soundResultBGM.state = GSound.E_STATE.Stop;
            }
            break;

            case E_BGM.Result:
            {
                // Both the normal and fever tracks are paused while the result track plays.
                m_soundBGM.state = GSound.E_STATE.Pause;
                m_soundFeverBGM.state = GSound.E_STATE.Pause;
                m_soundResultBGM.state = GSound.E_STATE.Play;
            }
            break;
        }
    }

    //* @brief 과일 생성 여부 업데이트
    /// <param name = "isReset">리셋 여부</param>
    public void UpdateFruit(bool isReset)
    {
        // 리셋 되어있음
        if (isReset)
        {
            // Count 0 plus the increment below leaves 1, so the first non-reset roll draws from
            // the second range band.
            m_nCreateFruitCount = 0;
            // Unity's integer Random.Range excludes its upper bound, so the first target lies from
            // MIN_CHALLENGE_FLOOR up to CHALLENGE_RANDOM_RANGE - 1.
            m_nCreateFruitFloorID = Random.Range(LJConfig.MIN_CHALLENGE_FLOOR, LJConfig.CHALLENGE_RANDOM_RANGE);
        }
        else
        {
            // Draws a floor inside band number count. For example, with a range of 20 and a count
            // of 1, nRand lies from 20 to 39.
            int nRand = Random.Range(0, LJConfig.CHALLENGE_RANDOM_RANGE) + (m_nCreateFruitCount * LJConfig.CHALLENGE_RANDOM_RANGE);
            // The new target is at least 5 floors past the old one. From target 18, a draw of 30
            // gives 30, but a draw of 21 gives 23, because 18 + 5 is greater than 21.
            m_nCreateFruitFloorID = (m_nCreateFruitFloorID + 5) <= (nRand) ? nRand : (m_nCreateFruitFloorID + 5);
        }
       
        // Incremented on both paths, so the count always equals the number of rolls since the last
        // reset.
        ++m_nCreateFruitCount;
    }

    //* @brief 랜덤 박스 생성 여부 업데이트
    /// <param name = "isReset">리셋 여부</param>
    public void UpdateRandomBox(bool isReset)
    {
        // 리셋 되어있음
        if (isReset)
        {
            // Same scheme as UpdateFruit, using the random box constants.
            m_nCreateRandomBoxCount = 0;
            m_nCreateRandomBoxFloorID = Random.Range(LJConfig.MIN_RANDOMBOX_FLOOR, LJConfig.RANDOMBOX_RANDOM_RANGE);
        }
        else
        {
            // Draws within band count, then keeps at least 5 floors past the previous target.
            int nRand = Random.Range(0, LJConfig.RANDOMBOX_RANDOM_RANGE) + (m_nCreateRandomBoxCount * LJConfig.RANDOMBOX_RANDOM_RANGE);
            m_nCreateRandomBoxFloorID = (m_nCreateRandomBoxFloorID + 5) <= (nRand) ? nRand : (m_nCreateRandomBoxFloorID + 5);
        }

        ++m_nCreateRandomBoxCount;
    }

    //* @brief 점프 업 생성 여부 업데이트
    /// <param name = "isReset">리셋 여부</param>
    public void UpdateMegaJump(bool isReset)
    {
        // 리셋 되어있음
        if (isReset)
        {
            // Same scheme as UpdateFruit, using the mega jump constants.
            m_nCreateMegaJumpCount = 0;
            m_nCreateMegaJumpFloorID = Random.Range(LJConfig.MIN_MEGAJUMP_FLOOR, LJConfig.MEGAJUMP_RANDOM_RANGE);
        }
        else
        {
            // Draws within band count, then keeps at least 5 floors past the previous target.
            int nRand = Random.Range(0, LJConfig.MEGAJUMP_RANDOM_RANGE) + (m_nCreateMegaJumpCount * LJConfig.MEGAJUMP_RANDOM_RANGE);
            m_nCreateMegaJumpFloorID = (m_nCreateMegaJumpFloorID + 5) <= (nRand) ? nRand : (m_nCreateMegaJumpFloorID + 5);
        }

        ++m_nCreateMegaJumpCount;
    }

    //* @brief jump
    public void Jump()
    { 
        // Does nothing when no character is loaded.
        if (null == m_objChar)
            return;

        // Jumps only while the character is in the Moving state; input in any other state is
        // dropped.
        if (LJObjChar.E_STATE.Moving == m_objChar.state)
            m_objChar.Jump(LJObjChar.E_JUMP.Normal, LJConfig.JUMP_UP_FLOOR_NORMAL);
    }

    //* @brief 랜덤 박스 테이블 작성
    public void MakeRandomBoxTable()
    { 
        // clear
        m_listRandomBox.Clear();

        // value
        for (int i = 1; i < (int)LJCSVUpgrade.E_TYPE.Total; ++i)
        {
            // cast
            LJCSVUpgrade.E_TYPE eType = (LJCSVUpgrade.E_TYPE)i;

            // get data
            LJCSVUpgrade.S_Data stData = GSingleton<LJCSVManager>.Inst.upgrade.GetData(eType, GSingletonMono<LJUserManager>.Inst.GetUpgradeLevel(eType));

            // valid
            if (LJCSVUpgrade.E_USE.Default == stData.eUse)
            {
                // The loop starts at 1, so type 0 is never offered. A type joins the table only
                // when its data at the user's current upgrade level has eUse Default and the
                // user's total floor is below that data's nLimitFloor. The list is cleared first,
                // so each call rebuilds it from current levels.
                if (GSingletonMono<LJUserManager>.Inst.totalScore.nFloor < stData.nLimitFloor)
                    m_listRandomBox.Add(eType);
            }
        }

        // update random table
        GSingleton<LJCSVManager>.Inst.giftBox.UpdateRandomTable(m_listRandomBox);
    }

    //* @brief load character
    /// <param name = "nID">캐릭터 ID</param>
    public void LoadChar(int nID)
    { 
        // time scale
        timeScale = 1f;

        // data
        LJCSVCharacter.S_Data data = GSingleton<LJCSVManager>.Inst.character.GetData(nID);

        // create character
        GameObject goChar = Instantiate(Resources.Load(data.strPrefab)) as GameObject;
        // LoadChar first sets timeScale to 1, then instantiates the prefab named in the character
        // data and puts it on the Player layer.
        GCommon.SetLayer(goChar, LayerMask.NameToLayer("Player"));

        // add char object
        m_objChar = goChar.AddComponent<LJObjChar>();
        m_objChar.data = data;
        // The character moves with the map's tmCache, starting at its origin.
        m_objChar.tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
        m_objChar.tmCache.localPosition = Vector3.zero;
        m_objChar.material.enabledRenderer = true;

        // add balloon
        if (null != (m_goBalloon = Instantiate(Resources.Load("Prefabs/Character/balloon")) as GameObject))
        {
            // The balloon rides on the character and stays hidden until something activates it.
            Transform tm = m_goBalloon.transform;
            tm.parent = m_objChar.tmCache;
            tm.localPosition = Vector3.zero;
            tm.localRotation = Quaternion.identity;
            m_goBalloon.SetActive(false);
        }

        // prussian
        GameObject goPrussian = Instantiate(Resources.Load("Prefabs/Character/etc_prussian")) as GameObject;
        // The prussian is attached to the character as well. It stays inactive until OnReady shows
        // it for the intro.
        if (null != goPrussian)
        {
            // add prussian object
            m_objPrussian = goPrussian.AddComponent<LJObjETCPrussian>();
            Transform tm = m_objPrussian.transform;
            tm.parent = m_objChar.tmCache;
            tm.localPosition = Vector3.zero;
            tm.localRotation = Quaternion.identity;
            goPrussian.SetActive(false);
        }
    }

    //* @brief load pet
    /// <param name = "nID">펫 ID</param>
    public void LoadPet(int nID)
    { 
        // data
        LJCSVPet.S_Data data = GSingleton<LJCSVManager>.Inst.pet.GetData(nID);

        // create pet
        GameObject goPet = Instantiate(Resources.Load(data.strPrefab)) as GameObject;
        // LoadPet mirrors LoadChar: it loads the pet prefab from the pet data, puts it on the Pet
        // layer and parents it under the map.
        GCommon.SetLayer(goPet, LayerMask.NameToLayer("Pet"));

        // add pet object
        m_objPet = goPet.AddComponent<LJObjPet>();
        m_objPet.data = data;
        m_objPet.tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
        m_objPet.tmCache.localPosition = Vector3.zero;
    }
    
    //*----------------------------------------------------------------------------*/
	//* @private
	//*----------------------------------------------------------------------------*/
    //* @brief play bgm release
    private void _ReleasePlayBGM()
    {
        // Each track is removed from the sound manager and nulled, so the next PlayBGM creates it
        // again.
        if (null != m_soundBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundBGM);
            m_soundBGM = null;
        }

        if (null != m_soundFeverBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundFeverBGM);
            m_soundFeverBGM = null;
        }

        if (null != m_soundResultBGM)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundResultBGM);
            m_soundResultBGM = null;
        }
    }

    //* @brief pause fx release
    private void _ReleasePauseFX()
    {
        // Releases the pause effect that OnResume created and nulls the field.
        if (null != m_stPauseFX)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stPauseFX);
            m_stPauseFX = null;
        }
    }

    //* @brief start fx release
    private void _ReleaseStartFX()
    {
        if (null != m_stStartFX)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stStartFX);
            m_stStartFX = null;
        }
    }

    //* @brief 실드 패시브 업데이트
    private void _UpdateShieldPassive()
    {
        // 사용 갯수
        if (0 >= shieldPassive)
        {
            // Gives a shield only when a passive shield remains.
            return;
        }

        // 이미 실드가 있음
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
        {
            // Gives no new shield while a Shield buff is still running, so shields do not overlap.
            return;
        }

        // 캐릭터가 없거나 죽음
        if (null == m_objChar ||
            (null != m_objChar && LJObjChar.E_DEATH.Total != GSingletonMono<LJStageManager>.Inst.objChar.deathType))
        {
            // Continues only while the character exists and its deathType equals Total.
            return;
        }

        // 실드 부여
        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shield,
            m_status.shieldTime,
            GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);

        // 실드 감소
        --shieldPassive;
    }

    //* @brief state ready
    private IEnumerator OnReady(E_STATE eState)
    {
        // bgm
        PlayBGM(E_BGM.Normal);

        // 실드 업데이트
        _UpdateShieldPassive();

        // prussian show
        if (null != m_objPrussian)
        {
            // Shows the prussian for the intro.
            m_objPrussian.gameObject.SetActive(true);
        }

		// Hides the in-game rival UI first, so nothing from a previous session stays visible when
		// no rival is chosen.
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().Show(false, GUIBase.E_SHOW_TYPE.Hide);

        // 점수가 있을 때만
        if (0 < GSingletonMono<LJUserManager>.Inst.highScore.nFloor)
        {
            // defualt
            m_isRival = false;

            // rival
            // 25% 확률이면서, 랭크가 1 이상이어야 함, 랭크 목록에 있을 때
            if (LJConfig.RIVAL_RANDOM_VALUE > Random.Range(0, 100) &&
                0 < (GSingletonMono<LJUserManager>.Inst.rank.nRank - 1) && 
                GSingletonMono<LJUserManager>.Inst.rank.listRank.Count > (GSingletonMono<LJUserManager>.Inst.rank.nRank - 1))
            {
                // Reached with a chance of RIVAL_RANDOM_VALUE in 100, since Random.Range(0, 100)
                // yields 0 to 99. It also needs nRank to be at least 2 and index nRank - 1 to
                // exist in listRank; for example, nRank 3 needs at least 3 entries.
                m_isRival = true;

                GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

				GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

                // The intro waits until the rival panel hides itself.
                while (GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().isShow)
                {
                    yield return null;
                }
            }
        }

		if (null != m_objPrussian)
		{
			// In tutorial step 1 the intro waits for other code to set the prussian's motion. In
			// any other step the motion is started here.
			if (1 == GSingletonMono<LJTutorialManager>.Inst.currentID)	// First Lesson.
			{
				while (LJObjETCPrussian.E_MOTION.Total == m_objPrussian.motion)
				{
					yield return null;
				}
			}
			else
			{
				m_objPrussian.motion  = LJObjETCPrussian.E_MOTION.Action;
			}

            // char
            m_objChar.motion = LJObjChar.E_MOTION.Action;

            // Waits until the prussian deactivates itself, then releases the tutorial wait.
            while (m_objPrussian.gameObject.activeSelf)
            {
                yield return null;
            }

            GSingletonMono<LJTutorialManager>.Inst.wait = false;
        }

        // show ready
        GSingletonMono<GUIManager>.Inst.Get<LJUITextReady>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

		// Waits for the ready text to finish before showing the fly text.
		while (GSingletonMono<GUIManager>.Inst.Get<LJUITextReady>().isShow) 
		{
			yield return null;
		}
		
		GSingletonMono<GUIManager>.Inst.Get<LJUITextFly>().Show(true, GUIBase.E_SHOW_TYPE.Hide);

        // A one-second pause before play begins.
        yield return new WaitForSeconds(1.0f);

        // The counters are filled only now. After Reset, shieldPassive is 0, so the
        // _UpdateShieldPassive call at the start of OnReady gives no shield on a fresh start.
        obstacleIgnore = m_status.obstacleIgnore;
         shieldPassive = m_status.shieldPassive;

        // char move
        objChar.state = LJObjChar.E_STATE.Moving;

        // change state
        state = E_STATE.Play;
    }

    //* @brief state play
    private IEnumerator OnPlay(E_STATE eState)
    {
        // Runs once per frame until another state is set, loading floors and checking for a
        // passive shield each time.
        while (fsm.IsEqualState(eState))
        {
            // update map
            GSingletonMono<LJMap>.Inst.LoadFloor();

            // 실드 업데이트
            _UpdateShieldPassive();

            yield return null;
        }
    }   

    //* @brief state game over
    private IEnumerator OnGameOver(E_STATE eState)
    {
        // Switches to the result music and shows the relay panel, then idles until outside code
        // sets the next state.
        PlayBGM(E_BGM.Result);
        GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
        
        while (fsm.IsEqualState(eState))
        {
            yield return null;
        }
    }

    //* @brief state revive
    private IEnumerator OnRevive(E_STATE eState)
    {
        // bgm
        PlayBGM(E_BGM.Normal);

        // revive
        objChar.Revive();

        // Waits one frame after Revive before returning to Play.
        yield return null;

        // change state
        state = E_STATE.Play;
    }

    //* @brief state resume
    private IEnumerator OnResume(E_STATE eState)
    {
        // fx
        m_stPauseFX = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_UI_Pause", objChar.tmCache);

        // Holds in Resume until the pause effect stops playing, then returns to Play.
        while (m_stPauseFX.isPlaying)
        {
            yield return null;
        }

        // change state
        state = E_STATE.Play;
    }

    //* @brief 과일 생성 여부
    /// <param name = "nFloorID">바닥 ID</param>
    public bool IsCreateFruitItem(int nFloorID)
    { 
        // True only for the one scheduled floor. Floors below the minimum never match, and the
        // schedule moves only when UpdateFruit is called.
        if (LJConfig.MIN_CHALLENGE_FLOOR > nFloorID)
            return false;

        if (m_nCreateFruitFloorID == nFloorID)
            return true;
        
        return false;
    }

    //* @brief 랜덤 박스 생성 여부
    /// <param name = "nFloorID">바닥 ID</param>
    public bool IsCreateRandomBox(int nFloorID)
    { 
        // True only when nFloorID is at least MIN_RANDOMBOX_FLOOR and equals the current target.
        // UpdateRandomBox must run to move the target on.
        if (LJConfig.MIN_RANDOMBOX_FLOOR > nFloorID)
            return false;

        if (m_nCreateRandomBoxFloorID == nFloorID)
            return true;
        
        return false;
    }

    //* @brief 점프 업 생성 여부
    /// <param name = "nFloorID">바닥 ID</param>
    public bool IsCreateMegaJump(int nFloorID)
    { 
        // True only when nFloorID is at least MIN_MEGAJUMP_FLOOR and equals the current target.
        // UpdateMegaJump must run to move the target on.
        if (LJConfig.MIN_MEGAJUMP_FLOOR > nFloorID)
            return false;

        if (m_nCreateMegaJumpFloorID == nFloorID)
            return true;

        return false;
    }
}
