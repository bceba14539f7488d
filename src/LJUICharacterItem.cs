/*
 * Drives one entry in a character-selection strip. The entry shows the character's texture and a
 * border state: selected, owned, or for Facebook-priced characters whether publishing is allowed.
 * It shrinks the further it sits from the strip's centre. A click goes through to the
 * LJUICharacter screen only when this entry is already that screen's selected one. `centerX` is
 * read once in Start, and Update compares every later position against it.
 */
using UnityEngine;

public class LJUICharacterItem : GUIBase
{
	public GameObject	goCheck;
	public GameObject	goCheckSelect;
	public UITexture	uiTextureLarva;
	public UICenterOnClick centerClick;
	public bool isCenter = false;
	/// <summary>
	/// Horizontal world position of the strip centre, read from LJUICharacter in Start. Update
	/// measures this entry's distance from it.
	/// </summary>
	private float centerX;
	private LJCSVCharacter.S_Data m_stData;
	public LJCSVCharacter.S_Data data {
		get { return m_stData; }
		set { m_stData = value; }
	}
	private float m_fXPos = 0.0f;
	private int m_nSelect;

	// Use this for initialization
	public new void Start ()
	{
		centerX = GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().tmCache.position.x;
	}
	
	public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );
		if ( IsShow == true ) {
			// 캐릭변경 텍스쳐를 동적로딩
			uiTextureLarva.mainTexture = Resources.Load( data.strTexture ) as Texture;
			// Sizes the widget to the texture's own pixel size. The transform is reset only when a
			// texture actually loaded, so a bad `strTexture` path leaves the old transform as it
			// was.
			uiTextureLarva.MakePixelPerfect();
			if ( null != uiTextureLarva.mainTexture ) {
				uiTextureLarva.transform.localScale = Vector3.one;
				uiTextureLarva.transform.localPosition = Vector3.zero;
				uiTextureLarva.transform.localRotation = Quaternion.identity;
			}
			// 테두리 체크
			UpdateCheck();
		}
	}
	/// <summary>
	/// Three exclusive border states, checked in order: the current selection turns on
	/// `goCheckSelect`; an owned character turns on `goCheck`; anything else turns both off.
	/// </summary>
	public void UpdateCheck()
	{
		if ( data.nID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID ) {
			goCheckSelect.SetActive( true );
			goCheck.SetActive( false );
		} else
			if ( GSingletonMono<LJUserManager>.Inst.HasCharacter(data.nID) == true ) {
				goCheckSelect.SetActive( false ); goCheck.SetActive( true );
			} else {
				goCheckSelect.SetActive( false ); goCheck.SetActive( false );

				// A Facebook-priced character that is not owned still shows `goCheck` while
				// Facebook publishing is allowed.
				if ( true == ( data.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook ) ) {
					if ( GSingletonMono<GFaceBookManager>.Inst.publishAction == true ) {
						goCheck.SetActive( true );
					} else {
						goCheck.SetActive( false );
					}
				}
			}
	}
	public void OnClickCharacter()
	{
		// The first click only centres the entry, through the UICenterOnClick component. A second
		// click, once this entry is the selected one, passes this check.
		if ( data.nID != GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().selectID ) {
			return;
		}

		// A Facebook-priced character can be picked without owning it, as long as Facebook is
		// connected.
		if ( GSingletonMono<LJUserManager>.Inst.HasCharacter(data.nID) == true || 
			( data.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook && GSingletonMono<GFaceBookManager>.Inst.connected == true ) ) {
			GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().selectID = data.nID;
			GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().OnClickSelect();
		}
	}

	void Update()
	{
		// The scale is recalculated only when the x position changes since the last frame.
		if ( m_fXPos == tmCache.position.x ) {
			return;
		}
		m_fXPos = tmCache.position.x;
		float fMax = 1.3f;
		float fMin = 0.8f;
		// Scale falls by one unit per unit of distance from the centre, floored at 0.8. At a
		// distance of 0.2 it is 1.1; at 0.6 the result of 0.7 is clamped to 0.8.
		float fScale = fMax - (Mathf.Abs (centerX - tmCache.position.x) * 1f);
		if ( fScale < fMin ) {
			fScale = fMin;
		}
		tmCache.localScale = Vector3.one * fScale;
	}
}
