/*
 * Tracks the next ranked player to beat during a run. Show loads the player's rank and the ranking
 * list, and starts from the list's last entry. Each frame in Update, passing the current target's
 * score moves to the previous list entry, until index 0 falls back to the player's own info.
 * Separately, beating `sUserTarget` lowers the rank, retargets the rival and shows the rival
 * panel's win mark. Assigning `sNextTarget` redraws the picture or icon, and hides the panel when
 * no one is left to overtake.
 */
using UnityEngine;

public class LJUIIngameRank : GUIBase
{
	public GameObject goRank;
	public UITexture uiTextureRank;
	public UISprite uiSspriteRank;
	public UILabel uiLabelRankFloor;

	private int m_nRank;
	private int m_nBestfloor;
	private int m_nRankIndex;
	private GFaceBookManager.User m_sInGameTarget;
	public GFaceBookManager.User sNextTarget
	{
		get { return m_sInGameTarget; }
		set { m_sInGameTarget = value;
			// Targets with a score of 0 or below are stored but not drawn, and the hide checks
			// below are skipped.
			if ( 0 >= m_sInGameTarget.score )  {
				return;
			}

			bool isPictureUrl = !string.IsNullOrEmpty( m_sInGameTarget.url );
			if ( isPictureUrl == true ) {
				// The picture arrives asynchronously through OnGetPicture, which swaps the sprite
				// for the texture.
				GSingletonMono<GFaceBookManager>.Inst.GetPicture ( m_sInGameTarget.url, OnGetPicture );
			} else {
				uiSspriteRank.gameObject.SetActive( true );
				uiTextureRank.gameObject.SetActive( false );
			}

			// 넘을 캐릭이 없거나, 주변에 있는 사람보다 수치가 낮을 때.
			if ( (0 == m_nRankIndex) && 
				(m_sInGameTarget.score < GSingletonMono<LJMap>.Inst.floorNow) ) {
				Show( false, GUIBase.E_SHOW_TYPE.Hide );
			} else {
				// The friends table is looked up by the target's id parsed as an integer.
				uiSspriteRank.spriteName = GSingleton<LJCSVManager>.Inst.friends.GetData( GValueParse.IntParse( m_sInGameTarget.id ) ).strIcon;
				
				uiLabelRankFloor.text = m_sInGameTarget.score.ToString( "N0" ) + Localization.Get( "floor" );
			}

			// An id of "0" gets the default icon. At index 0 it hides the panel, since no one is
			// left ahead.
			if ( "0" == m_sInGameTarget.id ) {
				uiSspriteRank.spriteName = "ic_me_deafult";

				// 나에게 넘겨주는 경우 남은 캐릭터가 없다.
				if ( 0 == m_nRankIndex ) {
					Show( false, GUIBase.E_SHOW_TYPE.Hide );
				}
			}
		}
	}

	public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );
		
		if ( true == IsShow ) {
			uiSspriteRank.gameObject.SetActive( false );
			uiTextureRank.gameObject.SetActive( false );

			m_nBestfloor = GSingletonMono<LJUserManager>.Inst.highScore.nFloor;
			GSingletonMono<LJUserManager>.Inst.rank.isChange = false;
			m_nRank = GSingletonMono<LJUserManager>.Inst.rank.nRank;
			// Starts from the last entry, and Update walks the index down toward 0 as targets are
			// passed.
			m_nRankIndex = GSingletonMono<LJUserManager>.Inst.rank.listRank.Count - 1;

			// The rival is the entry at `m_nRank - 2`; a rank of 5 targets `listRank[3]`. Ranks of
			// 2 or less keep whatever `sUserTarget` was before.
			if ( m_nRank > 2 ) {			// 자기 바로 전의 캐릭터만 보여준다.
				goRank.SetActive( true );
				GSingletonMono<LJUserManager>.Inst.rank.sUserTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[ m_nRank - 2 ];
			}
			sNextTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[ GSingletonMono<LJUserManager>.Inst.rank.listRank.Count - 1 ];
		}
	}

	void Update()
	{
		// Reaching a target's score, a tie included, moves on to the next entry. After index 0 the
		// player's own info becomes the target.
		if ( m_sInGameTarget.score <= GSingletonMono<LJMap>.Inst.floorNow ) {
			if ( m_nRankIndex > 0 ) {
				m_nRankIndex--;
				sNextTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[ m_nRankIndex ];
			} else {
				sNextTarget = GSingletonMono<GFaceBookManager>.Inst.myInfo;
			}
		}

		// 최대기록
		if ( GSingletonMono<LJMap>.Inst.floorNow > m_nBestfloor ) {
			m_nBestfloor = GSingletonMono<LJMap>.Inst.floorNow;
			// Beating the rival lowers the rank by one and retargets one entry earlier, so rank 5
			// becomes 4 and the target moves from `listRank[3]` to `listRank[2]`. The `m_nRank >
			// 2` guard keeps that index at 0 or above.
			if ( m_nBestfloor > GSingletonMono<LJUserManager>.Inst.rank.sUserTarget.score && m_nRank > 2 ) {
				// 넘기기
				m_nRank--;
				GSingletonMono<LJUserManager>.Inst.rank.isChange = true;
				GSingletonMono<LJUserManager>.Inst.rank.sUserTarget = GSingletonMono<LJUserManager>.Inst.rank.listRank[ m_nRank - 2 ];
				GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRival>().goWin.SetActive( true );
			}
		}
	}
	
	private void OnGetPicture( Texture2D texture ) {
		uiTextureRank.mainTexture = texture;
		uiTextureRank.gameObject.SetActive( true );
		uiSspriteRank.gameObject.SetActive( false );
	}
}
