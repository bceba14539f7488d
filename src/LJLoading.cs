/*
 * Runs the startup sequence once. Create puts the component on a new GameObject, and Start waits
 * on OnLoading. OnLoading starts the intro alpha tween, picks the language, loads CSV data and
 * stages, registers UI prefabs and fonts, and shows the title. It then destroys its own object
 * after a minimum delay and the end of the intro tween.
 */
using UnityEngine;
using System.Collections;

public class LJLoading : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return StartCoroutine(OnLoading());
	}

    IEnumerator OnLoading()
    {
        yield return new WaitForSeconds(4f);

        // Unscaled time, so the minimum delay below is measured in real seconds whatever
        // Time.timeScale is.
        float fOld = Time.unscaledTime;

        GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_tweenAlpha.enabled = true;
        GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_tweenAlpha.PlayForward();

        yield return new WaitForSeconds(.1f);

		string strLanguage;

		switch (Application.systemLanguage) {
		case SystemLanguage.Korean:	strLanguage = "Korean";		break;
		case SystemLanguage.Japanese:	strLanguage = "Japanese";	break;
		default:					strLanguage = "English";	break;
		}

		GUIManager.SetLocalizationPath("CSV");
		// A saved Language preference wins; the system language only supplies the fallback.
		Localization.language = PlayerPrefs.GetString("Language", strLanguage);

		// Load is polled once per frame until it returns false, and the same polling runs again
		// after LoadAllStage.
		while (GSingleton<LJCSVManager>.Inst.csv.Load()) {
			yield return null;
		}

		GSingleton<LJCSVManager>.Inst.LoadAllStage();

		yield return null;

		while (GSingleton<LJCSVManager>.Inst.csv.Load()) {
			yield return null;
		}

		string strPath = "UI/Prefabs";

		UnityEngine.Object[] arrObject = Resources.LoadAll(strPath);
		for (int i = 0; i < arrObject.Length; i++) {
			GSingletonMono<GUIManager>.Inst.AddObject(strPath, arrObject[i].name);
		}

		yield return null;

		//add font
		GSingletonMono<GUIManager>.Inst.AddFont("Korean", "Font/larva_Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("English", "Font/larva_Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("Japanese", "Font/larva_Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("Chinese1", "Font/larva_Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("Chinese2", "Font/larva_Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("German", "Font/NotoSans-Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("French", "Font/NotoSans-Bold");
		GSingletonMono<GUIManager>.Inst.AddFont("Spanish", "Font/NotoSans-Bold");

        // Unlike the CSV loops, this one never yields, so every pending object loads within a
        // single frame.
        do
        {
        }
        while (GSingletonMono<GUIManager>.Inst.LoadObject());

		GSingletonMono<GUIManager>.Inst.Get<LJUITitle>().Show(true, GUIBase.E_SHOW_TYPE.Default);

        yield return null;

        GGC.gc();

        // Keeps the time since fOld at 3 seconds or more. After 1.2 seconds it waits 1.8 more;
        // past 3 seconds fDelay is not positive and nothing waits.
        float fDelay = 3f - (Time.unscaledTime - fOld);

        if(0f < fDelay)
        {
            yield return new WaitForSeconds(fDelay);
        }

        while (GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_tweenAlpha.enabled)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    public static LJLoading Create()
    {
        GameObject go = new GameObject("LJLoading");

        return go.AddComponent<LJLoading>();
    }
}
