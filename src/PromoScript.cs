using UnityEngine;
using System.Collections.Generic;
using Batch;

/// <summary>
/// Grants promotional rewards from the Batch unlock service. Start attaches the handlers and only
/// then starts the plugin. Automatic offers and successfully redeemed codes both go through
/// BatchRedeemAutomaticOffer, which unlocks the no-ads pack, adds gold and shows a localized popup;
/// restores re-unlock no-ads silently and failed codes show an error popup. RedeemCode only sends
/// the request, whose result arrives through these handlers.
/// </summary>
public class PromoScript : MonoBehaviour
{
    public static PromoScript Instance;
    public BatchPlugin BatchPlugin;

    private void Awake()
    {
        // Set in Awake so other scripts can call RedeemCode from their Start onward; a later
        // PromoScript replaces it.
        Instance = this;
    }

    private void Start()
    {
        // Register to Batch events
        BatchPlugin.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;
        BatchPlugin.Unlock.RestoreSuccess += BatchRestoreSuccess;
        BatchPlugin.Unlock.RedeemCodeSuccess += BatchRedeemCodeSuccess;
        BatchPlugin.Unlock.RedeemCodeFailed += BatchRedeemCodeFailed;  

        // Fill the config with your API Key
        Config config = new Config();
        // True in the editor and in development builds, which pick the dev keys.
        if (Debug.isDebugBuild)
        {
            config.IOSAPIKey = "YOUR_IOS_DEV_API_KEY"; 
            config.AndroidAPIKey = "YOUR_ANDROID_DEV_API_KEY";
        }
        else
        {
            config.IOSAPIKey = "YOUR_IOS_API_KEY"; 
            config.AndroidAPIKey = "YOUR_ANDROID_API_KEY";
        }

        // Starting the Batch Plugin
        BatchPlugin.StartPlugin(config);
    }

   private void BatchRedeemAutomaticOffer(Offer offer)
   {
       Debug.LogWarning("BatchRedeemAutomaticOffer : f=" + offer.Features.Count + " r=" + offer.Resources.Count);
       // Parsing Additional Parameters 
       string message = offer.AdditionalParameters["reward_message_en"];
       // The French message is used only when the localized Language text is exactly fr; every
       // other language keeps English.
       if(SmartLocalization.LanguageManager.Instance.GetTextValue("Language") == "fr"){
            message = offer.AdditionalParameters["reward_message_fr"];
        }

       bool isRewarding = false;
       // Parsing offer Features
       foreach (Feature f in offer.Features)
       {
           string refFeat = f.Reference;
           string valFeat = f.Value;

           // Skipped when ads are already off, so a repeated offer neither unlocks again nor
           // counts as a reward.
           if(refFeat == "NO_ADS_PACK" && Saver.CashShopData.Instance.m_IsAdsActive){
               IAPSuccessListener.UnlockNoAdsPack();
               GoogleUniversalAnalytics.Instance.sendEventHit("Promo","NoAdsPack");
               isRewarding = true;
           }
       }
       // Parsing offer Resources
       foreach (Resource r in offer.Resources)
       {
           string refRes = r.Reference;
           int quantity = r.Quantity;

           if(refRes == "GOLD"){
               // Each GOLD resource is added and saved at once; two of 100 and 50 give 150 gold,
               // two saves and two sounds.
               CrystalPocket.Gold += quantity;
               Saver.SavePocket();
               SoundManager.PlaySound("Sounds/buy");
               GoogleUniversalAnalytics.Instance.sendEventHit("Promo","Gold","",quantity);
                isRewarding = true;
           }
       }

       // Display a pop up info if offer content a message (easy a text to read for user) and offer is rewarding
       if (!string.IsNullOrEmpty(message) && isRewarding)
       {
            // Reached only with a message and at least one grant, so an offer whose pack is
            // already owned shows nothing.
            PopupGUI pop = gameObject.AddComponent<PopupGUI>();
            pop.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("Promotion");
            pop.m_Content = message;
            pop.m_PopUpStyle = PopupGUI.pupupStyle.OK;
       }
   }

   private void BatchRestoreSuccess(List<Feature> features)
   {
       Debug.LogWarning("BatchRestoreSuccess : f=" + features.Count);
       // Parsing offer Features
       foreach (Feature f in features)
       {
           string refFeat = f.Reference;
           string valFeat = f.Value;

           // Same no-ads rule as offers, but with no popup or analytics event.
           if(refFeat == "NO_ADS_PACK" && Saver.CashShopData.Instance.m_IsAdsActive){
               IAPSuccessListener.UnlockNoAdsPack();
           }
       }
   }

   public void RedeemCode(string code){
       BatchPlugin.Unlock.RedeemCode(code);
   }

   private void BatchRedeemCodeSuccess(string code, Offer offer)
   {
       // Code rewards reuse the offer path and all its rules.
       BatchRedeemAutomaticOffer(offer);
   }

   private void BatchRedeemCodeFailed(string code, FailReason reason, CodeErrorInfo infos)
   {
       PopupGUI pop = gameObject.AddComponent<PopupGUI>();
       pop.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("Error");
       pop.m_PopUpStyle = PopupGUI.pupupStyle.OK;
       // Other reasons append the reason and error type after the localized text, separated by a
       // slash.
       if(reason == FailReason.INVALID_CODE){
           pop.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("InvalidCode");
       }else{
           pop.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("PurchaseFailureDesc");
           pop.m_Content += reason.ToString() + "/" + infos.Type.ToString();
       }
   }
}
