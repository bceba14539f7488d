/*
 * Spawns a pooled character for the lobby, shop or result screens from the character CSV row, and
 * gives it the animation and looping sound of that screen. Create looks up the row by ID and takes
 * an instance from the static pool that every instance shares. It attaches or reuses this
 * component, resets the transform and keeps only the first child visible. It then picks a layer
 * and activates the object, and only then sets state, because the state setter reads data for its
 * sound names. Destroy hands the object back to the same pool, and OnDisable releases whatever
 * sound is still held.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------------------------------------------
//  UI表示用キャラクター
//-------------------------------------------------------------------
public class LJObjCharacterUI : MonoBehaviour
{
	//============================================================
	// 定数
	//============================================================
    public enum E_STATE
    {
        Lobby,
        Shop,
        Result,

        /// <summary>
        /// Total has no case in the state setter, so assigning it only drops the earlier sound and
        /// starts nothing.
        /// </summary>
        Total,
    }
	//============================================================
	// 変数
	//============================================================
    static GGameObjectPoolManager g_pool = null;
	Animator							m_animator;
    GSound                              m_sound;
	//============================================================
	// プロパティ
	//============================================================
    public static GGameObjectPoolManager pool
    {
        get {
            if (null == g_pool) { g_pool = new GGameObjectPoolManager(); }
            return g_pool;
        }
    }
    public LJCSVCharacter.S_Data data{ get; set; }
	public Animator animator
	{
		get
		{
			// Searched once and cached; GetComponentInChildren also checks this object, and a null
			// result is searched for again on the next access.
			if( null == m_animator ){ m_animator = GetComponentInChildren< Animator >(); }
			return m_animator;
		}
	}
    /// <summary>
    /// Each state fires its animation trigger and starts its sound, removing the earlier sound
    /// first.
    /// </summary>
    public E_STATE state
    {
        set
        {
            GSingletonMono< GSoundManager >.Inst.Remove( m_sound );
            switch( value )
            {
            case E_STATE.Lobby:
                animator.SetTrigger( "Lobby" );
                m_sound = GSingletonMono< GSoundManager >.Inst.Add( data.strSoundLobby );
                break;
            
            case E_STATE.Shop:
                animator.SetTrigger( "Shop" );
                m_sound = GSingletonMono< GSoundManager >.Inst.Add( data.strSoundShop );
                break;
            
            case E_STATE.Result:
                animator.SetTrigger( "Result" );
                m_sound = GSingletonMono< GSoundManager >.Inst.Add( data.strSoundResult );
                break;
            }
        }
    }
    //============================================================
    // Unity  フック関数
    //============================================================
    void OnDisable()
    {
        if( null != m_sound )
        {
            // Removal is skipped when the manager singleton reports it is not valid, but the
            // reference is cleared either way, so a later disable or state change does not remove
            // it again.
            if( GSingletonMono< GSoundManager >.IsValid() )
            {
                GSingletonMono< GSoundManager >.Inst.Remove( m_sound );
            }
            m_sound = null;
        }
    }

	//============================================================
	// staticメソッド
	//============================================================
	public static LJObjCharacterUI Create( int nID, Transform tmParent, E_STATE eState )
	{
		// The whole row is copied into the component below; its prefab path chooses what the pool
		// instantiates.
		LJCSVCharacter.S_Data stCSV = GSingleton< LJCSVManager >.Inst.character.GetData( nID );
		GameObject obj = pool.Add( stCSV.strUIPrefab, false, tmParent );
		LJObjCharacterUI script = null;
		// With no pooled object nothing else runs and the caller receives null.
		if( null == obj ){ return null; }
		// A recycled instance or a prefab may already carry the component, so one is added only
		// when missing.
		if( null == ( script = obj.GetComponent< LJObjCharacterUI >() ) )
		{
			script = obj.AddComponent< LJObjCharacterUI >();
		}
		Transform tm = script.transform;
		// Must come before the state assignment at the end, whose setter reads the sound names
		// from data.
		script.data = stCSV;
		// Reparented and reset so that a recycled instance sits at the parent's origin with unit
		// scale and no rotation.
		tm.parent = tmParent;
		tm.localPosition = Vector3.zero;
		tm.localScale = Vector3.one;
		tm.localRotation = Quaternion.identity;
        // Only child 0 is shown; with three children, child 0 is activated and children 1 and 2
        // are hidden.
        for (int i = 0; i < tm.childCount; i++)
        {
            Transform tmChild = tm.GetChild(i);
            if ( i == 0) { tmChild.gameObject.SetActive(true); }
            else { tmChild.gameObject.SetActive(false); }
        }
        // Lobby renders on the Default layer; Shop and Result go on the UI layer.
        switch (eState)
        {
            case E_STATE.Lobby: GCommon.SetLayer(obj, LayerMask.NameToLayer("Default")); break;
            default: GCommon.SetLayer(obj, LayerMask.NameToLayer("UI")); break;
        }
		// Activated before state is set, so the animator trigger and sound start on an active
		// object.
		obj.SetActive( true );
        script.state = eState;
		return script;
	}
    public static void Destroy( LJObjCharacterUI obj )
    {
        if( null == obj ) { return; }
        // A null argument is ignored; otherwise the object goes back into the shared static pool
        // rather than being destroyed.
        LJObjCharacterUI.pool.Remove( obj.gameObject );
    }
}
