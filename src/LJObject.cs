/*
 * Holds the base behaviour for map objects and items. It caches the transform, builds single-layer
 * raycast masks in Awake, and measures each frame how far the object lies from the map camera and
 * on which side of its scroll direction. Objects far enough behind are destroyed, and a running
 * invulnerability time blinks the renderer until it reaches zero. Destroy hands the object back to
 * the map and resets its per-use state.
 */
using UnityEngine;

public class LJObject : MonoBehaviour
{
    public enum E_LAYER_MASK
    {
        Player,
        Pet,
        Wall,
        Ground,
        Item,
        Obstacle,

        Total,
    }
    public enum E_OBJ_TYPE
    {
        Ground,
        Wall,
        Item,
        Obstacle,
        ObstacleMoveFloor,
        Bullet,
        Character,
        Pet,

        Total,
    }

    private Transform m_tmCache;
    /// <summary>
    /// Each entry is a one-bit mask for a single named layer, indexed by E_LAYER_MASK and filled in
    /// Awake.
    /// </summary>
    protected int[] m_nLayerMask = new int[(int)E_LAYER_MASK.Total];

    private GColliderCast m_colliderCast;
    private GMaterial m_material;

    private float m_fUnbeatableTime = 0;

    protected int m_nFloorID = 0;
    protected bool m_IsChanged = false;

    /// <summary>
    /// These are recomputed each Update; subclasses read them to decide on quake or removal.
    /// </summary>
    protected float cameraDot { get; set; }
    protected float cameraDistance { get; set; }

    public Transform tmCache { get { if(null == m_tmCache) { m_tmCache = transform; } return m_tmCache; } }
    /// <summary>
    /// GetComponent runs on every access, and the component is added only when it is missing.
    /// </summary>
    public GColliderCast colliderCast { get { if (null == (m_colliderCast = gameObject.GetComponent<GColliderCast>())) { m_colliderCast = gameObject.AddComponent<GColliderCast>(); } return m_colliderCast; } }
    public GMaterial material { get { if (null == (m_material = gameObject.GetComponent<GMaterial>())) { m_material = gameObject.AddComponent<GMaterial>(); } return m_material; } }

    public float unbeatableTime 
    {
        get { return m_fUnbeatableTime; }
        set 
        { 
            m_fUnbeatableTime = value;
            // Reaching zero or less clamps the value to 0 and turns the renderer back on, so
            // blinking always ends with the object visible.
            if(0 >= m_fUnbeatableTime)
            {
                m_fUnbeatableTime = 0;
                material.enabledRenderer = true;
            }
        }
    }

    public virtual int floorID { get { return m_nFloorID; } set { m_nFloorID = value; }}

    public virtual float destroyDistance
    {
        get { return LJConfig.DESTROY_DISTANCE_OBJECT; }
    }

    public virtual E_OBJ_TYPE objType
    {
        get { return E_OBJ_TYPE.Total; }
    }

    public virtual bool changed
    {
        get
        {
            return m_IsChanged;
        }
        set
        {
            // Only a real change acts: true hides the object and false shows it again.
            if (value != m_IsChanged)
            {
                m_IsChanged = value;
                if (true == value)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }


    public virtual void Awake()
    {
        m_nLayerMask[(int)E_LAYER_MASK.Player] = (1 << LayerMask.NameToLayer("Player"));
        m_nLayerMask[(int)E_LAYER_MASK.Pet] = (1 << LayerMask.NameToLayer("Pet"));
        m_nLayerMask[(int)E_LAYER_MASK.Wall] = (1 << LayerMask.NameToLayer("Wall"));
        m_nLayerMask[(int)E_LAYER_MASK.Ground] = (1 << LayerMask.NameToLayer("Ground"));
        m_nLayerMask[(int)E_LAYER_MASK.Item] = (1 << LayerMask.NameToLayer("Item"));
        m_nLayerMask[(int)E_LAYER_MASK.Obstacle] = (1 << LayerMask.NameToLayer("Obstacle"));
    }
    public virtual void Update()
    {
        Vector3 vFrom = tmCache.position;
        Vector3 vTo = GSingletonMono<LJStageManager>.Inst.mapCamera.tmCache.localPosition;
        Vector3 vDir = vFrom - vTo;

        cameraDistance = vDir.magnitude;
        // The dot uses the normalized offset, so it lies between -1 and 1; a negative value means
        // the object is behind the scroll direction.
        cameraDot = Vector3.Dot(vDir.normalized, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir);

        if (0 > cameraDot)
        {
            // Removal needs both conditions, so an object far ahead of the camera is kept.
            if (destroyDistance < cameraDistance)
            {
                Destroy();
            }
        }

        if(0 < unbeatableTime)
        {
            // The renderer toggles every frame; for example a time of 0.5 with a delta of 0.02
            // blinks for about 25 frames, then the setter shows it again.
            material.enabledRenderer = !material.enabledRenderer;
            unbeatableTime -= Time.smoothDeltaTime;
        }
    }

    public virtual void Destroy()
    {
        GSingletonMono<LJMap>.Inst.RemoveObject(this);
        cameraDot = 0;
        // This goes through the setter, so the renderer is re-enabled, while the changed flag is
        // cleared directly without changing the active state.
        unbeatableTime = 0;
        m_IsChanged = false;
    }
}
