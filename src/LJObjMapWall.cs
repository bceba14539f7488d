/*
 * Makes a wall piece for the scrolling map, holding its data, a link to another wall and its theme
 * index. Create takes it from the map pool, adding the component if needed and putting it on the
 * Wall layer, and Destroy clears the link once the base removal has run.
 */
using UnityEngine;

public class LJObjMapWall : LJObject
{
    LJCSVWall.S_Data m_data;
    public LJCSVWall.S_Data data { get { return m_data; } set { m_data = value; } }
    LJObjMapWall m_objWall = null;
    /// <summary>
    /// This is a link to another wall; Destroy clears it.
    /// </summary>
    public LJObjMapWall objWall { get { return m_objWall; } set { m_objWall = value; } }

    int m_nSelTheme;
    public int selTheme { get { return m_nSelTheme; } set { m_nSelTheme = value; } }

    public override E_OBJ_TYPE objType
    {
        get { return E_OBJ_TYPE.Wall; }
    }

    public override float destroyDistance
    {
        // Walls use their own distance behind the camera before they are removed.
        get { return LJConfig.DESTROY_DISTANCE_WALL; }
    }

    public override void Destroy()
    {
        base.Destroy();
        objWall = null;
    }

    public static LJObjMapWall Create(string strPrefab, bool IsTheme, int nSelTheme, bool IsActive)
    {
        // The resource is chosen the same way as for ground: themed names go through the
        // background lookup, and a null from the pool returns null.
        GameObject go = GSingletonMono<LJMap>.Inst.pool.Add((true == IsTheme ? LJMapBG.GetResID(strPrefab, nSelTheme) : strPrefab), false, GSingletonMono<LJMap>.Inst.tmCache);
        if (null == go)
        {
            return null;
        }
        LJObjMapWall wall = go.GetComponent<LJObjMapWall>();
        if (null == wall)
        {
            wall = go.AddComponent<LJObjMapWall>();
        }

        // Walls go on the Wall layer, which the boxes' wall casts search.
        GCommon.SetLayer(go, LayerMask.NameToLayer("Wall"));
        wall.enabled = true;
        wall.selTheme = nSelTheme;
        wall.gameObject.SetActive(IsActive);

        return wall;
    }
}
