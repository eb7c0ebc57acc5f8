/*
 * Runs the cash shop as an immediate-mode GUI. Awake asks the IAP plugin for four products, and
 * GlobalCompetionHandler stores the reply in the shared m_Products list. OnGUI then draws one row
 * per offer each frame, choosing rows by m_CrystalNeeded and by the saved ads and supporter flags.
 * Clicking a paid row opens a PopupGUI through ShowPopupProduct, whose close event reaches
 * OnPurshaseClose to start the store purchase; the static Add and Unlock methods grant gold and
 * flags and save them. Free rows pay gold after a social link is opened or a rewarded video
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CashShopGUI : BaseScript
{
	/// <summary>
	/// Set only by the first instance to wake; later instances leave it pointing at the first.
	/// </summary>
	public static CashShopGUI Instance;

	/// <summary>
	/// Static and shared by all instances; GlobalCompetionHandler replaces it with a copy of the
	/// store reply, and until then it is empty, so no paid rows are drawn.
	/// </summary>
	public static List<IAPProduct> m_Products = new List<IAPProduct> ();
	
	private GUISkin m_GUISkin;
	
	private GUIStyle m_AreaStyle;
	private GUIStyle m_ButtonStyle;
	private GUIStyle m_Title;
	private GUIStyle m_RedButtonStyle;
	
	private GUIStyle m_CashShopFacebook;
	private GUIStyle m_CashShopTwitter;
	private GUIStyle m_CashShopNoAds;
	private GUIStyle m_CashShopGoldPack;
	private GUIStyle m_CashShopBigGoldPack;
	private GUIStyle m_CashShopSupportPack;
	private GUIStyle m_CashShopVideo;
	
	private GUIStyle m_Icon2Style;
	
	private GUIStyle m_TextCash;
	
	private GUIStyle m_DarkScreen;
	
	private Texture m_FreeImg;
	
	/// <summary>
	/// Layout area in a virtual space 500 units wide; OnGUI scales it up to real pixels with
	/// GUI.matrix.
	/// </summary>
	private Rect m_AreaRect;
	
	/// <summary>
	/// Extra shrink factor for wider screens: 1 for tall phones, 1.2 or 1.3 for squarer screens, so
	/// the shop appears narrower and centred.
	/// </summary>
	private float m_RatioScreen = 1F;
	
	/// <summary>
	/// The UI that was active before the shop opened; it is re-enabled when the shop closes.
	/// </summary>
	public MonoBehaviour m_PreviousUI;
	
	/// <summary>
	/// Controls which offers are listed: at 50 or below the free rows appear and the no-ads and
	/// support rows come first; up to 500 the light pack appears; above 50 the no-ads and support
	/// rows move below the golden pack.
	/// </summary>
	public int m_CrystalNeeded;
	
	private string m_BackText;
	private string m_ShopText;
	private string m_FreeText;
	private string m_MoneyText;
	
	private void Awake ()
	{
		if (Instance == null) {
			Instance = this;
		}
		
		// The store must be initialised before product data is requested on the next line.
		IAP.init (@"YOUR_BASE64_ENCODED_RSA_PUBLIC_KEY"); // put your base64 encoded RSA public key here
		
		// The reply arrives asynchronously in GlobalCompetionHandler; the two arrays differ only
		// in the no-ads identifier, and both forms are matched later.
		IAP.requestProductData(new string[] { "sonoflight.noadspack2", "sonoflight.supportpack", "sonoflight.goldpack", "sonoflight.biggoldpack" }, new String[] { "sonoflight.noadspack", "sonoflight.supportpack", "sonoflight.goldpack", "sonoflight.biggoldpack" }, GlobalCompetionHandler);
	}
	
	private void Start ()
	{
		m_GUISkin = Resources.Load ("GUI Skins/SpaceSkin") as GUISkin;
		
		// Height over width, for example 1920/1080 ≈ 1.78 keeps the ratio at 1, while 1024/768 ≈
		// 1.33 falls below 1.4 and picks 1.3.
		float ratio = (float)Screen.height / (float)Screen.width;
		
		if (ratio < 1.4F) {
			m_RatioScreen = 1.3F;
		} else if (ratio < 1.6F) {
			m_RatioScreen = 1.2F;
		}
		
		// Must run after the skin is loaded above, because every style is read from it.
		UpdateStyles ();
		UpdateRects ();
		
		UnityAds.setVideoCompletedDelegate (UnityAdsVideoCompleted);
		m_FreeImg = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("FreeImg")) as Texture;
		
		m_BackText = SmartLocalization.LanguageManager.Instance.GetTextValue ("Back");
		m_ShopText = SmartLocalization.LanguageManager.Instance.GetTextValue ("Shop");
		m_FreeText = SmartLocalization.LanguageManager.Instance.GetTextValue ("Free");
		m_MoneyText = SmartLocalization.LanguageManager.Instance.GetTextValue ("Money");
	}
	
	private void UpdateStyles ()
	{
		// Copied rather than shared because its padding is changed below, which would otherwise
		// alter the skin's own Box style.
		m_AreaStyle = new GUIStyle (m_GUISkin.GetStyle ("Box"));
		
		m_ButtonStyle = (m_GUISkin.GetStyle ("Button"));
		m_RedButtonStyle = (m_GUISkin.GetStyle ("RedButton"));
		m_Title = (m_GUISkin.GetStyle ("TitleGun"));
		
		// These styles are copied so their backgrounds can be swapped for the localised textures
		// below without touching the skin.
		m_CashShopFacebook = new GUIStyle (m_GUISkin.GetStyle ("CashShopFacebook"));
		m_CashShopTwitter = new GUIStyle (m_GUISkin.GetStyle ("CashShopTwitter"));
		m_CashShopNoAds = new GUIStyle (m_GUISkin.GetStyle ("CashShopNoAds"));
		m_CashShopGoldPack = new GUIStyle (m_GUISkin.GetStyle ("CashShopGoldPack"));
		m_CashShopBigGoldPack = new GUIStyle (m_GUISkin.GetStyle ("CashShopBigGoldPack"));
		m_CashShopSupportPack = new GUIStyle (m_GUISkin.GetStyle ("CashShopSupportPack"));
		m_CashShopVideo = new GUIStyle (m_GUISkin.GetStyle ("CashShopVideo"));
		
		m_Icon2Style = (m_GUISkin.GetStyle ("Icon2"));
		
		m_AreaStyle.padding.left = 30;

		m_CashShopFacebook.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopFacebook")) as Texture2D;
		m_CashShopTwitter.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopTwitter")) as Texture2D;
		m_CashShopNoAds.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopNoAdsPack")) as Texture2D;
		m_CashShopGoldPack.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopLightPack")) as Texture2D;
		m_CashShopBigGoldPack.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopGoldenPack")) as Texture2D;
		m_CashShopSupportPack.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopSupportPack")) as Texture2D;
		m_CashShopVideo.normal.background = Resources.Load (SmartLocalization.LanguageManager.Instance.GetTextValue ("CashShopVideo")) as Texture2D;
		
		m_TextCash = m_GUISkin.GetStyle ("CashPrice");
		m_DarkScreen = m_GUISkin.GetStyle ("BlackScreen");
	}
	
	/// <summary>
	/// Keeps the area 500 units wide and sets its height so that, after scaling by
	/// Screen.width/500/m_RatioScreen, it fills the screen height. On 768×1024 with ratio 1.3, the
	/// scale is about 1.18 and the height about 867 units, which is 1024 pixels. The area is
	/// centred horizontally and anchored to the bottom.
	/// </summary>
	private void UpdateRects ()
	{
		m_AreaRect = new Rect (0, 0, 500, Screen.height);
		m_AreaRect.height /= Screen.width / 500F / m_RatioScreen;
		m_AreaRect.x = Screen.width * 0.5F - m_AreaRect.width * 0.5F;
		m_AreaRect.y = Screen.height - m_AreaRect.height;
	}
	
	/// <summary>
	/// Waits one second, then pays the 10-gold social reward and saves it.
	/// </summary>
	private IEnumerator WaitSound ()
	{
		yield return new WaitForSeconds (1F);
		CrystalPocket.Gold += 10;
		Saver.SavePocket ();
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
	}
	
	private void OnGUI ()
	{
		// Draws a full-screen dark overlay in unscaled pixels before the scaling matrix is
		// applied.
		GUILayout.BeginArea (new Rect (0, 0, Screen.width, Screen.height), m_DarkScreen);
		GUILayout.EndArea ();
		
		// Scales by Screen.width/500/m_RatioScreen and translates so the area's bottom centre
		// lands on the screen's bottom centre. With 768×1024 and ratio 1.3, the 500-unit width
		// becomes about 591 pixels starting near x = 89, and the full 1024-pixel height is
		// covered.
		GUI.matrix = Matrix4x4.TRS (-new Vector3 ((m_AreaRect.x + m_AreaRect.width * 0.5F) * (Screen.width / 500F) / m_RatioScreen - Screen.width * 0.5F, (m_AreaRect.y + m_AreaRect.height) * (Screen.width / 500F) / m_RatioScreen - Screen.height), Quaternion.identity, Vector3.one * (Screen.width / 500F) / m_RatioScreen);
		
		GUILayout.BeginArea (m_AreaRect, m_AreaStyle);
		
		GUILayout.Label (m_ShopText, m_Title);
		
		//FACEBOOK
		if (m_CrystalNeeded <= 50 && !Saver.RecordsData.Instance.m_IsCashShopFacebookClicked) {
			GUILayout.BeginHorizontal ();
			
			GUILayout.Label (m_FreeImg, GUIStyle.none);
			if (GUIButton ("", m_CashShopFacebook)) {
				GoogleUniversalAnalytics.Instance.sendSocialHit ("Facebook", "Like", "ExampleStudioFacebook");
				Application.OpenURL ("http://www.facebook.com/ExampleStudio");
				Saver.RecordsData.Instance.m_IsCashShopFacebookClicked = true;
				Saver.SaveRecords ();
				
				StartCoroutine (WaitSound ());
			}
			
			GUILayout.EndHorizontal ();
		}
		
		//TWITTER
		if (m_CrystalNeeded <= 50 && !Saver.RecordsData.Instance.m_IsCashShopTwitterClicked) {
			GUILayout.BeginHorizontal ();
			
			GUILayout.Label (m_FreeImg, GUIStyle.none);
			if (GUIButton ("", m_CashShopTwitter)) {
				GoogleUniversalAnalytics.Instance.sendSocialHit ("Twitter", "Follow", "ExampleStudioTwitter");
				Application.OpenURL ("http://twitter.com/example_studio");
				Saver.RecordsData.Instance.m_IsCashShopTwitterClicked = true;
				Saver.SaveRecords ();
				
				StartCoroutine (WaitSound ());
			}
			
			GUILayout.EndHorizontal ();
		}
		
		//VIDEO
		if ((Application.isEditor || UnityAds.canShowAds () && UnityAds.canShow ())) {
			GUILayout.BeginHorizontal ();
			
			GUILayout.Label (m_FreeImg, GUIStyle.none);
			if (GUIButton ("", m_CashShopVideo)) {
				if (!Application.isEditor) {
					GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "WatchVideo");
					// The real reward is paid later in UnityAdsVideoCompleted, which matches this
					// same key.
					UnityAds.show ("YOUR_UNITY_ADS_ZONE_ID", "Key1406894193772");
				} else {
					CrystalPocket.Gold += 15;
					Saver.SavePocket ();
					SoundManager.PlaySound ("Sounds/buy", 1.0F);
				}
			}
			
			GUILayout.EndHorizontal ();
		}
		
		//PACK SUPPORT
		if (m_CrystalNeeded <= 50) {
			NoAdsAndSupportPack ();
		}
		
		//PACK DOSH
		if (m_CrystalNeeded <= 500) {
			GUILayout.BeginHorizontal ();
			
			// Rows for products the store has not returned yet are skipped, leaving only an empty
			// horizontal group.
			IAPProduct productLightPack = m_Products.Find (p => {
				return p.productId == "sonoflight.goldpack";
			});
			
			if (productLightPack != null) {
				GUILayout.Label (productLightPack.price, m_TextCash);
				if (GUIButton ("", m_CashShopGoldPack)) {
					ShowPopupProduct (productLightPack);
				}
			}
			
			GUILayout.EndHorizontal ();
		}
		
		GUILayout.BeginHorizontal ();
		
		//GOLDEN PACK
		IAPProduct productGoldenPack = m_Products.Find (p => {
			return p.productId == "sonoflight.biggoldpack";
		});
		
		if (productGoldenPack != null) {
			GUILayout.Label (productGoldenPack.price, m_TextCash);
			if (GUIButton ("", m_CashShopBigGoldPack)) {
				ShowPopupProduct (productGoldenPack);
			}
		}
		
		GUILayout.EndHorizontal ();
		
		if (m_CrystalNeeded > 50) {
			NoAdsAndSupportPack ();
		}
		
		GUILayout.FlexibleSpace ();
		
		// The matrix is still scaled here, so the Back button is laid out in the same virtual
		// space.
		if (GUIButton (m_BackText, m_RedButtonStyle)) {
			SoundManager.PlaySound ("Sounds/click1", 1.0F);
			enabled = false;
			m_PreviousUI.enabled = true;
		}
		
		GUILayout.EndArea ();
		// Reset so that GUI drawn later by other components is not scaled.
		GUI.matrix = Matrix4x4.identity;
	}
	
	/// <summary>
	/// Draws the no-ads and support rows. Nothing is drawn for a supporter, and the no-ads row is
	/// drawn only while ads are still active. Either no-ads product identifier is accepted.
	/// </summary>
	private void NoAdsAndSupportPack ()
	{
		if (Saver.CashShopData.Instance.m_IsSupporter) {
			return;
		}
		
		//PACK NOADS
		if (Saver.CashShopData.Instance.m_IsAdsActive) {
			GUILayout.BeginHorizontal ();
			
			IAPProduct productNoAds = m_Products.Find (p => {
				return p.productId == "sonoflight.noadspack" || p.productId == "sonoflight.noadspack2";
			});
			
			if (productNoAds != null) {
				GUILayout.Label (productNoAds.price, m_TextCash);
				if (GUIButton ("", m_CashShopNoAds)) {
					ShowPopupProduct (productNoAds);
				}
			}
			
			GUILayout.EndHorizontal ();
		}
		
		//PACK SUPPORT
		if (!Saver.CashShopData.Instance.m_IsSupporter) {
			GUILayout.BeginHorizontal ();
			
			IAPProduct productSupporter = m_Products.Find (p => {
				return p.productId == "sonoflight.supportpack";
			});
			
			if (productSupporter != null) {
				GUILayout.Label (productSupporter.price, m_TextCash);
				if (GUIButton ("", m_CashShopSupportPack)) {
					ShowPopupProduct (productSupporter);
				}
			}
			
			GUILayout.EndHorizontal ();
		}
	}
	
	#region Unblock Packs
	/// <summary>
	/// Store callback: stores a copy of the product list, then re-applies the non-consumable packs
	/// already owned on Android so saved flags match past purchases.
	/// </summary>
	public static void GlobalCompetionHandler (List<IAPProduct> products)
	{
		m_Products = products.ToList<IAPProduct> ();
		
		foreach (GooglePurchase purchasedItem in IAP.androidPurchasedItems) {
			string productId = purchasedItem.productId;
			
			if (productId == "sonoflight.supportpack") {
				UnlockSupporterPack ();
			} else if (productId == "sonoflight.noadspack") {
				UnlockNoAdsPack ();
			}
		}
	}
	
	/// <summary>
	/// Opens the purchase popup for the first product in a reply; a null or empty reply does
	/// nothing.
	/// </summary>
	public void completionHandler (List<IAPProduct> products)
	{
		if (products == null || products.Count == 0) {
			return;
		}
		
		ShowPopupProduct (products [0]);
	}
	
	/// <summary>
	/// Adds a buy/cancel PopupGUI to this GameObject and subscribes to its close event. While the
	/// popup exists, GUIButton draws shop buttons as labels, so no second purchase can be started.
	/// </summary>
	public void ShowPopupProduct (IAPProduct product)
	{
		if (product == null) {
			ShowErrorPurchasePopup ("Unknow error");
			return;
		}
		
		SoundManager.PlaySound ("Sounds/click1", 1.0F);
		
		PopupGUI m_Pupup = (PopupGUI)gameObject.AddComponent<PopupGUI> ();
		
		// Cuts the title just before the bracket and the character preceding it. For example,
		// "Gold Pack (Game)" has '(' at index 10, giving Substring(0, 9) = "Gold Pack".
		int whiteSpaceIndex = product.title.IndexOf ('(');
		
		if (whiteSpaceIndex > 0) {
			m_Pupup.m_Title = product.title.Substring (0, whiteSpaceIndex - 1);
		} else {
			m_Pupup.m_Title = product.title;
		}
		
		m_Pupup.m_Content = product.description;
		
		m_Pupup.m_PopUpStyle = PopupGUI.pupupStyle.BUY_CANCEL;
		
		m_Pupup.m_Price = product.price;
		
		m_Pupup.m_Product = product;
		
		if (product.productId == "sonoflight.supportpack") {
			m_Pupup.m_Texture = Resources.Load ("Sprites/GUI/SkinOverview") as Texture;
		}
		
		m_Pupup.OnPopUpCloseEvent += OnPurshaseClose;
	}
	
	/// <summary>
	/// Routes a BUY answer to the matching purchase method; unknown identifiers get an error popup,
	/// and any other answer is logged as a cancel.
	/// </summary>
	private void OnPurshaseClose (PopupGUI sender, PopupGUI.pupupAnswer answer)
	{
		if (sender == null || sender.m_Product == null) {
			return;
		}
		
		if (answer == PopupGUI.pupupAnswer.BUY) {
			if (sender.m_Product.productId == "sonoflight.biggoldpack") {
				BuyGoldenPack ();
			} else if (sender.m_Product.productId == "sonoflight.goldpack") {
				BuyLightPack ();
			} else if (sender.m_Product.productId == "sonoflight.supportpack") {
				BuySupportPack ();
			} else if (sender.m_Product.productId == "sonoflight.noadspack" || sender.m_Product.productId == "sonoflight.noadspack2") {
				BuyNoAdsPack ();
			} else {
				ShowErrorPurchasePopup ("Unknow product ID");
				return;
			}
		} else {
			GoogleUniversalAnalytics.Instance.sendEventHit ("Cashshop", "BuyCancel", sender.m_Product.title);
		}
	}
	#endregion
	
	#region Packs
	/// <summary>
	/// Starts a consumable purchase; failures or exceptions in the callback show the error popup.
	/// </summary>
	private void BuyGoldenPack ()
	{
		string productId = "sonoflight.biggoldpack";
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "GoldenPackVisit");
		IAP.purchaseConsumableProduct (productId, (didSucceed, error) => {
			
			try {
				if (!didSucceed) {
					ShowErrorPurchasePopup (error);
				} else {
					
				}
			} catch (Exception e) {
				ShowErrorPurchasePopup (e.Message);
			}
		});
	}
	
	/// <summary>
	/// Grants the golden pack reward: 1500 gold, saved, with sound, analytics and a success popup.
	/// </summary>
	public static void AddGoldenPack ()
	{
		CrystalPocket.Gold += 1500;
		Saver.SavePocket ();
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "GoldenPackBought");
		ShowSuccessPurchasePopup ();
	}
	
	/// <summary>
	/// Static, so it attaches the popup to the main camera's GameObject instead of to this
	/// component's own object.
	/// </summary>
	private static void ShowSuccessPurchasePopup ()
	{
		PopupGUI m_Pupup = (PopupGUI)Camera.main.gameObject.AddComponent<PopupGUI> ();
		
		m_Pupup.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue ("PurchaseSuccess");
		
		m_Pupup.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue ("PurchaseSuccessDesc");
		
		m_Pupup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}
	
	private void ShowErrorPurchasePopup (string error)
	{
		PopupGUI m_Pupup = (PopupGUI)gameObject.AddComponent<PopupGUI> ();
		
		m_Pupup.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue ("PurchaseFailure");
		
		// The store's error text is appended directly after the localised description.
		m_Pupup.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue ("PurchaseFailureDesc") + error;
		
		m_Pupup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}
	
	private void BuyLightPack ()
	{
		string productId = "sonoflight.goldpack";
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "LightPackVisit");
		IAP.purchaseConsumableProduct (productId, (didSucceed, error) => {
			
			if (!didSucceed) {
				ShowErrorPurchasePopup (error);
			} else {
				
			}
		});
	}
	
	/// <summary>
	/// Grants 500 gold for the light pack, saves it and shows the success popup.
	/// </summary>
	public static void AddLightPack ()
	{
		CrystalPocket.Gold += 500;
		Saver.SavePocket ();
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "LightPackBought");
		ShowSuccessPurchasePopup ();
	}
	
	private void BuySupportPack ()
	{
		string productId = "sonoflight.supportpack";
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "SupportPackVisit");
		// Non-consumable purchase; the outcome is logged, and failures show the error popup.
		IAP.purchaseNonconsumableProduct (productId, (didSucceed, error) => {
			Debug.Log ("purchasing product " + productId + " result: " + didSucceed);
			
			if (!didSucceed) {
				ShowErrorPurchasePopup (error);
			} else {
				
			}
		});
	}
	
	/// <summary>
	/// Adds 10 gold and the supporter unlock, and stores the skin choice 1 in PlayerPrefs.
	/// </summary>
	public static void AddSupportPack ()
	{
		CrystalPocket.Gold += 10;
		Saver.SavePocket ();
		UnlockSupporterPack ();
		
		PlayerPrefs.SetInt ("skin", 1);
		PlayerPrefs.Save ();
		
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "SupportPackBought");
		ShowSuccessPurchasePopup ();
	}
	
	private void BuyNoAdsPack ()
	{
		string productId = "sonoflight.noadspack";
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "NoAdsPackVisit");
		IAP.purchaseNonconsumableProduct (productId, (didSucceed, error) => {
			Debug.Log ("purchasing product " + productId + " result: " + didSucceed);
			
			if (!didSucceed) {
				ShowErrorPurchasePopup (error);
			} else {
				
			}
		});
	}
	
	/// <summary>
	/// Adds 10 gold, turns ads off through UnlockNoAdsPack and shows the success popup.
	/// </summary>
	public static void AddNoAdsPack ()
	{
		CrystalPocket.Gold += 10;
		Saver.SavePocket ();
		UnlockNoAdsPack ();
		SoundManager.PlaySound ("Sounds/buy", 1.0F);
		GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "NoAdsPackBought");
		ShowSuccessPurchasePopup ();
	}
	#endregion
	
	#region Packs Unlocker
	public static void UnlockNoAdsPack ()
	{
		Saver.CashShopData.Instance.m_IsAdsActive = false;
		Saver.SaveCashShop ();
	}
	
	/// <summary>
	/// The supporter pack implies no ads, so it clears the ads flag too and makes the skin
	/// available before saving.
	/// </summary>
	public static void UnlockSupporterPack ()
	{
		Saver.CashShopData.Instance.m_IsAdsActive = false;
		Saver.CashShopData.Instance.m_IsSupporter = true;
		Saver.CashShopData.Instance.m_IsSkinAvailable = true;
		Saver.SaveCashShop ();
	}
	#endregion
	
	/// <summary>
	/// Rewarded-video callback: skipped videos give nothing; a completed video with the shop's
	/// reward key pays 15 gold, saves it and shows a popup.
	/// </summary>
	public void UnityAdsVideoCompleted (string rewardItemKey, bool skipped)
	{
		if (skipped) {
			
		} else {
			if (rewardItemKey == "Key1406894193772") {
				CrystalPocket.Gold += 15;
				Saver.SavePocket ();
				
				SoundManager.PlaySound ("Sounds/buy", 1.0F);
				GoogleUniversalAnalytics.Instance.sendEventHit ("CashShop", "WatchVideoCompleted");
				
				PopupGUI m_Pupup = (PopupGUI)gameObject.AddComponent<PopupGUI> ();
				
				m_Pupup.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue ("WatchVideoCompletedTitle");
				
				m_Pupup.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue ("WatchVideoCompleted");
				
				m_Pupup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
			}
		}
	}
	
	/// <summary>
	/// Fills the "@" placeholder of the localised money template, so a template of "@ €" and a
	/// price of 0.99 give "0.99 €".
	/// </summary>
	private string GetPrice (float price)
	{
		string moneytext = SmartLocalization.LanguageManager.Instance.GetTextValue ("Money");
		moneytext = moneytext.Replace ("@", price.ToString ());
		return moneytext;
	}
	
	/// <summary>
	/// Registers for input at menu priority while the shop is visible and unregisters on disable,
	/// so the escape action reaches this component only while it is shown.
	/// </summary>
	private void OnEnable ()
	{
		GoogleUniversalAnalytics.Instance.sendAppScreenHit ("CashShop");
		InputManager.Instance.AddListener (this, InputManager.Priority.MENU);
	}
	
	private void OnDisable ()
	{
		InputManager.Instance.RemoveListener (this);
	}
	
	/// <summary>
	/// Invalidates the escape action, then closes the shop and restores the previous UI when one is
	/// set.
	/// </summary>
	public override void OnEventBegin (ActionEvent action)
	{
		base.OnEventBegin (action);
		
		if (action.Action == InputManager.Action.ECHAP) {
			action.Invalidate ();
			enabled = false;
			if (m_PreviousUI) {
				m_PreviousUI.enabled = true;
			}
		}
	}
	
	#region GUILayout Overloads
	private bool GUIButton (string text, GUIStyle style, GUILayoutOption options)
	{
		if ((WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || (PopupGUI.Instance || RateMeGUI.Instance)) {
			GUILayout.Label (text, style, options);
			return false;
		}
		
		return GUILayout.Button (text, style, options);
	}
	
	/// <summary>
	/// While a waiting, info, popup or rate-me window is up, the button is drawn as a label of the
	/// same style and returns false. The layout stays identical, but clicks are ignored.
	/// </summary>
	private bool GUIButton (string text, GUIStyle style)
	{
		if ((WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || (PopupGUI.Instance || RateMeGUI.Instance)) {
			GUILayout.Label (text, style);
			return false;
		}
		
		return GUILayout.Button (text, style);
	}
	#endregion
}
