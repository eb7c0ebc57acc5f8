/*
 * Counts finished games in PlayerPrefs and on some of them plays a Unity Ads video before the
 * end-of-game screens. Every path, whether an ad is shown or not, ends in UnityAdsVideoCompleted.
 * That method logs the outcome to Google Analytics and, half a second later, shows either the
 * new-item screen or the quest results on the main camera.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Ads : MonoBehaviour {

	 #region unity callbacks

	// Use this for initialization
	void Start () {
        // gameStage is the count before this game is added, so the checks below see 0 on the first
        // game.
        int gameStage = PlayerPrefs.GetInt("GameCount");
        PlayerPrefs.SetInt("GameCount", gameStage + 1);
        PlayerPrefs.Save();

        if (!Saver.CashShopData.Instance.m_IsAdsActive)
        {
            UnityAdsVideoCompleted(string.Empty, true);
            return;
        }

        if (gameStage < 10)
        {
            UnityAdsVideoCompleted(string.Empty, true);
            return;
        }
        // Games 10 to 29 show ads only on odd counts, such as 11 or 13; from 30 on, every game may
        // show one.
        if (gameStage < 30)
        {
            if (gameStage % 2 == 0)
            {
                UnityAdsVideoCompleted(string.Empty, true);
                return;
            }
        }

        if (UnityAds.canShowAds() && UnityAds.canShow())
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Ads");

            UnityAds.setVideoCompletedDelegate(UnityAdsVideoCompleted);

            var zoneId = "pictureZone";
            var rewardItemKey = string.Empty;

            var options = new Dictionary<string, string> {
                { "openAnimated", "true" }
            };

            UnityAds.show(zoneId, rewardItemKey, options);
        }
        else
        {
            UnityAdsVideoCompleted(string.Empty, true);
        }
    }

    public void UnityAdsVideoCompleted(string rewardItemKey, bool skipped)
    {
        if (skipped)
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Ads", "Skipped");
        }
        else
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Ads", "Watched");
        }

        StartCoroutine(WaitSomeSeconde());
	}

	IEnumerator WaitSomeSeconde () {
		yield return new WaitForSeconds(0.5f);

		// The quest results open only when CheckNewItem returns false, so only one of the two
		// screens is shown.
		if (!Camera.main.GetComponent<NewItemGUI>().CheckNewItem())
        {
            Camera.main.GetComponent<QuestGUI>().enabled = true;
            Camera.main.GetComponent<QuestGUI>().ShowEndQuestGUI ();
		}
	}

	#endregion
}
