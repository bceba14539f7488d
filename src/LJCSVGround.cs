/*
 * Loads the floor-tile table into a map keyed by id and records which row is the fever tile.
 * OnCallback, given to the base parser in the constructor, receives one row at a time as a
 * column-name map, reads it into S_Data and stores it. The fever flag only updates feverID.
 * GetData and hashData read the map afterwards. Release clears the rows but leaves feverID as it
 * is.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   바닥(발판)<br/>
/// Columns: id, name, prefab, theme, fever, type, move_speed_rate, move_inv_speed_rate, drop_speed.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVGround : GCSVParser
{
    /// <summary>
    /// type column: 0 = still, 1 = moves left, 2 = moves right.
    /// </summary>
    public enum E_TYPE
    {
        Normal = 0,
        Left,
        Right,
    }

    /// <summary>
    /// Every property creates its holder on first access, so a default S_Data, such as the one
    /// GetData returns for an unknown id, reads each field from a fresh GCryptValue.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<bool> cvTheme;
        private GCryptValue<int> cvType;
        private GCryptValue<float> cvMoveSpeedRate;
        private GCryptValue<float> cvMoveInvSpeedRate;
        private GCryptValue<float> cvDropSpeed;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public bool IsTheme { get { if (cvTheme == null) { cvTheme = new GCryptValue<bool>(); } return cvTheme.value; } set { if (cvTheme == null) { cvTheme = new GCryptValue<bool>(); } cvTheme.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public float fMoveSpeedRate { get { if (cvMoveSpeedRate == null) { cvMoveSpeedRate = new GCryptValue<float>(); } return cvMoveSpeedRate.value; } set { if (cvMoveSpeedRate == null) { cvMoveSpeedRate = new GCryptValue<float>(); } cvMoveSpeedRate.value = value; } }
        public float fMoveInvSpeedRate { get { if (cvMoveInvSpeedRate == null) { cvMoveInvSpeedRate = new GCryptValue<float>(); } return cvMoveInvSpeedRate.value; } set { if (cvMoveInvSpeedRate == null) { cvMoveInvSpeedRate = new GCryptValue<float>(); } cvMoveInvSpeedRate.value = value; } }
        public float fDropSpeed { get { if (cvDropSpeed == null) { cvDropSpeed = new GCryptValue<float>(); } return cvDropSpeed.value; } set { if (cvDropSpeed == null) { cvDropSpeed = new GCryptValue<float>(); } cvDropSpeed.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;
    /// <summary>
    /// Hands out the dictionary itself, not a copy, so a caller that adds or removes entries
    /// changes the loaded table.
    /// </summary>
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    /// <summary>
    /// Id of the row flagged "fever" (the last one if several); 0 when none is.
    /// </summary>
    public int feverID { get; set; }

    public LJCSVGround()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVGround()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.IsTheme = GetItem_Bool(hashValue, "theme");
        // The type column is cast straight to the enum, so a value outside 0 to 2 still loads, as
        // an unnamed E_TYPE value.
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.fMoveSpeedRate = GetItem_Float(hashValue, "move_speed_rate");
        data.fMoveInvSpeedRate = GetItem_Float(hashValue, "move_inv_speed_rate");
        data.fDropSpeed = GetItem_Float(hashValue, "drop_speed");
        // A row without the flag leaves feverID untouched, so a later plain row never clears it.
        if (GetItem_Bool(hashValue, "fever"))
            feverID = data.nID;

        // Dictionary.Add throws ArgumentException on a repeated id.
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

        // A fresh S_Data is built on each miss and not stored, so the map keeps only loaded rows.
        return new S_Data();
    }
}
/// @}
