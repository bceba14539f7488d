/*
 * Sets up the intro scene. Start keeps the screen awake, shows the intro UI, creates the loading
 * object and schedules OnInit 0.02 seconds later. OnInit sets quality and, by platform, frame rate
 * and fullscreen, then starts the license check and enables the ad, notification and other
 * singleton managers. Update waits until the loading object reads null, then plays the intro UI's
 * alpha tween in reverse and disables itself, so this runs only once.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

//-------------------------------------------------------------------
//  ゲームの処理
//-------------------------------------------------------------------
public class LJSceneIntro : MonoBehaviour
{
	//============================================================
	// 変数
	//============================================================
	LJLoading	m_loading;

	//============================================================
	// Unity  フック関数
	//============================================================
	void Awake()
	{
	}
	//-----------------------------
	// ゲームオブジェクトが生成された時に1度だけ呼ばれる(有効/無効に関係なく呼ばれる)
	// 主に初期化処理
	//-----------------------------
	void Start ()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The resource path is set before the intro UI is loaded from the same folder.
        GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
        GSingletonMono<GUIManager>.Inst.GetLoad<LJUIIntro>( "UI/Prefabs" ).Show( true, GUIBase.E_SHOW_TYPE.Destroy );

        m_loading = LJLoading.Create();
		// Invoke finds the method by its name string, so renaming OnInit stops it from being
		// called without any compile error.
		Invoke( "OnInit", 0.02f );
	}
	void OnInit()
	{
		QualitySettings.SetQualityLevel( 3 );
		QualitySettings.blendWeights = BlendWeights.FourBones;
		QualitySettings.antiAliasing = 0;
        // Android and iOS run fullscreen at 60 frames per second; other platforms run windowed,
        // where -1 leaves the frame rate to the platform default.
        if( ( Application.platform == RuntimePlatform.Android ) || ( Application.platform == RuntimePlatform.IPhonePlayer ) )
		{
			Screen.fullScreen = true;
			Application.targetFrameRate = 60;
		}
		else
		{
			Screen.fullScreen = false;
			Application.targetFrameRate = -1;
		}

        GLVLCheckManager.Create(NPSettings.Billing.Android.PublicKey, "LVL/classes_jar");
        GSingletonMono< GIgawManager >.Inst.enabled = true;
        GSingletonMono<LJAdsManager>.Inst.Init();
		GSingletonMono< GFaceBookManager >.Inst.enabled = true;

        GSingletonMono<VELROBEXNotificationManager>.Inst.RegisterNotificationTypes( NotificationType.Alert ); 
    }
    //-----------------------------
    // 毎フレーム呼ばれる
    //-----------------------------
    void Update()
	{
		// Until the loading object reads null, the intro UI stays as it is; disabling this
		// component afterwards keeps the tween from being restarted every frame.
		if( null == m_loading )
		{
			GSingletonMono< GUIManager >.Inst.Get< LJUIIntro >().m_tweenAlpha.enabled = true;
			GSingletonMono< GUIManager >.Inst.Get< LJUIIntro >().m_tweenAlpha.PlayReverse();
			enabled = false;
		}
	}
}
