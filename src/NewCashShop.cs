/*
 * Builds and shows the cash shop as a vertical list of article panels, both free actions and paid
 * packs, chosen by how many crystals the player still needs and by saved flags. Awake requests
 * product data from the store, and the static completion handler stores the returned products and
 * replays purchases listed as already owned on Android. SetShop hides the previous panels, asks
 * FullArticlesList for the current ones, stacks them top to bottom and resizes the inner panel to
 * fit. Panels are created from prefabs the first time they are needed and are then only switched
 * on or off. While active, the shop invalidates each input event it receives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;

public class NewCashShop : BaseScript
{
	/// <summary>
	/// Set by the first instance that runs Awake; later instances leave it unchanged.
	/// </summary>
	public static NewCashShop Instance;
	/// <summary>
	/// Re-enabled by Back when the shop closes, so it must be assigned.
	/// </summary>
	public MonoBehaviour m_PreviousUI;
	public GraphicRaycaster m_GraphicRaycaster;
	/// <summary>
	/// Optional raycaster whose object Show turns off while the shop is visible and back on when it
	/// is hidden.
	/// </summary>
	public GraphicRaycaster m_OtherCanvas;
	/// <summary>
	/// Crystal shortfall that decides which articles are offered. At 50 or less every article can
	/// appear; above 12000 only the watch-video, no-ads and supporter articles can.
	/// </summary>
	public int m_CrystalNeeded;
	private Transform m_PanelShop;
	/// <summary>
	/// Panels placed by the last SetShop, kept so they can be hidden before the next rebuild.
	/// </summary>
	private List<RectTransform> m_Articles = new List<RectTransform>();
	/// <summary>
	/// Inner panel's anchored position captured in Init, used as the reference for the vertical
	/// offset in SetShop.
	/// </summary>
	private Vector2 m_InitialPosPanel;
	/// <summary>
	/// Cached panel instances, created on first need and reused on every later rebuild.
	/// </summary>
	private RectTransform m_LikeUs;
	private RectTransform m_FollowUs;
	private RectTransform m_WatchThis;
	private RectTransform m_NoAdsPack;
	private RectTransform m_SupporterPack;
	private RectTransform m_LightPack;
	private RectTransform m_GoldenPack;
	private RectTransform m_GodPack;
	private RectTransform m_UnlimitedPack;

	/// <summary>
	/// Shared across instances and written by the static completion handler. Until the store
	/// replies it is empty, so no paid article is listed.
	/// </summary>
	public static List<IAPProduct> m_Products = new List<IAPProduct> ();
	

	/// <summary>
	/// Toggles the shop and its sibling BG object together, and the other canvas the opposite way.
	/// Showing also rebuilds the list so it reflects the current flags and products.
	/// </summary>
	public void Show (bool isVisible = true)
	{
		if (m_OtherCanvas)
		{
			m_OtherCanvas.gameObject.SetActive(!isVisible);
		}
		gameObject.SetActive (isVisible); 
		gameObject.transform.parent.FindChild ("BG").gameObject.SetActive (isVisible);
		if (isVisible)
		{
			SetShop();
		}
	}

	public void SetClickable(bool clickable){
		m_GraphicRaycaster.enabled = clickable;
	}
	/// <summary>
	/// Hides the shop at once, before Init runs, then registers the singleton and starts the
	/// product request with GlobalCompetionHandler as its callback.
	/// </summary>
	private void Awake(){
		m_PanelShop = transform.FindChild ("Panel/Panel");
		Show (false);
		if (Instance == null) {
			Instance = this;
		}
		IAP.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		// The two id arrays differ only in their no-ads entry, which is why the no-ads lookups
		// accept either id.
		IAP.requestProductData(new string[] { "sonoflight.noadspack2", "sonoflight.supportpack", 
			"sonoflight.goldpack", "sonoflight.biggoldpack", "sonoflight.godpack", "sonoflight.unlimitedpack"
		}, new string[] {"sonoflight.noadspack", "sonoflight.supportpack",
			 "sonoflight.goldpack", "sonoflight.biggoldpack", "sonoflight.godpack", "sonoflight.unlimitedpack"}, 
		                 GlobalCompetionHandler);
	}
	

	/// <summary>
	/// Localizes the title and back label, registers the ad-completion callback, builds the list
	/// and subscribes to input.
	/// </summary>
	protected override void Init ()
	{
		base.Init ();
		transform.FindChild ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Shop");
		transform.FindChild ("Button/Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("Back");
		UnityAds.setVideoCompletedDelegate (UnityAdsVideoCompleted);
		// Must run before the SetShop call below, because SetShop reads this position.
		m_InitialPosPanel = transform.FindChild ("Panel/Panel").GetComponent<RectTransform> ().anchoredPosition;
		SetShop ();
		InputManager.Instance.AddListener (this, InputManager.Priority.CONSUMER);
	}

	protected override void Destroy ()
	{
		base.Destroy ();	
		// Pairs with the AddListener call in Init.
		InputManager.Instance.RemoveListener (this);
	}

	public void UpdateShop(){
		SetShop();
	}
	private void SetShop(){
		// Hides every previously listed panel. Panels still wanted are re-activated by
		// FullArticlesList, and destroyed ones fail the Unity null check and are skipped.
		foreach (RectTransform article in m_Articles) {
			if (article)
			{
				article.gameObject.SetActive (false);
			}		
		}

		m_Articles = FullArticlesList ();
		float posY = 0;
		float height = 0;
		for (int i = 0; i < m_Articles.Count; ++i) {
			// Each panel is centred half its height below the previous bottom edge, so the list
			// stacks downward from y=0 with no gaps. For example, heights 100 and 200 give centres
			// at -50 and -200 and a running bottom of -300.
			m_Articles[i].anchoredPosition = new Vector2 (0, posY - m_Articles[i].rect.height / 2);
			posY = m_Articles[i].anchoredPosition.y - m_Articles[i].rect.height / 2;
			height += m_Articles[i].rect.height;
		}
		RectTransform rectParent = transform.FindChild ("Panel/Panel").GetComponent<RectTransform> ();
		// The panel height becomes the sum, 300 in that example. Its y is then shifted by how far
		// that height exceeds the parent's: with a 250 parent it ends at the initial y minus 50.
		rectParent.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
		rectParent.anchoredPosition = new Vector2 (0, m_InitialPosPanel.y - (rectParent.rect.height - rectParent.transform.parent.GetComponent<RectTransform>().rect.height ));
	}

	/// <summary>
	/// Returns the articles in display order: like and follow, watch video, then no-ads and
	/// supporter for small shortfalls, then the crystal packs from smallest to largest, then no-ads
	/// and supporter for shortfalls above 50. A paid pack appears only if its product came back
	/// from the store, and every panel returned has been activated.
	/// </summary>
	private List<RectTransform> FullArticlesList(){
		List<RectTransform> articles = new List<RectTransform> ();
		// Like and follow are offered only for shortfalls of 50 or less, and only until their
		// saved click flags are set.
		if (m_CrystalNeeded <= 50 && !Saver.RecordsData.Instance.m_IsCashShopFacebookClicked)
		{
			if (!m_LikeUs)
			{
				m_LikeUs = LoadFreePanel(FreeShopPanel.FreeArticle.LikeUs);
			}
			m_LikeUs.gameObject.SetActive (true);
			articles.Add(m_LikeUs);
		}
		if (m_CrystalNeeded <= 50 && !Saver.RecordsData.Instance.m_IsCashShopTwitterClicked)
		{
			if (!m_FollowUs)
			{
				m_FollowUs = LoadFreePanel(FreeShopPanel.FreeArticle.FollowUs);
			}
			m_FollowUs.gameObject.SetActive (true);
			articles.Add(m_FollowUs);
		}
        // In the editor the video article always shows, even without the ad service.
        if (Application.isEditor || (UnityAds.canShowAds() && UnityAds.canShow()))
        {
            if (!m_WatchThis)
            {
                m_WatchThis = LoadFreePanel(FreeShopPanel.FreeArticle.WatchThis);
            }
            m_WatchThis.gameObject.SetActive(true);
            articles.Add(m_WatchThis);
        }
		// This call and the one at the end are mutually exclusive, so no-ads and supporter are
		// added at most once: first for small shortfalls, last otherwise.
		if (m_CrystalNeeded <= 50)
		{
			NoAdsAndSupportPacks(articles);
		}

		// Each pack threshold is inclusive, so a shortfall of 500 still lists the light pack while
		// 501 drops it.
		if (m_CrystalNeeded <= 500)
		{
			IAPProduct product = m_Products.Find (p => p.productId == "sonoflight.goldpack");
			if (product != null)
			{
				if (!m_LightPack)
				{
					m_LightPack = LoadPanel(ShopPanel.Article.LightPack, product);
				}
				m_LightPack.gameObject.SetActive (true);
				articles.Add(m_LightPack);
			}
		}
		if (m_CrystalNeeded <= 1500)
        {
            IAPProduct product = m_Products.Find(p => p.productId == "sonoflight.biggoldpack");
            if (product != null)
            {

                if (!m_GoldenPack)
                {
                    m_GoldenPack = LoadPanel(ShopPanel.Article.GoldenPack, product);
                }
                m_GoldenPack.gameObject.SetActive(true);
                articles.Add(m_GoldenPack);
            }
        }
        if (m_CrystalNeeded <= 4000)
        {
            IAPProduct product = m_Products.Find(p => p.productId == "sonoflight.godpack");
            if (product != null)
            {
                if (!m_GodPack)
                {
                    m_GodPack = LoadPanel(ShopPanel.Article.GodPack, product);
                }
                m_GodPack.gameObject.SetActive(true);
                articles.Add(m_GodPack);
            }
        }

        if (m_CrystalNeeded <= 12000)
        {
            IAPProduct product = m_Products.Find(p => p.productId == "sonoflight.unlimitedpack");
            if (product != null)
            {
                if (!m_UnlimitedPack)
                {
                    m_UnlimitedPack = LoadPanel(ShopPanel.Article.UnlimitedPack, product);
                }
                m_UnlimitedPack.gameObject.SetActive(true);
                articles.Add(m_UnlimitedPack);
            }
        }

        if (m_CrystalNeeded > 50)
        {
            NoAdsAndSupportPacks(articles);
        }
		return articles;
	}

    /// <summary>
    /// Appends the no-ads pack while ads are still active and the supporter pack until the player
    /// is a supporter, each only if its product is known.
    /// </summary>
    private void NoAdsAndSupportPacks(List<RectTransform> articles)
    {
        if (Saver.CashShopData.Instance.m_IsAdsActive)
        {
            IAPProduct product = m_Products.Find(p => p.productId == "sonoflight.noadspack" || p.productId == "sonoflight.noadspack2");
            if (product != null)
            {
                if (!m_NoAdsPack)
                {
                    m_NoAdsPack = LoadPanel(ShopPanel.Article.NoAdsPack, product);
                }
                m_NoAdsPack.gameObject.SetActive(true);
                articles.Add(m_NoAdsPack);
            }
        }

        if (!Saver.CashShopData.Instance.m_IsSupporter)
        {
            IAPProduct product = m_Products.Find(p => p.productId == "sonoflight.supportpack");
            if (product != null)
            {
                if (!m_SupporterPack)
                {
                    m_SupporterPack = LoadPanel(ShopPanel.Article.SupporterPack, product);
                }
                m_SupporterPack.gameObject.SetActive(true);
                articles.Add(m_SupporterPack);
            }
        }
    }

    /// <summary>
    /// Instantiates a free-article panel under the inner panel while keeping its local layout, and
    /// sets its type immediately after instantiation.
    /// </summary>
    private RectTransform LoadFreePanel(FreeShopPanel.FreeArticle article)
    {
        GameObject shop = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Components/CashShop/FreeShopPanel")) as GameObject;
        FreeShopPanel shopPanel = shop.GetComponent<FreeShopPanel>();
        shopPanel.m_ArticleType = article;
        shop.transform.SetParent(m_PanelShop, false);
        RectTransform rect = shop.GetComponent<RectTransform>();
        // Provisional position only; SetShop overwrites it during layout.
        rect.anchoredPosition = new Vector2(0, -rect.rect.height / 2 - 0);
        return rect;
    }
    /// <summary>
    /// Sets the type and product right after instantiation, so both are in place when
    /// ShopPanel.Start reads them.
    /// </summary>
    private RectTransform LoadPanel(ShopPanel.Article article, IAPProduct product)
    {
        GameObject shop = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Components/CashShop/ShopPanel")) as GameObject;
        ShopPanel shopPanel = shop.GetComponent<ShopPanel>();
        shopPanel.m_ArticleType = article;
        shopPanel.m_Product = product;
        shop.transform.SetParent(m_PanelShop, false);
        RectTransform rect = shop.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, -rect.rect.height / 2 - 0);
        return rect;
    }

    public void UnityAdsVideoCompleted(string rewardItemKey, bool skipped)
    {        
        // Only an unskipped video with this reward key grants the 15 gold, saves the pocket, logs
        // the event and shows a popup.
        if (!skipped && rewardItemKey == "Key1406894193772")
        {
            CrystalPocket.Gold+= 15;
            Saver.SavePocket();
            SoundManager.PlaySound("Sounds/buy", 1f);
           GoogleUniversalAnalytics.Instance.sendEventHit("CashShop","WatchVideoCompleted", null, -1);
			PopupGUI popup = gameObject.AddComponent<PopupGUI>();
			popup.m_Title = LanguageManager.Instance.GetTextValue("WatchVideoCompletedTitle");
			popup.m_Content = LanguageManager.Instance.GetTextValue("WatchVideoCompleted");
			popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
        }
        // Runs in every case, so the watch-video article follows the ad service's current state.
        UpdateShop();

    }

    /// <summary>
    /// Stores a copy of the products, then walks IAP.androidPurchasedItems. Supporter and the
    /// matched no-ads id call the unlock methods, and every other id is passed to
    /// IAPSuccessListener's purchase-succeeded handler. A shop already on screen keeps its list
    /// until its next SetShop.
    /// </summary>
    public static void GlobalCompetionHandler(List<IAPProduct> products)
    {
        m_Products = products.ToList();
        foreach (GooglePurchase item in IAP.androidPurchasedItems)
        {
            switch (item.productId)
            {
                case "sonoflight.supportpack":
                    {
                        UnlockSupporterPack ();
                        break;
                    }
                case "sonoflight.noadspack":
                {
                        UnlockNoAdsPack ();
                    break;
                    }
            default:
                {
                    IAPSuccessListener.GoogleIABManager_purchaseSucceededEvent(item);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Clearing the ads flag stops FullArticlesList from offering the no-ads pack.
    /// </summary>
    public static void UnlockNoAdsPack()
    {
        Saver.CashShopData.Instance.m_IsAdsActive = false;
        Saver.SaveCashShop();
    }
    /// <summary>
    /// Being a supporter also removes ads and marks the skin as available, all saved with one call.
    /// </summary>
    public static void UnlockSupporterPack(){
        Saver.CashShopData.Instance.m_IsAdsActive = false;
		Saver.CashShopData.Instance.m_IsSupporter = true;
		Saver.CashShopData.Instance.m_IsSkinAvailable = true;
        Saver.SaveCashShop();
	} 

	public void Back()
	{
		SoundManager.PlaySound ("Sounds/click1", 1f);
		Show (false);
		m_PreviousUI.enabled = true;
	}
	
	/// <summary>
	/// When the shop is active in the hierarchy, begin, update and end events are invalidated after
	/// the base handling; when it is hidden they are left alone.
	/// </summary>
	public override void OnEventBegin (ActionEvent action)
	{
		base.OnEventBegin (action);
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		action.Invalidate ();

	}
	
	public override void OnEventUpdate (ActionEvent action)
	{
		base.OnEventUpdate (action);
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		action.Invalidate ();
	}

	public override void OnEventEnd (ActionEvent action)
	{
		base.OnEventEnd (action);
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		action.Invalidate ();
	}
}
