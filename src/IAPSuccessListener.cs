/*
 * Sets up Google Play billing and turns each successful purchase into in-game rewards. The success
 * handler matches the product id and calls the matching grant method. Each grant adds gold to
 * CrystalPocket, saves it, plays a sound, sends an analytics event and adds a localized success
 * popup to the main camera. The ad-removal and support grants also update the saved cash shop
 * flags and refresh the shop. A failed purchase shows a localized error popup instead.
 */
using UnityEngine;
using SmartLocalization;

[AddComponentMenu("Scripts/CashShop/IAPSuccessListener")]
public class IAPSuccessListener : MonoBehaviour 
{
	#region Unity Methods
	void Awake() 
	{ 
		Init();
	}
	#endregion

	#region Methods 
	/// <summary>
	/// Static so it can be called without an instance; Awake calls it when the component loads, and
	/// each call subscribes both handlers once more.
	/// </summary>
	public static void Init()
	{
		IAP.init( "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY" );
		GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
	}

	private static void GoogleIABManager_purchaseFailedEvent(string obj)
	{
		ShowErrorPurchasePopup(obj);
	}

	public static void GoogleIABManager_purchaseSucceededEvent(GooglePurchase obj)
	{
		string unlimitedPack = "sonoflight.unlimitedpack";
		string godPack = "sonoflight.godpack";
		string biggoldPack = "sonoflight.biggoldpack";
		string goldPack = "sonoflight.goldpack";
		string noAdsPack = "sonoflight.noadspack";
		string noAdsPack2 = "sonoflight.noadspack2";
		string supportPack = "sonoflight.supportpack";

		// A product id matching no branch is ignored, with no grant and no consumption.
		if (obj.productId == biggoldPack)
		{
			AddGoldenPack();
			// Consuming after the grant lets the same product be bought again. The no-ads and
			// support branches skip this, so those purchases stay owned.
			GoogleIAB.consumeProduct(obj.productId);
		}
		else if(obj.productId == goldPack)
		{
			AddLightPack();
			GoogleIAB.consumeProduct(obj.productId);
		}
		else if(obj.productId == noAdsPack || obj.productId == noAdsPack2)
			AddNoAdsPack();
		else if(obj.productId == supportPack)
			AddSupportPack();
		else if(obj.productId == godPack)
		{
			AddGodPack();
			GoogleIAB.consumeProduct(obj.productId);
		}
		else if(obj.productId == unlimitedPack)
		{
			AddUnlimitedPack();
			GoogleIAB.consumeProduct(obj.productId);
		}
	}

	public static void AddUnlimitedPack()
	{
		CrystalPocket.Gold += 12000;
		Saver.SavePocket();
		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "UnlimitedPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
	}
	
	public static void AddGodPack()
	{
		CrystalPocket.Gold += 4000;
		Saver.SavePocket();
		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "GodPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
	}
	
	public static void AddGoldenPack()
	{
		CrystalPocket.Gold += 1500;
		Saver.SavePocket();
		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "GoldenPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
	}
	
	public static void AddLightPack()
	{
		CrystalPocket.Gold += 500;
		Saver.SavePocket();
		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "LightPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
	}
	
	public static void AddSupportPack()
	{
		// The support pack adds 10 gold, then clears ads and sets the supporter and skin flags. It
		// also sets the "skin" preference to 1. The shop is refreshed last, so it shows the
		// unlocked state.
		CrystalPocket.Gold += 10;
		Saver.SavePocket();
		UnlockSupporterPack();

		PlayerPrefs.SetInt("skin", 1);
		PlayerPrefs.Save();

		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "SupportPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
		
		NewCashShop.Instance.UpdateShop();
	}

	public static void AddNoAdsPack()
	{
		CrystalPocket.Gold += 10;
		Saver.SavePocket();
		UnlockNoAdsPack();
		SoundManager.PlaySound("Sounds/buy");
		
		GoogleUniversalAnalytics.Instance.sendEventHit( "CashShop", "NoAdsPackBought", null, -1 );
		
		ShowSuccessPurchasePopup();
		
		NewCashShop.Instance.UpdateShop();
	}

	private static void ShowSuccessPurchasePopup()
	{
		// Each popup is a new PopupGUI component on the main camera, filled in after AddComponent
		// returns.
		PopupGUI popup = Camera.main.gameObject.AddComponent<PopupGUI>();
		popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseSuccess");
		popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseSuccessDesc");
		popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}

	private static void ShowErrorPurchasePopup(string error)
	{
		PopupGUI popup = Camera.main.gameObject.AddComponent<PopupGUI>();
		popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseFailure");
		// The raw error string from the billing callback is appended directly after the localized
		// description.
		popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseFailureDesc") + error;
		popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}
	
	public static void UnlockNoAdsPack()
	{
		// Only the ads flag changes here, while UnlockSupporterPack clears it and also sets the
		// supporter and skin flags.
		Saver.CashShopData.Instance.m_IsAdsActive = false;
		Saver.SaveCashShop();
	}
	
	public static void UnlockSupporterPack()
	{
		Saver.CashShopData.Instance.m_IsAdsActive = false;
		Saver.CashShopData.Instance.m_IsSupporter = true;
		Saver.CashShopData.Instance.m_IsSkinAvailable = true;
		Saver.SaveCashShop();
	}
	#endregion
}
