/*
 * Holds the obstacle-warning table. Each row the base parser reads reaches OnCallback as a map
 * from column name to text; OnCallback turns it into an S_Data and files it under its id. GetData
 * then looks a row up by id and returns the struct by value. Release, which the finalizer also
 * runs, clears the base parser's state and then the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   장애물 경고 표시<br/>
/// Columns: id, prefab, type, pos_x, pos_y, pos_z, rot_x, rot_y, rot_z, sound, duration, delay.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVAlert : GCSVParser
{
    /// <summary>
    /// type column: 0 = placed in the world at the obstacle, 1 = on the screen, 2 = on the screen at
    /// the obstacle's world x.
    /// </summary>
    public enum E_TYPE
    {
        /// <summary>
        /// These numbers must match the type column, because OnCallback casts the column's int
        /// straight to this enum; a number with no name here is kept as an unnamed value, not
        /// rejected.
        /// </summary>
        World = 0,
        Screen,
        Screen_XWorld,
    }

    /// <summary>
    /// A struct made with new S_Data() starts with every holder null, so each accessor creates its
    /// holder on first get or set instead of failing.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<int> cvType;
        private GCryptValue<string> cvSound;
        private GCryptValue<float> cvDuration;
        private GCryptValue<float> cvDelay;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        /// <summary>
        /// Position and rotation are plain fields, not properties, so OnCallback can set their x, y
        /// and z one at a time on its local copy.
        /// </summary>
        public Vector3 vPos;
        public Vector3 vRot;
        public string strSound { get { if (cvSound == null) { cvSound = new GCryptValue<string>(); } return cvSound.value; } set { if (cvSound == null) { cvSound = new GCryptValue<string>(); } cvSound.value = value; } }
        public float fDuration { get { if (cvDuration == null) { cvDuration = new GCryptValue<float>(); } return cvDuration.value; } set { if (cvDuration == null) { cvDuration = new GCryptValue<float>(); } cvDuration.value = value; } }
        public float fDelay { get { if (cvDelay == null) { cvDelay = new GCryptValue<float>(); } return cvDelay.value; } set { if (cvDelay == null) { cvDelay = new GCryptValue<float>(); } cvDelay.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;

    public LJCSVAlert()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVAlert()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.vPos.x = GetItem_Float(hashValue, "pos_x");
        data.vPos.y = GetItem_Float(hashValue, "pos_y");
        data.vPos.z = GetItem_Float(hashValue, "pos_z");
        data.vRot.x = GetItem_Float(hashValue, "rot_x");
        data.vRot.y = GetItem_Float(hashValue, "rot_y");
        data.vRot.z = GetItem_Float(hashValue, "rot_z");
        data.strSound = GetItem_Str(hashValue, "sound");
        data.fDuration = GetItem_Float(hashValue, "duration");
        data.fDelay = GetItem_Float(hashValue, "delay");

        // A second row with the same id makes Dictionary.Add throw, so ids must be unique within
        // the file.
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

        return new S_Data();
    }
}
/// @}
