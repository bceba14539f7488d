using UnityEngine;

public class LJUIPause : GUIBase {
	
	float			m_fTimeScale;
	
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
			// Keeps the current time scale, though resuming never reads it back.
			m_fTimeScale = Time.timeScale;
            Time.timeScale = 0f;
			// Pausing during a countdown stops that countdown.
			GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show(false, E_SHOW_TYPE.Hide);
        }
        else
        {
			// While the stage is in the Ready (start) state, play resumes at once; otherwise a frozen game
			// resumes only after the countdown.
			if(LJStageManager.E_STATE.Ready == GSingletonMono<LJStageManager>.Inst.state)
			{
				Time.timeScale = 1f;
			}
			else if(Mathf.Approximately(Time.timeScale, 0f))
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show(true, E_SHOW_TYPE.Hide);
			}
        }
    }

    public void OnClickContinue()
    {
        Show(false, E_SHOW_TYPE.Hide);
    }

    public void OnClickHome()
    {
        // Time scale goes back to 1 before leaving, or the next scene would start frozen.
        Time.timeScale = 1f;
        LJSceneLobby.g_menuState = LJUIMenu.E_MENU.Total;
        LJSceneLoading.state = LJSceneLoading.E_STATE.Temp;
        LJSceneLoading.scene = "SceneLobby";
        GChangeScene.Run("SceneLoading", true);
    }
}
