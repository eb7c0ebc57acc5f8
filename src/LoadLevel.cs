/*
 * Persistent singleton that loads scenes through a loading screen, applies the system language
 * when it is supported, and writes default audio and vibration settings on first run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class LoadLevel : MonoBehaviour
{
	public static LoadLevel Instance = null;
	
	public static bool m_IsShopMenuWanted = false;
	
	void Awake()
	{
		InitLocalization();

		// Sends the device system language and the language actually loaded to analytics.
		GoogleUniversalAnalytics.Instance.sendEventHit("Language", "System", Application.systemLanguage.ToString(), -1);
		GoogleUniversalAnalytics.Instance.sendEventHit("Language", "Used", SmartLocalization.LanguageManager.Instance.LoadedLanguage, -1);

		// A missing "music" key marks first run, when all three defaults are written together.
		if(!PlayerPrefs.HasKey("music"))
		{
			PlayerPrefs.SetFloat("music", 1);
			PlayerPrefs.SetFloat("sound", 0.5f);
			PlayerPrefs.SetInt("vibration", 1);
			PlayerPrefs.Save();
		}
		if(Instance == null)
			Instance = this;
		else
			Destroy(gameObject);
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
	}
	void Start()
	{
		// Kept across scene loads, which the two-step load in OnLevelWasLoaded relies on.
		DontDestroyOnLoad(this);
	}
	public static string levelToLoad;
	public static bool m_IsNeedToLoad;
	
	/// <summary>
	/// Records the target and opens the loading screen first; the target scene itself is loaded
	/// from OnLevelWasLoaded.
	/// </summary>
	public static void Load(string name)
	{
		levelToLoad = name;
		m_IsNeedToLoad = true;
		Application.LoadLevel("LoadingScreen");
	}
	
	void OnLevelWasLoaded (int level)
	{
		// When the loading screen arrives the flag is still set, so the target load starts with
		// the spinner; the flag is then false when the target arrives, so the spinner stops.
		if (m_IsNeedToLoad)
		{
			m_IsNeedToLoad = false;
			StartCoroutine(StartLoad());
			Handheld.StartActivityIndicator();
		}
		else
		{
			Handheld.StopActivityIndicator();
		}
		InitLocalization();
	}
	
	static void InitLocalization()
	{
		// The language is changed only if the system language code is supported; otherwise the
		// current one stays.
		if (SmartLocalization.LanguageManager.Instance.IsLanguageSupported(SmartLocalization.LanguageManager.Instance.GetSupportedSystemLanguageCode()))
			SmartLocalization.LanguageManager.Instance.ChangeLanguage(SmartLocalization.LanguageManager.Instance.GetSupportedSystemLanguageCode());
	}
	
	IEnumerator StartLoad()
	{
		// Waits one frame end so the loading screen is rendered before the blocking load.
		yield return new WaitForEndOfFrame();
		Application.LoadLevel(levelToLoad);
	}

}
