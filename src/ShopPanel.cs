/*
 * A single paid article row in the cash shop. Its creator sets m_ArticleType and m_Product, and
 * Start then fills in the price, loads a localized picture for the article type and wires up the
 * button. A click opens a buy/cancel popup built from the product's store data. Closing it with
 * BUY starts the store purchase for that product id, and any other answer logs a cancel event.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ShopPanel : MonoBehaviour {

	public enum Article
	{
		NoAdsPack, 
		SupporterPack,
		LightPack,
		GoldenPack,
        GodPack,
        UnlimitedPack
	};
	/// <summary>
	/// Read in Start to choose the picture, so it must be set before then.
	/// </summary>
	public Article m_ArticleType;
	/// <summary>
	/// SetPrice reads its price in Start, so it must also be set before then.
	/// </summary>
	public IAPProduct m_Product;
	
	// Use this for initialization
	void Start () {
		SetPrice ();
		SwitchArticle();
		SetButtonAction ();
	}
	
	private void SwitchArticle()
	{
		if (m_ArticleType == Article.NoAdsPack)
		{
				LocalizeArticleImg("CashShopNoAdsPack");
		}
		else if (m_ArticleType == Article.SupporterPack)
		{
			LocalizeArticleImg("CashShopSupportPack");
		}
        else if (m_ArticleType == Article.LightPack)
        {
            LocalizeArticleImg("CashShopLightPack");
        }
        else if (m_ArticleType == Article.GoldenPack)
        {
            LocalizeArticleImg("CashShopGoldenPack");
        }
        else if (m_ArticleType == Article.GodPack)
        {
            LocalizeArticleImg("CashShopGodPack");
        }
        else if (m_ArticleType == Article.UnlimitedPack)
        {
            LocalizeArticleImg("CashShopUnlimitedPack");
        }
	}

	/// <summary>
	/// The localized value of locID is a Resources sprite path, so each language can use its own
	/// picture; SetNativeSize then resizes the button to fit the sprite.
	/// </summary>
	private void LocalizeArticleImg(string locID)
	{
		Sprite picture = Resources.Load<Sprite>(LanguageManager.Instance.GetTextValue(locID));
		transform.FindChild("PanelButton/Button").GetComponent<Image>().sprite = picture;
		transform.FindChild("PanelButton/Button").GetComponent<Image>().SetNativeSize();
	}
	
	private void SetPrice()
	{
		transform.FindChild("PanelPrice/TextPrice").GetComponent<Text>().text = m_Product.price;
	}

	private void SetButtonAction()
	{
		Button.ButtonClickedEvent onClickEvent = transform.FindChild("PanelButton/Button").GetComponent<Button>().onClick;
		onClickEvent.AddListener(ShowPopupProduct);

	}
	/// <summary>
	/// Opens the buy/cancel popup on this panel's object and wires its close event to
	/// OnPurshaseClose.
	/// </summary>
	public void ShowPopupProduct()
	{
        if (m_Product == null)
        {
            ShowErrorPurchasePopup("Unknow error");
            return;
        }
		SoundManager.PlaySound ("Sounds/click1", 1f);
		PopupGUI popup = gameObject.AddComponent<PopupGUI>();
        // If the title contains '(' after its first character, it is cut before it, also dropping
        // the character just before. For example, in "Gold Pack (X)" the '(' is at index 10, so
        // Substring(0, 9) gives "Gold Pack".
        int stringDescriptionEnd = m_Product.title.IndexOf('(');
        if (stringDescriptionEnd > 0)
        {
            popup.m_Title = m_Product.title.Substring(0, stringDescriptionEnd - 1);
        } 
        else
        {
            popup.m_Title = m_Product.title;
        }
        popup.m_Content = m_Product.description;
        popup.m_PopUpStyle = PopupGUI.pupupStyle.BUY_CANCEL;
        popup.m_Price = m_Product.price;
		popup.m_Product = m_Product;
        // The supporter popup also shows a skin preview texture.
        if (m_Product.productId == "sonoflight.supportpack")
        {
            popup.m_Texture = Resources.Load<Texture>("Sprites/GUI/SkinOverview");
        }
		popup.OnPopUpCloseEvent += OnPurshaseClose;
	}
	
	private static void ShowSuccessPurchasePopup(){
		// Attaches to the main camera's object rather than to a panel.
		PopupGUI popup = Camera.main.gameObject.AddComponent<PopupGUI>();
		popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseSuccess");
		popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseSuccessDesc");
		popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}
	
	private void ShowErrorPurchasePopup(string error){
		PopupGUI popup = gameObject.AddComponent<PopupGUI>();
		popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseFailure");
		// The raw error text is appended directly after the localized description.
		popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseFailureDesc") + error;
		popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
	}
	
	/// <summary>
	/// Ignores closes that have no sender or product. BUY dispatches on the product id, with both
	/// no-ads ids going to the same purchase, and an unknown id shows an error popup. Any other
	/// answer logs a cancel event with the product title.
	/// </summary>
	private void OnPurshaseClose(PopupGUI sender, PopupGUI.pupupAnswer answer){
        if (sender == null || sender.m_Product == null)
            return;
		if (answer == PopupGUI.pupupAnswer.BUY)
		{
				string productId = sender.m_Product.productId;
				if (productId == "sonoflight.biggoldpack")
				{
						BuyGoldenPack ();
				} 
                else if (productId == "sonoflight.goldpack")
                {
                    BuyLightPack();
                }
                else if (productId == "sonoflight.godpack")
                {
                    BuyGodPack();
                }
                else if (productId == "sonoflight.unlimitedpack")
                {
                    BuyUnlimitedPack();
                }
                else if (productId == "sonoflight.supportpack")
                {
                        BuySupportPack ();
                } 
                else if (productId == "sonoflight.noadspack" || productId == "sonoflight.noadspack2")
                {
					BuyNoAdsPack ();
				}
                else
                {
                    ShowErrorPurchasePopup("Unknow product ID");
                    return;
                }

		}
		else 
		{
				GoogleUniversalAnalytics.Instance.sendEventHit ("Cashshop", "BuyCancel", sender.m_Product.title, -1);

		}
	}

    /// <summary>
    /// Each Buy method logs a visit event and then requests the store purchase of its id. The four
    /// crystal packs use the consumable call, so they can be bought again.
    /// </summary>
    private void BuyUnlimitedPack()
    {
        string id = "sonoflight.unlimitedpack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "UnlimitedPackVisit", null, -1);
        IAP.purchaseConsumableProduct(id, (didSucceed, error) =>
        {
            return;
        });
    }
    private void BuyGodPack()
    {
        string id = "sonoflight.godpack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "GodPackVisit", null, -1);
        IAP.purchaseConsumableProduct(id, (didSucceed, error) =>
        {
            return;
        });
    }
    private void BuyGoldenPack()
    {
        string id = "sonoflight.biggoldpack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "GoldenPackVisit", null, -1);
        IAP.purchaseConsumableProduct(id, (didSucceed, error) =>
        {
            return;
        });
    }
    private void BuyLightPack()
    {
        string id = "sonoflight.goldpack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "LightPackVisit", null, -1);
        IAP.purchaseConsumableProduct(id, (didSucceed, error) =>
        {
            return;
        });
    }
    /// <summary>
    /// No-ads and supporter use the non-consumable call, and this method always requests this id,
    /// whichever no-ads id the popup carried.
    /// </summary>
    private void BuyNoAdsPack()
    {
        string id = "sonoflight.noadspack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "NoAdsPackVisit", null, -1);
            IAP.purchaseNonconsumableProduct(id, (didSucceed, error) =>
            {
                return;
            });
    }
    private void BuySupportPack()
    {
        string id = "sonoflight.supportpack";
        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "SupportPackVisit", null, -1);
        IAP.purchaseNonconsumableProduct(id, (didSucceed, error) =>
        {
            return;
        });
    }
}
