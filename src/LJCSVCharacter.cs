/*
 * Turns character CSV rows into S_Data objects kept by id. The constructor registers OnCallback
 * with the GCSVParser base, and each call reads one row's column map through the base's GetItem_*
 * helpers. Each row also fills two S_FX sets: one from the plain columns and one from the same
 * names with a "fever_" prefix. It also gets an LJStatus from the static GetStatus, which other
 * parsers can call with themselves as the reader. Every scalar sits behind a GCryptValue wrapper
 * created on first access. GetData hands out the stored object or a throwaway default, and Release
 * empties the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   캐릭터<br/>
/// Columns: id, name, info, info_sub, texture, price_type, price, cash, limit_floor, color_r, color_g, color_b, prefab, ui_prefab, sound_lobby, sound_shop, sound_result, magnet_all_item, sound_size_up, effect_size_up, sound_size_down, effect_size_down, fever_scale_rate, shield_fx_parent, model_fever_normal, model_fever_shield, model_fever_shadow, effect_start_dash, sound_jump_start_dash, effect_last_dash, sound_jump_last_dash, sound_jump_rivive, effect_jump_rivive, effect_run_shield, effect_run_shadow, sound_run_shield, sound_run_shadow, sound_death, speed, angle_x, angle_y, angle_z, pos_z, gravity,
/// effect_jump_normal, sound_jump_normal, effect_jump_sp, sound_jump_super, effect_jump_mega, sound_jump_mega, effect_jump_turn, sound_jump_turn, effect_run, sound_run, sound_landing (normal) and the same eleven with a "fever_" prefix (fever),
/// and the status columns magnet_time, super_star_rate, giant_time, shadow_time, shield_time, score_rate, gold_rate, exp_rate, change_item_time, spring_time, jump_normal_floor, jump_super_floor, jump_mega_floor, jump_super_gold, jump_mega_gold_rate, obstacle_ignore, shield_passive, fever_time.
/// price_type: 0 Cash (donuts), 1 Limit (free at limit_floor, or gold), 2 Gold, 3 FaceBook (login).
/// Colors are 0-255.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVCharacter : GCSVParser
{
    /// <summary>
    /// Held as an int behind eType. Casting a price_type number outside 0 to 3 still succeeds and
    /// yields an unnamed value, so code that switches on it needs a fallback branch.
    /// </summary>
    public enum E_PRICE_TYPE
    {
        /// <summary>
        /// Only Cash is numbered explicitly. The others take 1, 2 and 3 by position, so reordering
        /// or inserting members changes how existing CSV numbers are read.
        /// </summary>
        Cash = 0,
        Limit,
        Gold,
        FaceBook,
    }

    /// <summary>
    /// Value given to the animators' int parameter "JumpType".
    /// </summary>
    public enum E_JUMP_TYPE
    {
        /// <summary>
        /// Super and SuperTurn take 1 and 2 by position, so inserting or reordering members shifts
        /// the numbers any consumer receives.
        /// </summary>
        Normal = 0,
        Super,
        SuperTurn,
    }

    /// <summary>
    /// Jump/run effects and sounds; stFX[0] is used normally and stFX[1] in fever.
    /// </summary>
    public struct S_FX
    {
        private GCryptValue<string> cvEffectJumpNormal;
        private GCryptValue<string> cvSoundJumpNormal;
        private GCryptValue<string> cvEffectJumpSP;
        private GCryptValue<string> cvSoundJumpSuper;
        private GCryptValue<string> cvEffectJumpMega;
        private GCryptValue<string> cvSoundJumpMega;
        private GCryptValue<string> cvEffectJumpTurn;
        private GCryptValue<string> cvSoundJumpTurn;
        private GCryptValue<string> cvEffectRun;
        private GCryptValue<string> cvSoundRun;
        private GCryptValue<string> cvSoundLanding;

        /// <summary>
        /// Each getter creates its wrapper if absent before reading, so even reading a property of
        /// a default S_FX allocates a wrapper.
        /// </summary>
        public string strEffectJumpNormal { get { if (cvEffectJumpNormal == null) { cvEffectJumpNormal = new GCryptValue<string>(); } return cvEffectJumpNormal.value; } set { if (cvEffectJumpNormal == null) { cvEffectJumpNormal = new GCryptValue<string>(); } cvEffectJumpNormal.value = value; } }
        public string strSoundJumpNormal { get { if (cvSoundJumpNormal == null) { cvSoundJumpNormal = new GCryptValue<string>(); } return cvSoundJumpNormal.value; } set { if (cvSoundJumpNormal == null) { cvSoundJumpNormal = new GCryptValue<string>(); } cvSoundJumpNormal.value = value; } }
        public string strEffectJumpSP { get { if (cvEffectJumpSP == null) { cvEffectJumpSP = new GCryptValue<string>(); } return cvEffectJumpSP.value; } set { if (cvEffectJumpSP == null) { cvEffectJumpSP = new GCryptValue<string>(); } cvEffectJumpSP.value = value; } }
        public string strSoundJumpSuper { get { if (cvSoundJumpSuper == null) { cvSoundJumpSuper = new GCryptValue<string>(); } return cvSoundJumpSuper.value; } set { if (cvSoundJumpSuper == null) { cvSoundJumpSuper = new GCryptValue<string>(); } cvSoundJumpSuper.value = value; } }
        public string strEffectJumpMega { get { if (cvEffectJumpMega == null) { cvEffectJumpMega = new GCryptValue<string>(); } return cvEffectJumpMega.value; } set { if (cvEffectJumpMega == null) { cvEffectJumpMega = new GCryptValue<string>(); } cvEffectJumpMega.value = value; } }
        public string strSoundJumpMega { get { if (cvSoundJumpMega == null) { cvSoundJumpMega = new GCryptValue<string>(); } return cvSoundJumpMega.value; } set { if (cvSoundJumpMega == null) { cvSoundJumpMega = new GCryptValue<string>(); } cvSoundJumpMega.value = value; } }
        public string strEffectJumpTurn { get { if (cvEffectJumpTurn == null) { cvEffectJumpTurn = new GCryptValue<string>(); } return cvEffectJumpTurn.value; } set { if (cvEffectJumpTurn == null) { cvEffectJumpTurn = new GCryptValue<string>(); } cvEffectJumpTurn.value = value; } }
        public string strSoundJumpTurn { get { if (cvSoundJumpTurn == null) { cvSoundJumpTurn = new GCryptValue<string>(); } return cvSoundJumpTurn.value; } set { if (cvSoundJumpTurn == null) { cvSoundJumpTurn = new GCryptValue<string>(); } cvSoundJumpTurn.value = value; } }
        public string strEffectRun { get { if (cvEffectRun == null) { cvEffectRun = new GCryptValue<string>(); } return cvEffectRun.value; } set { if (cvEffectRun == null) { cvEffectRun = new GCryptValue<string>(); } cvEffectRun.value = value; } }
        public string strSoundRun { get { if (cvSoundRun == null) { cvSoundRun = new GCryptValue<string>(); } return cvSoundRun.value; } set { if (cvSoundRun == null) { cvSoundRun = new GCryptValue<string>(); } cvSoundRun.value = value; } }
        public string strSoundLanding { get { if (cvSoundLanding == null) { cvSoundLanding = new GCryptValue<string>(); } return cvSoundLanding.value; } set { if (cvSoundLanding == null) { cvSoundLanding = new GCryptValue<string>(); } cvSoundLanding.value = value; } }
    }

    /// <summary>
    /// A class, not a struct: the character keeps a reference that starts as null.
    /// </summary>
    public class S_Data
    {
        /// <summary>
        /// Every scalar column is held in its own GCryptValue, left null until its property is
        /// first read or written.
        /// </summary>
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvInfo;
        private GCryptValue<string> cvInfoSub;
        private GCryptValue<string> cvTexture;
        /// <summary>
        /// price_type is kept as an int here; eType converts it to and from the enum.
        /// </summary>
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvPrice;
        private GCryptValue<int> cvCash;
        private GCryptValue<int> cvLimitFloor;
        /// <summary>
        /// The color channels hold the CSV numbers unchanged; nothing in this class scales them.
        /// </summary>
        private GCryptValue<float> cvColorR;
        private GCryptValue<float> cvColorG;
        private GCryptValue<float> cvColorB;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<string> cvUIPrefab;
        private GCryptValue<string> cvSoundLobby;
        private GCryptValue<string> cvSoundShop;
        private GCryptValue<string> cvSoundResult;
        private GCryptValue<bool> cvMagnetAllItem;
        private GCryptValue<string> cvSoundSizeUp;
        private GCryptValue<string> cvEffectSizeUp;
        private GCryptValue<string> cvSoundSizeDown;
        private GCryptValue<string> cvEffectSizeDown;
        private GCryptValue<float> cvFeverScaleRate;
        private GCryptValue<string> cvShieldFXParent;
        /// <summary>
        /// The three fever model numbers are plain ints from the CSV, and nothing here checks their
        /// range.
        /// </summary>
        private GCryptValue<int> cvModelFeverNormal;
        private GCryptValue<int> cvModelFeverShield;
        private GCryptValue<int> cvModelFeverShadow;
        private GCryptValue<string> cvEffectStartDash;
        private GCryptValue<string> cvSoundJumpStartDash;
        private GCryptValue<string> cvEffectLastDash;
        private GCryptValue<string> cvSoundJumpLastDash;
        private GCryptValue<string> cvSoundJumpRevive;
        private GCryptValue<string> cvEffectJumpRevive;
        private GCryptValue<string> cvEffectRunShield;
        private GCryptValue<string> cvEffectRunShadow;
        private GCryptValue<string> cvSoundRunShield;
        private GCryptValue<string> cvSoundRunShadow;
        private GCryptValue<string> cvSoundDeath;
        private GCryptValue<float> cvSpeed;
        private GCryptValue<float> cvPosZ;
        private GCryptValue<float> cvGravity;

        /// <summary>
        /// Length 2 is fixed when the object is built and drives the loop in OnCallback. Index 0
        /// takes the unprefixed columns and index 1 the "fever_" ones. Any extra index would also
        /// read the "fever_" columns.
        /// </summary>
        public S_FX[] stFX = new S_FX[2];
        /// <summary>
        /// Bonus totals read from the status columns; created on first read, so a default row
        /// adds nothing.
        /// </summary>
        private LJStatus m_status;
        /// <summary>
        /// Setting null is allowed: the next read replaces it with a new LJStatus.
        /// </summary>
        public LJStatus status { get { if (m_status == null) { m_status = new LJStatus(); } return m_status; } set { m_status = value; } }

        /// <summary>
        /// This is the accessor pattern every wrapped property uses: create the wrapper if it is
        /// null, then read or write its value. A getter therefore allocates on the first read.
        /// </summary>
        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strInfo { get { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } return cvInfo.value; } set { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } cvInfo.value = value; } }
        public string strInfoSub { get { if (cvInfoSub == null) { cvInfoSub = new GCryptValue<string>(); } return cvInfoSub.value; } set { if (cvInfoSub == null) { cvInfoSub = new GCryptValue<string>(); } cvInfoSub.value = value; } }
        public string strTexture { get { if (cvTexture == null) { cvTexture = new GCryptValue<string>(); } return cvTexture.value; } set { if (cvTexture == null) { cvTexture = new GCryptValue<string>(); } cvTexture.value = value; } }
        /// <summary>
        /// The getter casts the stored int to E_PRICE_TYPE and the setter stores (int)value, so any
        /// int round-trips, even one with no named member.
        /// </summary>
        public E_PRICE_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_PRICE_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nPrice { get { if (cvPrice == null) { cvPrice = new GCryptValue<int>(); } return cvPrice.value; } set { if (cvPrice == null) { cvPrice = new GCryptValue<int>(); } cvPrice.value = value; } }
        public int nCash { get { if (cvCash == null) { cvCash = new GCryptValue<int>(); } return cvCash.value; } set { if (cvCash == null) { cvCash = new GCryptValue<int>(); } cvCash.value = value; } }
        public int nLimitFloor { get { if (cvLimitFloor == null) { cvLimitFloor = new GCryptValue<int>(); } return cvLimitFloor.value; } set { if (cvLimitFloor == null) { cvLimitFloor = new GCryptValue<int>(); } cvLimitFloor.value = value; } }
        public float fColorR { get { if (cvColorR == null) { cvColorR = new GCryptValue<float>(); } return cvColorR.value; } set { if (cvColorR == null) { cvColorR = new GCryptValue<float>(); } cvColorR.value = value; } }
        public float fColorG { get { if (cvColorG == null) { cvColorG = new GCryptValue<float>(); } return cvColorG.value; } set { if (cvColorG == null) { cvColorG = new GCryptValue<float>(); } cvColorG.value = value; } }
        public float fColorB { get { if (cvColorB == null) { cvColorB = new GCryptValue<float>(); } return cvColorB.value; } set { if (cvColorB == null) { cvColorB = new GCryptValue<float>(); } cvColorB.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public string strUIPrefab { get { if (cvUIPrefab == null) { cvUIPrefab = new GCryptValue<string>(); } return cvUIPrefab.value; } set { if (cvUIPrefab == null) { cvUIPrefab = new GCryptValue<string>(); } cvUIPrefab.value = value; } }
        public string strSoundLobby { get { if (cvSoundLobby == null) { cvSoundLobby = new GCryptValue<string>(); } return cvSoundLobby.value; } set { if (cvSoundLobby == null) { cvSoundLobby = new GCryptValue<string>(); } cvSoundLobby.value = value; } }
        public string strSoundShop { get { if (cvSoundShop == null) { cvSoundShop = new GCryptValue<string>(); } return cvSoundShop.value; } set { if (cvSoundShop == null) { cvSoundShop = new GCryptValue<string>(); } cvSoundShop.value = value; } }
        public string strSoundResult { get { if (cvSoundResult == null) { cvSoundResult = new GCryptValue<string>(); } return cvSoundResult.value; } set { if (cvSoundResult == null) { cvSoundResult = new GCryptValue<string>(); } cvSoundResult.value = value; } }
        /// <summary>
        /// magnet_all_item is read through GetItem_Bool, which decides what text counts as true.
        /// </summary>
        public bool IsMagnetAllItem { get { if (cvMagnetAllItem == null) { cvMagnetAllItem = new GCryptValue<bool>(); } return cvMagnetAllItem.value; } set { if (cvMagnetAllItem == null) { cvMagnetAllItem = new GCryptValue<bool>(); } cvMagnetAllItem.value = value; } }
        public string strSoundSizeUp { get { if (cvSoundSizeUp == null) { cvSoundSizeUp = new GCryptValue<string>(); } return cvSoundSizeUp.value; } set { if (cvSoundSizeUp == null) { cvSoundSizeUp = new GCryptValue<string>(); } cvSoundSizeUp.value = value; } }
        public string strEffectSizeUp { get { if (cvEffectSizeUp == null) { cvEffectSizeUp = new GCryptValue<string>(); } return cvEffectSizeUp.value; } set { if (cvEffectSizeUp == null) { cvEffectSizeUp = new GCryptValue<string>(); } cvEffectSizeUp.value = value; } }
        public string strSoundSizeDown { get { if (cvSoundSizeDown == null) { cvSoundSizeDown = new GCryptValue<string>(); } return cvSoundSizeDown.value; } set { if (cvSoundSizeDown == null) { cvSoundSizeDown = new GCryptValue<string>(); } cvSoundSizeDown.value = value; } }
        public string strEffectSizeDown { get { if (cvEffectSizeDown == null) { cvEffectSizeDown = new GCryptValue<string>(); } return cvEffectSizeDown.value; } set { if (cvEffectSizeDown == null) { cvEffectSizeDown = new GCryptValue<string>(); } cvEffectSizeDown.value = value; } }
        public float fFeverScaleRate { get { if (cvFeverScaleRate == null) { cvFeverScaleRate = new GCryptValue<float>(); } return cvFeverScaleRate.value; } set { if (cvFeverScaleRate == null) { cvFeverScaleRate = new GCryptValue<float>(); } cvFeverScaleRate.value = value; } }
        public string strShieldFXParent { get { if (cvShieldFXParent == null) { cvShieldFXParent = new GCryptValue<string>(); } return cvShieldFXParent.value; } set { if (cvShieldFXParent == null) { cvShieldFXParent = new GCryptValue<string>(); } cvShieldFXParent.value = value; } }
        public int nModelFeverNormal { get { if (cvModelFeverNormal == null) { cvModelFeverNormal = new GCryptValue<int>(); } return cvModelFeverNormal.value; } set { if (cvModelFeverNormal == null) { cvModelFeverNormal = new GCryptValue<int>(); } cvModelFeverNormal.value = value; } }
        public int nModelFeverShield { get { if (cvModelFeverShield == null) { cvModelFeverShield = new GCryptValue<int>(); } return cvModelFeverShield.value; } set { if (cvModelFeverShield == null) { cvModelFeverShield = new GCryptValue<int>(); } cvModelFeverShield.value = value; } }
        public int nModelFeverShadow { get { if (cvModelFeverShadow == null) { cvModelFeverShadow = new GCryptValue<int>(); } return cvModelFeverShadow.value; } set { if (cvModelFeverShadow == null) { cvModelFeverShadow = new GCryptValue<int>(); } cvModelFeverShadow.value = value; } }
        public string strEffectStartDash { get { if (cvEffectStartDash == null) { cvEffectStartDash = new GCryptValue<string>(); } return cvEffectStartDash.value; } set { if (cvEffectStartDash == null) { cvEffectStartDash = new GCryptValue<string>(); } cvEffectStartDash.value = value; } }
        public string strSoundJumpStartDash { get { if (cvSoundJumpStartDash == null) { cvSoundJumpStartDash = new GCryptValue<string>(); } return cvSoundJumpStartDash.value; } set { if (cvSoundJumpStartDash == null) { cvSoundJumpStartDash = new GCryptValue<string>(); } cvSoundJumpStartDash.value = value; } }
        public string strEffectLastDash { get { if (cvEffectLastDash == null) { cvEffectLastDash = new GCryptValue<string>(); } return cvEffectLastDash.value; } set { if (cvEffectLastDash == null) { cvEffectLastDash = new GCryptValue<string>(); } cvEffectLastDash.value = value; } }
        public string strSoundJumpLastDash { get { if (cvSoundJumpLastDash == null) { cvSoundJumpLastDash = new GCryptValue<string>(); } return cvSoundJumpLastDash.value; } set { if (cvSoundJumpLastDash == null) { cvSoundJumpLastDash = new GCryptValue<string>(); } cvSoundJumpLastDash.value = value; } }
        public string strSoundJumpRevive { get { if (cvSoundJumpRevive == null) { cvSoundJumpRevive = new GCryptValue<string>(); } return cvSoundJumpRevive.value; } set { if (cvSoundJumpRevive == null) { cvSoundJumpRevive = new GCryptValue<string>(); } cvSoundJumpRevive.value = value; } }
        public string strEffectJumpRevive { get { if (cvEffectJumpRevive == null) { cvEffectJumpRevive = new GCryptValue<string>(); } return cvEffectJumpRevive.value; } set { if (cvEffectJumpRevive == null) { cvEffectJumpRevive = new GCryptValue<string>(); } cvEffectJumpRevive.value = value; } }
        public string strEffectRunShield { get { if (cvEffectRunShield == null) { cvEffectRunShield = new GCryptValue<string>(); } return cvEffectRunShield.value; } set { if (cvEffectRunShield == null) { cvEffectRunShield = new GCryptValue<string>(); } cvEffectRunShield.value = value; } }
        public string strEffectRunShadow { get { if (cvEffectRunShadow == null) { cvEffectRunShadow = new GCryptValue<string>(); } return cvEffectRunShadow.value; } set { if (cvEffectRunShadow == null) { cvEffectRunShadow = new GCryptValue<string>(); } cvEffectRunShadow.value = value; } }
        public string strSoundRunShield { get { if (cvSoundRunShield == null) { cvSoundRunShield = new GCryptValue<string>(); } return cvSoundRunShield.value; } set { if (cvSoundRunShield == null) { cvSoundRunShield = new GCryptValue<string>(); } cvSoundRunShield.value = value; } }
        public string strSoundRunShadow { get { if (cvSoundRunShadow == null) { cvSoundRunShadow = new GCryptValue<string>(); } return cvSoundRunShadow.value; } set { if (cvSoundRunShadow == null) { cvSoundRunShadow = new GCryptValue<string>(); } cvSoundRunShadow.value = value; } }
        public string strSoundDeath { get { if (cvSoundDeath == null) { cvSoundDeath = new GCryptValue<string>(); } return cvSoundDeath.value; } set { if (cvSoundDeath == null) { cvSoundDeath = new GCryptValue<string>(); } cvSoundDeath.value = value; } }
        public float fSpeed { get { if (cvSpeed == null) { cvSpeed = new GCryptValue<float>(); } return cvSpeed.value; } set { if (cvSpeed == null) { cvSpeed = new GCryptValue<float>(); } cvSpeed.value = value; } }
        /// <summary>
        /// vAngle is a plain field, not a property, so OnCallback can set x, y and z one at a time.
        /// Writing a component through a property that returns a Vector3 would not compile.
        /// </summary>
        public Vector3 vAngle;
        public float fPosZ { get { if (cvPosZ == null) { cvPosZ = new GCryptValue<float>(); } return cvPosZ.value; } set { if (cvPosZ == null) { cvPosZ = new GCryptValue<float>(); } cvPosZ.value = value; } }
        public float fGravity { get { if (cvGravity == null) { cvGravity = new GCryptValue<float>(); } return cvGravity.value; } set { if (cvGravity == null) { cvGravity = new GCryptValue<float>(); } cvGravity.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column; enumeration follows the file's row order (the picker's order).
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVCharacter()
    {
        // The table exists before the callback is registered, so OnCallback always has somewhere
        // to add.
        m_hashData = new Dictionary<int, S_Data>();

        // Registers OnCallback with the base parser; rows reach this class only through it.
        SetCallback(OnCallback);
    }
    ~LJCSVCharacter()
    {
        Release();
    }

    /// <summary>
    /// base.Release runs before the table is cleared. The dictionary object is kept, so hashData
    /// keeps returning the same instance.
    /// </summary>
    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        // A new object per row, so rows never share wrappers, stFX arrays or status objects.
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strName = GetItem_Str(hashValue, "name");
        data.strInfo = GetItem_Str(hashValue, "info");
        data.strInfoSub = GetItem_Str(hashValue, "info_sub");
        data.strTexture = GetItem_Str(hashValue, "texture");
        // The int from price_type is cast to the enum here and back to int in the eType setter.
        // For example, 2 becomes Gold and is stored as 2.
        data.eType = (E_PRICE_TYPE)GetItem_Int(hashValue, "price_type");
        data.nPrice = GetItem_Int(hashValue, "price");
        data.nCash = GetItem_Int(hashValue, "cash");
        data.nLimitFloor = GetItem_Int(hashValue, "limit_floor");
        data.fColorR = GetItem_Float(hashValue, "color_r");
        data.fColorG = GetItem_Float(hashValue, "color_g");
        data.fColorB = GetItem_Float(hashValue, "color_b");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.strUIPrefab = GetItem_Str(hashValue, "ui_prefab");
        data.strSoundLobby = GetItem_Str(hashValue, "sound_lobby");
        data.strSoundShop = GetItem_Str(hashValue, "sound_shop");
        data.strSoundResult = GetItem_Str(hashValue, "sound_result");
        data.IsMagnetAllItem = GetItem_Bool(hashValue, "magnet_all_item");
        data.strSoundSizeUp = GetItem_Str(hashValue, "sound_size_up");
        data.strEffectSizeUp = GetItem_Str(hashValue, "effect_size_up");
        data.strSoundSizeDown = GetItem_Str(hashValue, "sound_size_down");
        data.strEffectSizeDown = GetItem_Str(hashValue, "effect_size_down");
        data.fFeverScaleRate = GetItem_Float(hashValue, "fever_scale_rate");
        data.strShieldFXParent = GetItem_Str(hashValue, "shield_fx_parent");
        // The fever model columns are read as ints, unlike the neighbouring string columns.
        data.nModelFeverNormal = GetItem_Int(hashValue, "model_fever_normal");
        data.nModelFeverShield = GetItem_Int(hashValue, "model_fever_shield");
        data.nModelFeverShadow = GetItem_Int(hashValue, "model_fever_shadow");
        data.strEffectStartDash = GetItem_Str(hashValue, "effect_start_dash");
        data.strSoundJumpStartDash = GetItem_Str(hashValue, "sound_jump_start_dash");
        data.strEffectLastDash = GetItem_Str(hashValue, "effect_last_dash");
        data.strSoundJumpLastDash = GetItem_Str(hashValue, "sound_jump_last_dash");
        // Column names must match the CSV header exactly, including "sound_jump_rivive" and
        // "effect_jump_rivive", even though the properties say Revive.
        data.strSoundJumpRevive = GetItem_Str(hashValue, "sound_jump_rivive");
        data.strEffectJumpRevive = GetItem_Str(hashValue, "effect_jump_rivive");
        data.strEffectRunShield = GetItem_Str(hashValue, "effect_run_shield");
        data.strEffectRunShadow = GetItem_Str(hashValue, "effect_run_shadow");
        data.strSoundRunShield = GetItem_Str(hashValue, "sound_run_shield");
        data.strSoundRunShadow = GetItem_Str(hashValue, "sound_run_shadow");
        data.strSoundDeath = GetItem_Str(hashValue, "sound_death");
        data.fSpeed = GetItem_Float(hashValue, "speed");
        // vAngle's components are written straight into this object's field, which works because
        // S_Data is a class.
        data.vAngle.x = GetItem_Float(hashValue, "angle_x");
        data.vAngle.y = GetItem_Float(hashValue, "angle_y");
        data.vAngle.z = GetItem_Float(hashValue, "angle_z");
        data.fPosZ = GetItem_Float(hashValue, "pos_z");
        data.fGravity = GetItem_Float(hashValue, "gravity");

        // For example, i = 0 reads "effect_jump_normal" into stFX[0], and i = 1 reads
        // "fever_effect_jump_normal" into stFX[1]. The same goes for the other ten columns.
        for (int i = 0; i < data.stFX.Length; ++i)
        {
            // Any index other than 0 gets the "fever_" prefix.
            string strPrefix = (0 == i) ? string.Empty : "fever_";
            // stFX[i] names the array element itself, so each setter updates the stored S_FX
            // rather than a temporary copy.
            data.stFX[i].strEffectJumpNormal = GetItem_Str(hashValue, strPrefix + "effect_jump_normal");
            data.stFX[i].strSoundJumpNormal = GetItem_Str(hashValue, strPrefix + "sound_jump_normal");
            data.stFX[i].strEffectJumpSP = GetItem_Str(hashValue, strPrefix + "effect_jump_sp");
            data.stFX[i].strSoundJumpSuper = GetItem_Str(hashValue, strPrefix + "sound_jump_super");
            data.stFX[i].strEffectJumpMega = GetItem_Str(hashValue, strPrefix + "effect_jump_mega");
            data.stFX[i].strSoundJumpMega = GetItem_Str(hashValue, strPrefix + "sound_jump_mega");
            data.stFX[i].strEffectJumpTurn = GetItem_Str(hashValue, strPrefix + "effect_jump_turn");
            data.stFX[i].strSoundJumpTurn = GetItem_Str(hashValue, strPrefix + "sound_jump_turn");
            data.stFX[i].strEffectRun = GetItem_Str(hashValue, strPrefix + "effect_run");
            data.stFX[i].strSoundRun = GetItem_Str(hashValue, strPrefix + "sound_run");
            data.stFX[i].strSoundLanding = GetItem_Str(hashValue, strPrefix + "sound_landing");
        }

        // Passes this so that GetStatus reads through this parser's GetItem_* methods. The
        // returned object replaces any status created earlier by a read.
        data.status = GetStatus(this, hashValue);

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다. An unknown id gives a new default row, never null.
    /// </summary>
    public S_Data GetData(int nID)
    {
        S_Data data;
        // Returns the stored object itself, so changing its properties changes the table entry for
        // every later caller.
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        // A new object on each miss, never stored in the table. Two misses give two separate
        // instances, and a change to one reaches neither the table nor the other.
        return new S_Data();
    }

    /// <summary>
    /// Reads the status columns (shared by the character, pet and upgrade tables); a missing
    /// column adds 0.
    /// </summary>
    public static LJStatus GetStatus(GCSVParser parser, Dictionary<string, string> hashValue)
    {
        // A new LJStatus on each call, so every row owns its own status object.
        LJStatus status = new LJStatus();
        // The time and rate columns from here to spring_time are read as floats.
        status.magnetTime = parser.GetItem_Float(hashValue, "magnet_time");
        status.superStarRate = parser.GetItem_Float(hashValue, "super_star_rate");
        status.giantTime = parser.GetItem_Float(hashValue, "giant_time");
        status.shadowTime = parser.GetItem_Float(hashValue, "shadow_time");
        status.shieldTime = parser.GetItem_Float(hashValue, "shield_time");
        status.scoreRate = parser.GetItem_Float(hashValue, "score_rate");
        status.goldRate = parser.GetItem_Float(hashValue, "gold_rate");
        status.expRate = parser.GetItem_Float(hashValue, "exp_rate");
        status.changeItemTime = parser.GetItem_Float(hashValue, "change_item_time");
        status.springTime = parser.GetItem_Float(hashValue, "spring_time");
        // The floor, gold, ignore and passive columns are read as ints through GetItem_Int.
        status.jumpNormalFloor = parser.GetItem_Int(hashValue, "jump_normal_floor");
        status.jumpSuperFloor = parser.GetItem_Int(hashValue, "jump_super_floor");
        status.jumpMegaFloor = parser.GetItem_Int(hashValue, "jump_mega_floor");
        status.jumpSuperGold = parser.GetItem_Int(hashValue, "jump_super_gold");
        // jump_mega_gold_rate is read as a float, unlike the int jump columns around it.
        status.jumpMegaGoldRate = parser.GetItem_Float(hashValue, "jump_mega_gold_rate");
        status.obstacleIgnore = parser.GetItem_Int(hashValue, "obstacle_ignore");
        status.shieldPassive = parser.GetItem_Int(hashValue, "shield_passive");
        status.feverTime = parser.GetItem_Float(hashValue, "fever_time");
        // The caller gets a fully filled object; nothing here keeps a reference to it.
        return status;
    }
}
/// @}
