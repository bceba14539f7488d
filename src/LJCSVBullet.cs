/*
 * Turns bullet CSV rows into S_Data values kept by id. The constructor registers OnCallback with
 * the GCSVParser base. Each call gets one row as a column-name to text map and reads it through
 * the base's GetItem_* helpers into a new S_Data. Every scalar except vRotate sits behind a
 * GCryptValue wrapper that its property creates on first use. GetData copies a stored row out, or
 * returns an empty one. Release clears the table, and the finalizer also calls it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   장애물(대포)이 쏘는 총알<br/>
/// Columns: id, name, prefab, speed, distance, rotate_x, rotate_y, rotate_z, dir_rotate, delay, sound_shoot, sound_destruction, sound_hit.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVBullet : GCSVParser
{
    /// <summary>
    /// Each wrapper is created on its first access. Because S_Data is a struct, copies made after
    /// that share the same wrapper objects. Copies made before it each create their own.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<float> cvSpeed;
        private GCryptValue<float> cvDistance;
        private GCryptValue<bool> cvDirRotate;
        private GCryptValue<float> cvDelay;
        private GCryptValue<string> cvSoundShoot;
        private GCryptValue<string> cvSoundDestruction;
        private GCryptValue<string> cvSoundHit;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public float fSpeed { get { if (cvSpeed == null) { cvSpeed = new GCryptValue<float>(); } return cvSpeed.value; } set { if (cvSpeed == null) { cvSpeed = new GCryptValue<float>(); } cvSpeed.value = value; } }
        public float fDistance { get { if (cvDistance == null) { cvDistance = new GCryptValue<float>(); } return cvDistance.value; } set { if (cvDistance == null) { cvDistance = new GCryptValue<float>(); } cvDistance.value = value; } }
        /// <summary>
        /// vRotate is a plain Vector3 rather than a wrapped value, so OnCallback sets its x, y and
        /// z directly.
        /// </summary>
        public Vector3 vRotate;
        public bool IsDirRotate { get { if (cvDirRotate == null) { cvDirRotate = new GCryptValue<bool>(); } return cvDirRotate.value; } set { if (cvDirRotate == null) { cvDirRotate = new GCryptValue<bool>(); } cvDirRotate.value = value; } }
        public float fDelay { get { if (cvDelay == null) { cvDelay = new GCryptValue<float>(); } return cvDelay.value; } set { if (cvDelay == null) { cvDelay = new GCryptValue<float>(); } cvDelay.value = value; } }
        public string strSoundShoot { get { if (cvSoundShoot == null) { cvSoundShoot = new GCryptValue<string>(); } return cvSoundShoot.value; } set { if (cvSoundShoot == null) { cvSoundShoot = new GCryptValue<string>(); } cvSoundShoot.value = value; } }
        public string strSoundDestruction { get { if (cvSoundDestruction == null) { cvSoundDestruction = new GCryptValue<string>(); } return cvSoundDestruction.value; } set { if (cvSoundDestruction == null) { cvSoundDestruction = new GCryptValue<string>(); } cvSoundDestruction.value = value; } }
        public string strSoundHit { get { if (cvSoundHit == null) { cvSoundHit = new GCryptValue<string>(); } return cvSoundHit.value; } set { if (cvSoundHit == null) { cvSoundHit = new GCryptValue<string>(); } cvSoundHit.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVBullet()
    {
        // The table is created before SetCallback, so OnCallback always has a dictionary to add
        // to.
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVBullet()
    {
        Release();
    }

    /// <summary>
    /// Base state is released first, then the table is cleared. The dictionary object itself is
    /// kept, so hashData keeps returning the same instance.
    /// </summary>
    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        // Each row starts from a fresh struct with no wrappers, so every property set below
        // creates that row's own wrapper.
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.fSpeed = GetItem_Float(hashValue, "speed");
        data.fDistance = GetItem_Float(hashValue, "distance");
        // data is a local struct variable, so writing vRotate's components changes it in place
        // before it is copied into the table.
        data.vRotate.x = GetItem_Float(hashValue, "rotate_x");
        data.vRotate.y = GetItem_Float(hashValue, "rotate_y");
        data.vRotate.z = GetItem_Float(hashValue, "rotate_z");
        data.IsDirRotate = GetItem_Bool(hashValue, "dir_rotate");
        data.fDelay = GetItem_Float(hashValue, "delay");
        data.strSoundShoot = GetItem_Str(hashValue, "sound_shoot");
        data.strSoundDestruction = GetItem_Str(hashValue, "sound_destruction");
        data.strSoundHit = GetItem_Str(hashValue, "sound_hit");

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다. An unknown id gives a default row (id 0) rather than null.
    /// </summary>
    public S_Data GetData(int nID)
    {
        S_Data data;
        // The result is a copy of the stored struct, but it holds the same wrappers that
        // OnCallback created. Setting a property on it therefore changes the table entry too,
        // except vRotate, which is copied by value.
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        return new S_Data();
    }
}
/// @}
