/*
 * Loads the obstacle table, turning each CSV row into an S_Data of prefab, movement, bullet,
 * pattern, alert, landing effect and sound data, held in a dictionary by id. The constructor
 * registers OnCallback with the GCSVParser base through SetCallback. OnCallback reads the columns
 * one by one and adds the row, and GetData and hashData serve lookups. Release empties the
 * dictionary, and it has to run before the same table is parsed again, because an id already
 * present cannot be added twice.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   장애물<br/>
/// Columns: id, name, prefab, floor_moving, bullet_id, move_pattern_id, alert_id, effect_landing, sound_landing, ignore, sound_destruction, sound_hit, death_type, item_change_id.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVObstacle : GCSVParser
{
    /// <summary>
    /// death_type column: how the character dies on hitting this obstacle.
    /// </summary>
    public enum E_DEATH_TYPE
    {
        /// <summary>
        /// Members count up from 0 by the implicit rule, so death_type 3 reads as Up, 4 as Fall and
        /// 5 as window. An integer outside 0..5 is still cast and stored.
        /// </summary>
        Normal = 0,
        Obstacle_Plant_Left,
        Obstacle_Plant_Rigth,
        Up,
        Fall,
        window,
    }

    /// <summary>
    /// A default S_Data holds thirteen null wrapper fields, and the properties fill them in on
    /// demand.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvPrefab;
        /// <summary>
        /// Two columns, floor_moving and ignore, are kept as bools, read through GetItem_Bool of
        /// the base.
        /// </summary>
        private GCryptValue<bool> cvFloorMoving;
        private GCryptValue<int> cvBulletID;
        private GCryptValue<int> cvMovePatternID;
        private GCryptValue<int> cvAlertID;
        private GCryptValue<string> cvEffectLanding;
        private GCryptValue<string> cvSoundLanding;
        private GCryptValue<bool> cvIgnore;
        private GCryptValue<string> cvSoundDestruction;
        private GCryptValue<string> cvSoundHit;
        private GCryptValue<int> cvDeathType;
        private GCryptValue<int> cvItemChangeID;

        /// <summary>
        /// Each getter and setter first creates its GCryptValue if the field is still null, so a
        /// row made with new S_Data can be read without a null check.
        /// </summary>
        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public bool IsFloorMoving { get { if (cvFloorMoving == null) { cvFloorMoving = new GCryptValue<bool>(); } return cvFloorMoving.value; } set { if (cvFloorMoving == null) { cvFloorMoving = new GCryptValue<bool>(); } cvFloorMoving.value = value; } }
        public int nBulletID { get { if (cvBulletID == null) { cvBulletID = new GCryptValue<int>(); } return cvBulletID.value; } set { if (cvBulletID == null) { cvBulletID = new GCryptValue<int>(); } cvBulletID.value = value; } }
        public int nMovePatternID { get { if (cvMovePatternID == null) { cvMovePatternID = new GCryptValue<int>(); } return cvMovePatternID.value; } set { if (cvMovePatternID == null) { cvMovePatternID = new GCryptValue<int>(); } cvMovePatternID.value = value; } }
        public int nAlertID { get { if (cvAlertID == null) { cvAlertID = new GCryptValue<int>(); } return cvAlertID.value; } set { if (cvAlertID == null) { cvAlertID = new GCryptValue<int>(); } cvAlertID.value = value; } }
        public string strEffectLanding { get { if (cvEffectLanding == null) { cvEffectLanding = new GCryptValue<string>(); } return cvEffectLanding.value; } set { if (cvEffectLanding == null) { cvEffectLanding = new GCryptValue<string>(); } cvEffectLanding.value = value; } }
        public string strSoundLanding { get { if (cvSoundLanding == null) { cvSoundLanding = new GCryptValue<string>(); } return cvSoundLanding.value; } set { if (cvSoundLanding == null) { cvSoundLanding = new GCryptValue<string>(); } cvSoundLanding.value = value; } }
        public bool IsIgnore { get { if (cvIgnore == null) { cvIgnore = new GCryptValue<bool>(); } return cvIgnore.value; } set { if (cvIgnore == null) { cvIgnore = new GCryptValue<bool>(); } cvIgnore.value = value; } }
        public string strSoundDestruction { get { if (cvSoundDestruction == null) { cvSoundDestruction = new GCryptValue<string>(); } return cvSoundDestruction.value; } set { if (cvSoundDestruction == null) { cvSoundDestruction = new GCryptValue<string>(); } cvSoundDestruction.value = value; } }
        public string strSoundHit { get { if (cvSoundHit == null) { cvSoundHit = new GCryptValue<string>(); } return cvSoundHit.value; } set { if (cvSoundHit == null) { cvSoundHit = new GCryptValue<string>(); } cvSoundHit.value = value; } }
        /// <summary>
        /// eDeathType is kept as an int and cast both ways, so any number from the file survives a
        /// round trip, whether it has a name or not.
        /// </summary>
        public E_DEATH_TYPE eDeathType { get { if (cvDeathType == null) { cvDeathType = new GCryptValue<int>(); } return (E_DEATH_TYPE)cvDeathType.value; } set { if (cvDeathType == null) { cvDeathType = new GCryptValue<int>(); } cvDeathType.value = (int)value; } }
        public int nItemChangeID { get { if (cvItemChangeID == null) { cvItemChangeID = new GCryptValue<int>(); } return cvItemChangeID.value; } set { if (cvItemChangeID == null) { cvItemChangeID = new GCryptValue<int>(); } cvItemChangeID.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    /// <summary>
    /// The dictionary is created before SetCallback so that OnCallback always has somewhere to put
    /// rows once parsing begins.
    /// </summary>
    public LJCSVObstacle()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVObstacle()
    {
        Release();
    }

    /// <summary>
    /// Calls the base first, then drops every row. After that, GetData answers every id with a
    /// default row until the table is parsed again.
    /// </summary>
    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        // Each call starts from a new value whose wrappers are created by the setters below, so
        // rows share no wrapper objects.
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.IsFloorMoving = GetItem_Bool(hashValue, "floor_moving");
        data.nBulletID = GetItem_Int(hashValue, "bullet_id");
        data.nMovePatternID = GetItem_Int(hashValue, "move_pattern_id");
        data.nAlertID = GetItem_Int(hashValue, "alert_id");
        data.strEffectLanding = GetItem_Str(hashValue, "effect_landing");
        data.strSoundLanding = GetItem_Str(hashValue, "sound_landing");
        data.IsIgnore = GetItem_Bool(hashValue, "ignore");
        data.strSoundDestruction = GetItem_Str(hashValue, "sound_destruction");
        data.strSoundHit = GetItem_Str(hashValue, "sound_hit");
        // death_type goes through GetItem_Int and a cast; for example, 1 gives
        // Obstacle_Plant_Left.
        data.eDeathType = (E_DEATH_TYPE)GetItem_Int(hashValue, "death_type");
        data.nItemChangeID = GetItem_Int(hashValue, "item_change_id");

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다. An unknown id gives a default row (id 0) rather than null.
    /// </summary>
    public S_Data GetData(int nID)
    {
        S_Data data;
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        // A miss is not added to the dictionary, so a later parse can still add that id.
        return new S_Data();
    }
}
/// @}
