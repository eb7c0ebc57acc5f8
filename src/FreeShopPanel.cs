/*
 * A uGUI panel showing one free offer chosen by m_ArticleType. Start loads localised sprites into
 * fixed child paths and wires the button to LikeUs, FollowUs or WatchThis. These open a social
 * link and pay 10 gold after a second, or play a rewarded video. In the editor a video is
 * simulated through NewCashShop.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using SmartLocalization;

public class FreeShopPanel : MonoBehaviour
{
	public enum FreeArticle
	{
		LikeUs,
		FollowUs,
		WatchThis
	}
	
	public FreeArticle m_ArticleType;
	
	void Start ()
	{
		LocalizeFreeImg ();
		SwitchArticle ();
		SetButtonAction ();
	}
	
	void SwitchArticle ()
	{
		switch (m_ArticleType) {
		case FreeArticle.LikeUs:
			LocalizeArticleImg ("CashShopFacebook");
			break;
			
		case FreeArticle.FollowUs:
			LocalizeArticleImg ("CashShopTwitter");
			break;
			
		case FreeArticle.WatchThis:
			LocalizeArticleImg ("CashShopVideo");
			break;
		}
	}
	
	void LocalizeArticleImg (string locID)
	{
		Sprite imgSprite = Resources.Load<Sprite> (LanguageManager.Instance.GetTextValue (locID));
		// Requires a child at PanelButton/Button with an Image; SetButtonAction uses the same path
		// for its Button.
		transform.FindChild ("PanelButton/Button").GetComponent<Image> ().sprite = imgSprite;
	}
	
	void LocalizeFreeImg ()
	{
		Sprite imgSprite = Resources.Load<Sprite> (LanguageManager.Instance.GetTextValue ("FreeImg"));
		transform.FindChild ("PanelFreeImg/FreeImg").GetComponent<Image> ().sprite = imgSprite;
	}
	
	void SetButtonAction ()
	{
		Button.ButtonClickedEvent buttonAction = transform.FindChild ("PanelButton/Button").GetComponent<Button> ().onClick;
		
		switch (m_ArticleType) {
		case FreeArticle.LikeUs:
			buttonAction.AddListener (LikeUs);
			break;
			
		case FreeArticle.FollowUs:
			buttonAction.AddListener (FollowUs);
			break;
			
		case FreeArticle.WatchThis:
			buttonAction.AddListener (WatchThis);
			break;
		}
	}
	
	#region Button action
	public void LikeUs ()
	{
		GoogleUniversalAnalytics.Instance.sendSocialHit ("Facebook", "Like", "ExampleStudioFacebook");
		Application.OpenURL ("http://www.facebook.com/ExampleStudio");
		Saver.RecordsData.Instance.m_IsCashShopFacebookClicked = true;
		Saver.SaveRecords ();
		
		StartCoroutine (WaitSound ());
	}
	
	public void FollowUs ()
	{
		GoogleUniversalAnalytics.Instance.sendSocialHit ("Twitter", "Follow", "ExampleStudioTwitter");
		Application.OpenURL ("http://twitter.com/example_studio");
		Saver.RecordsData.Instance.m_IsCashShopTwitterClicked = true;
		Saver.SaveRecords ();
		
		StartCoroutine (WaitSound ());
	}
	
	public void WatchThis ()
	{
		if (!Application.isEditor) {
			GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "WatchVideo");
			UnityAds.show ("YOUR_UNITY_ADS_ZONE_ID", "Key1406894193772");
		} else {
			// The editor has no ads, so a finished, unskipped video is simulated with the same
			// reward key.
			NewCashShop.Instance.UnityAdsVideoCompleted ("Key1406894193772", false);
		}
	}
	#endregion

	/// <summary>
	/// Pays the 10-gold social reward one second later, saves it and asks NewCashShop to refresh.
	/// </summary>
	IEnumerator WaitSound ()
	{
		yield return new WaitForSeconds (1F);
		CrystalPocket.Gold += 10;
		Saver.SavePocket ();
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
		NewCashShop.Instance.UpdateShop ();
	}
}
