/*
 * Runs the in-game HUD. Update polls LJStageManager and LJMap every frame and compares their gold,
 * super-jump count, floor and fever points with cached copies. On a change it starts a coroutine
 * that counts the label or bar toward the new value. Show zeroes those caches, so each run
 * animates up from 0. When fever fills the bar, the bar switches to showing the Giant buff's
 * remaining time until it runs out. Other members drive the fruit mission slots, the new-record
 * popup and debug buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LJUIIngame : GUIBase
{
    public UILabel              labelGold;
    public UILabel              labelDonut;
    public UILabel              labelFloor;
    public UIProgressBar        progressFever;
    public List<GameObject>     listSuperJump;
	public GameObject goWord;
	/// <summary>
	/// Cleared on Show and on each RefreshDailyMission; nothing shown here adds to it.
	/// </summary>
	public List<UILabel> listLabel = new List<UILabel>(); //말풍선관리
    public UISprite[]           spFruit;
    public List<UIGrid>         gridWord;
    public TweenPosition        tweenPositionWord;
	public GameObject			goNewRecord;
	public UILabel				labelNewRecord;
	public UILabel				uiLabelInvincibility;

    /// <summary>
    /// Handles of the running count-up coroutines, kept so a newer change can stop the older
    /// animation before starting its own.
    /// </summary>
    private Coroutine           m_coroutineGold;
    private Coroutine           m_coroutineFever;
    private Coroutine           m_coroutineFloor;

	/// <summary>
	/// Limits the new-record popup to once per Show.
	/// </summary>
	private bool				m_isNewRecord;

    /// <summary>
    /// Cached copies of the values last shown. Update compares them each frame to spot changes.
    /// </summary>
    private int                 m_nSP;
    private int                 m_nFP;
    private int                 m_nFloor;
    private int                 m_nGold;
	/// <summary>
	/// The Giant buff picked up when the fever bar fills. While it is set, the bar shows its
	/// remaining time instead of fever points.
	/// </summary>
	private LJBuff				m_buff;

    void Start() { }

    void Update()
    {
	    if ( m_nGold != GSingletonMono<LJStageManager>.Inst.gold ) {
		    if( null != m_coroutineGold ) StopCoroutine( m_coroutineGold );
		    // Animates from the previously cached value to the new one; the cache is updated right
		    // after, so the next change starts from here.
		    m_coroutineGold = StartCoroutine( OnAnimationValue( labelGold, m_nGold, GSingletonMono<LJStageManager>.Inst.gold ) ); 
		    m_nGold = GSingletonMono<LJStageManager>.Inst.gold; 
	    }

	    if ( m_nSP != GSingletonMono<LJStageManager>.Inst.sp ) {
		    for ( int ii = 0; ii < listSuperJump.Count; ++ii ) {
			    // Turns on the first `sp` gauge objects and turns off the rest. An `sp` of 2 with
			    // five objects lights indices 0 and 1.
			    if ( ii < GSingletonMono<LJStageManager>.Inst.sp ) {
				    listSuperJump[ii].SetActive( true );
			    } else {
				    listSuperJump[ii].SetActive( false );
			    }
		    }
		    m_nSP = GSingletonMono<LJStageManager>.Inst.sp;
	    }

	    if ( m_nFloor != GSingletonMono<LJMap>.Inst.floorNow ) {
		    if ( null != m_coroutineFloor ) StopCoroutine( m_coroutineFloor );
			    m_coroutineFloor = StartCoroutine( OnAnimationValue( labelFloor, m_nFloor, GSingletonMono<LJMap>.Inst.floorNow ) );
			    m_nFloor = GSingletonMono<LJMap>.Inst.floorNow;

			// 최대기록 보다 클경우.
			if ( m_nFloor > GSingletonMono<LJUserManager>.Inst.highScore.nFloor ) {
				if ( false == m_isNewRecord ) {
					m_isNewRecord = true;
					
					if ( GSingletonMono<LJUserManager>.Inst.highScore.nFloor != 0 ) {
						GSingletonMono<GUIManager>.Inst.Get<LJUINewRecord>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
					}
				}
			}
		}

		// While a fever buff is active the bar shows its remaining time instead of fever points;
		// once it is over (leftTime 0) the bar goes back to the points.
		if ( null != m_buff ) {
			progressFever.value = m_buff.leftTime / m_buff.duration;
			if ( 0.0f >= m_buff.leftTime ) {
				m_buff = null;
			}
		} else {
			// The fever animation starts only while no buff is being shown. Point changes during a
			// buff are picked up after it ends.
			if ( m_nFP != GSingletonMono<LJStageManager>.Inst.fp ) {
				if ( null != m_coroutineFever ) StopCoroutine( m_coroutineFever );
				m_coroutineFever = StartCoroutine( OnAnimationFever( progressFever, m_nFP, GSingletonMono<LJStageManager>.Inst.fp ) );
				m_nFP = GSingletonMono<LJStageManager>.Inst.fp;
			}
		}
    }

    public override void Show( bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide )
    {
        base.Show( IsShow, eType );

        // Zeroing the caches makes Update's next frame see every live value as a change and
        // animate it from 0.
        if ( IsShow == true ) {
            labelDonut.text = "0";
            labelFloor.text = "0";
            labelGold.text  = "0";
            m_nSP                   = 0;
            m_nFP                   = 0;
            m_nFloor                = 0;
            m_nGold                 = 0;
			m_isNewRecord			= false;
            progressFever.value     = 0.0f;
            for ( int ii = 0; ii < listSuperJump.Count; ++ii ) {
                listSuperJump[ii].SetActive( false );
            }
			listLabel.Clear();
			_UpdateInvincibility();
        }
    }

    public void OnClickPause()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
    }

	public void OnClickInvincibility()
	{
		// Toggles the stage's invincibility flag and refreshes the button label to match.
		GSingletonMono<LJStageManager>.Inst.isInvincibility = !GSingletonMono<LJStageManager>.Inst.isInvincibility;
		_UpdateInvincibility();
	}

	private void _UpdateInvincibility()
	{
		if ( GSingletonMono<LJStageManager>.Inst.isInvincibility == true ) {
			uiLabelInvincibility.text = "무적\nON";
		} else {
			uiLabelInvincibility.text = "무적\nOFF";
		}
	}

    public void OnClickJumpHigh()
    {
        // Triggers a FeverDash jump, passing 500 as its second argument.
        GSingletonMono<LJStageManager>.Inst.objChar.Jump( LJObjChar.E_JUMP.FeverDash, 500 );
    }

    public void OnClickMagnet()
    {
        // Adds a Magnet buff with a duration argument of 5000, registering LJUIBuff.Add as the
        // callback.
        GSingletonMono<LJBuffManager>.Inst.Add( LJCSVUpgrade.E_TYPE.Magnet, 5000.0f, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add );
    }

    // 슈퍼점프 게이지
    public void SetJumpGage( int nValue )
    {
        // Same rule as in Update: the first `nValue` gauge objects on, the rest off.
        for ( int ii = 0; ii < listSuperJump.Count; ++ii ) {
            if ( ii < nValue ) {
                listSuperJump[ii].SetActive( true );
            } else {
                listSuperJump[ii].SetActive( false );
            }
        }
    }

    public void SetFever( float fValue )
    {
        // Clamps the target to at most 1, the progress bar's full value.
        if ( fValue > 1.0f ) {
            fValue = 1.0f;
        }
        // Earlier UpdateProgressBar coroutines are not stopped, so overlapping calls all write to
        // the bar.
        StartCoroutine( UpdateProgressBar( fValue ) );
    }

    public void SetSuper( int nValue )
    {
    }

    public void SetFloor( int nValue )
    {
        labelFloor.text = nValue.ToString( "N0" );
    }

    public void SetNewRecord( int nValue )
    {
        // Shows the record popup for half a second.
        StartCoroutine( NewRecord( nValue ) );
    }

	public void SetChallengeItem()
	{
	}

    public void ShowChallengeItem()
    {
        tweenPositionWord.PlayForward();
        // Both delayed calls are looked up by method name, so EndTweenFruit and ShowCompleteText
        // must keep these names. The word panel slides back after one second.
        Invoke( "EndTweenFruit", 1 );

        if ( GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie ) {
            // The completion message is added only once the challenge state has reached
            // `gain_fortunecookie`.
            Invoke ( "ShowCompleteText", 1 );
        }
    }

    IEnumerator StartTweenWord()
    {
        tweenPositionWord.PlayForward();

        yield return new WaitForSeconds( 2.0f );

        tweenPositionWord.PlayReverse();
    }

    IEnumerator UpdateProgressBar( float fValue )
    {
        float fStart = progressFever.value;
        float fEnd = fValue;
        float fTime = 0.0f;

        while ( progressFever.value != fEnd ) {
            yield return null;

            fTime += Time.deltaTime;
            // Time is scaled by 5, so the bar reaches its target after 0.2 seconds. Lerp clamps t
            // at 1, which lets the value equal `fEnd` exactly and ends the loop.
            progressFever.value = Mathf.Lerp( fStart, fEnd, (fTime * 5.0f) );
        }
    }
	
	private void EndTweenFruit()
    {
        tweenPositionWord.PlayReverse();
    }
    IEnumerator NewRecord( int nRecord )
    {
		goNewRecord.SetActive( true );
		labelNewRecord.text = nRecord.ToString( "N0" );
        yield return new WaitForSeconds( 0.5f );
		goNewRecord.SetActive( false );
    }

    public IEnumerator OnAnimationValue( UILabel uiLabel, int nNow, int nTarget )
    {
        // Steps cover a tenth of the gap, and never less than 1 in magnitude. From 0 to 35 the
        // step is 3: after eleven ticks the count is 33, and the twelfth tick is clamped to 35.
        // From 7 to 0 the step -7/10 truncates to 0, so -1 is used.
        int nStep = (nTarget - nNow) / 10;
        if ( nStep == 0 ) {
            nStep = (nTarget > nNow) ? 1 : -1;
        }

        // 0일 경우 바로 셋팅
        if ( nTarget == 0 ) {
            uiLabel.text = "0";
        }

        // Each tick waits 0.05 seconds, so a rise of 35 takes twelve ticks, about 0.6 seconds.
        while ( nNow != nTarget ) {
            nNow += nStep;
            if ( 0 < nStep ) {
                nNow = Mathf.Min( nNow, nTarget );
            } else {
                nNow = Mathf.Max( nNow, nTarget );
            }

            uiLabel.text = GUIManager.NumberFormat( nNow );
            yield return new WaitForSeconds( 0.05f );
        }
    }

    public IEnumerator OnAnimationFever( UIProgressBar pBar, int nNow, int nTarget )
    {
        // Rises are animated; drops jump straight to the new value.
        if ( 0 <= nTarget - nNow ) {
            // Rises under ten still move by one per tick.
            int nStep = Mathf.Max( (nTarget - nNow) / 10, 1 );
            while ( nNow != nTarget ) {
                nNow += nStep;
                nNow = Mathf.Min( nNow, nTarget );
                // 75 fever points fill the bar, so 30 points show as 0.4.
                pBar.value = nNow / 75.0f;
                yield return new WaitForSeconds( 0.05f );
            }

            // Reaching a full bar picks up the Giant buff, and Update then shows its remaining
            // time.
            if ( Mathf.Approximately( pBar.value, 1.0f ) == true ) {
				m_buff = GSingletonMono<LJBuffManager>.Inst.GetBuff( LJCSVUpgrade.E_TYPE.Giant );
			}
        } else {
            pBar.value = nTarget / 75.0f;
        }		
    }

    public void RefreshDailyMission()
    {
		listLabel.Clear();

        // Assumes `spFruit` holds at least `nMissionitemCount` slots. Collected fruit is drawn at
        // full colour, and uncollected fruit is dimmed to 0.55 on every channel, alpha included.
        for ( int ii = 0, nCount = GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount; ii < nCount; ++ii ) {
            if ( true == GSingletonMono<LJUserManager>.Inst.challenge.listItem[ii].isGetItem ) {
                spFruit[ii].color = new Color ( 1.0f, 1.0f, 1.0f, 1.0f );
            } else {
                spFruit[ii].color = new Color ( 0.55f, 0.55f, 0.55f, 0.55f );
            }
        }
    }

    public void RepositionFruitSlot( int nShowItemCount )
    {
        RefreshDailyMission();

        // Centres 3, 4 or 5 slots on x = 0 with 90 units between neighbours, keeping each slot's y
        // and z. Any other count leaves positions unchanged.
        switch ( nShowItemCount ) {
            case 3:
                spFruit[0].transform.localPosition  = new Vector3( -90.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z );
                spFruit[1].transform.localPosition  = new Vector3(   0.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z );
                spFruit[2].transform.localPosition  = new Vector3(  90.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z );
                break; 
            case 4:
                spFruit[0].transform.localPosition  = new Vector3( -135.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z );
                spFruit[1].transform.localPosition  = new Vector3(  -45.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z );
                spFruit[2].transform.localPosition  = new Vector3(   45.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z );
                spFruit[3].transform.localPosition  = new Vector3(  135.0f, spFruit[3].transform.localPosition.y, spFruit[3].transform.localPosition.z );
                break;
            case 5:
                spFruit[0].transform.localPosition  = new Vector3( -180.0f, spFruit[0].transform.localPosition.y, spFruit[0].transform.localPosition.z );
                spFruit[1].transform.localPosition  = new Vector3(  -90.0f, spFruit[1].transform.localPosition.y, spFruit[1].transform.localPosition.z );
                spFruit[2].transform.localPosition  = new Vector3(    0.0f, spFruit[2].transform.localPosition.y, spFruit[2].transform.localPosition.z );
                spFruit[3].transform.localPosition  = new Vector3(   90.0f, spFruit[3].transform.localPosition.y, spFruit[3].transform.localPosition.z );
                spFruit[4].transform.localPosition  = new Vector3(  180.0f, spFruit[4].transform.localPosition.y, spFruit[4].transform.localPosition.z );
                break;
        }

    }

    public void SetFruit( int nSlotIndex, int id )
    {
        // An id of -1 hides the slot; any other id shows it with the sprite from GetSpriteName.
        if ( -1 != id ) {
            spFruit[nSlotIndex].gameObject.SetActive( true );
            spFruit[nSlotIndex].spriteName = GetSpriteName( id );
        } else {
            spFruit[nSlotIndex].gameObject.SetActive( false );
        }
    }

    public string GetSpriteName( int nID )
    {
        string sReturn = string.Empty;

        // Only ids 14 to 19 have a sprite. Any other id returns an empty name.
        switch ( nID ) {
            case 14:    sReturn = "ic_apple"; break;
            case 15:    sReturn = "ic_banana"; break;
            case 16:    sReturn = "ic_strawberry"; break;
            case 17:    sReturn = "ic_orange"; break;
            case 18:    sReturn = "ic_wtmelon"; break;
            case 19:    sReturn = "ic_tomato"; break;
        }

        return sReturn;
    }

    public void ShowCompleteText()
    {
        GSingletonMono<GUIManager>.Inst.Get<LJUIUpgradeComplete>().ShowChallenge();
    }
}
