using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Intro -> login -> lobby, and the outside services on that path: licence, sign-in, billing, cloud save.
/// </summary>
public class IntroLoginTests
{
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	// Frame by frame, so a scene that passes within one "wait" is still seen.
	static void StepTo(string scene)
	{
		for(int i = 0; i < 600 && scene != Scene(); ++i) { GameRun.Do("wait 0.034"); }
		Assert.Equal(scene, Scene());
	}

	[Fact]
	public void IntroShowsTheTitleThenLoginLoadsTheSaveAndReachesTheLobby()
	{
		GameRun.Boot();
		GCryptPlayerPrefs.SetInt("gold", 4321);
		PlayerPrefs.Save();
		PlayerHost.Boot();	// same folder: starts with that save

		Assert.Contains("LJUIIntro", GameRun.Do("wait 0.5", "screen"));
		// The title's loading text comes from Localization.csv ("loading" is the key).
		Assert.Contains("label uiLabelLoading: Loading", GameRun.Do("wait 6", "screen"));
		Assert.Equal("SceneIntro", Scene());

		// The nickname box: OK is refused while the input is empty, input past 8 characters is cut back, OK hides it.
		Assert.Contains("buttonOk is disabled", GameRun.Do("press LJUITitle OnClickOk"));
		GameRun.Do("type LJUITitle inputText abcdefghij", "wait 0.2", "press LJUITitle OnClickOk");
		LJUITitle title = GSingletonMono<GUIManager>.Inst.Get<LJUITitle>();
		Assert.Equal("abcdefgh", title.inputText.value);
		Assert.False(title.goSetNickName.activeSelf);

		StepTo("SceneLogin");
		StepTo("SceneLobby");
		Assert.True(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated);
		// The licence server refused; the login went on to billing and the lobby all the same.
		Assert.False(GLVLCheckManager.Inst.isEnabled);
		Assert.Contains("uiLabelGold: 4,321", GameRun.Do("wait 1", "screen"));
	}

	[Fact]
	public void EscapeQuitsOnlyWhileTheSplashRuns()
	{
		GameRun.Boot();
		Assert.Contains("the game quit", GameRun.Do("wait 1", "key Escape"));

		GameRun.Boot();
		Assert.DoesNotContain("the game quit", GameRun.Do("wait 6", "key Escape"));
	}

	[Fact]
	public void LoginMovesOnOnlyWhenEveryStartedTaskFinishedAndStorageIsNotWaiting()
	{
		GameRun.Boot();
		StepTo("SceneLogin");
		LJSceneLogin login = Object.FindObjectOfType<LJSceneLogin>();
		// One task more is started than the stand-ins will finish.
		FieldInfo max = typeof(LJSceneLogin).GetField("m_nMaxComplete", BindingFlags.Instance | BindingFlags.NonPublic);
		max.SetValue(login, (int)max.GetValue(login) + 1);

		GameRun.Do("wait 3");
		Assert.False(GSingletonMono<LJStorage>.Inst.wait);
		Assert.Equal("SceneLogin", Scene());

		login.OnGameServiceCB(false);
		GSingletonMono<LJStorage>.Inst.wait = true;
		GameRun.Do("wait 1");
		Assert.Equal("SceneLogin", Scene());

		GSingletonMono<LJStorage>.Inst.wait = false;
		GameRun.WaitScene("SceneLobby", 1);
	}

	[Fact]
	public void ComingBackToLoginStillSignedInLoadsTheSaveAndReachesTheLobby()
	{
		GameRun.ToLobby();
		GSingletonMono<LJUserManager>.Inst.userInfo.nGold = 777;
		GameRun.Do("wait 0.5");
		Assert.True(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated);

		GChangeScene.Run("SceneLogin");
		StepTo("SceneLogin");
		GameRun.WaitScene("SceneLobby", 10);
		Assert.Equal(777, GSingletonMono<LJUserManager>.Inst.userInfo.nGold);
	}

	[Fact]
	public void AFailedCloudReloadEndsTheStorageWait()
	{
		GameRun.ToLobby();
		LJStorage storage = GSingletonMono<LJStorage>.Inst;
		GSingletonMono<VELROBEXCloudServiceManager>.Inst.callbackSynchronise = (bool success) => storage.OnDidSynchroniseCB(false);

		storage.LoadCloud();
		Assert.False(storage.wait);
	}

	[Fact]
	public void CloudSaveKeepsKeysAndValuesEncrypted()
	{
		GameRun.ToLobby();
		GSingletonMono<LJUserManager>.Inst.userInfo.nGold = 1234;
		GameRun.Do("wait 0.5");

		string stored = NPBinding.CloudServices.GetString(GCrypt.AES_encrypt("gold", GCryptPlayerPrefs.aes_key));
		Assert.Null(NPBinding.CloudServices.GetString("gold"));
		Assert.NotEqual("1234", stored);
		Assert.Equal("1234", GCrypt.AES_decrypt(stored, GCryptPlayerPrefs.aes_key));
		Assert.Equal(1234, GSingletonMono<VELROBEXCloudServiceManager>.Inst.GetInt("gold", 0));
	}
}
