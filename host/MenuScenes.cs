// Builders of the menu scenes (MainMenu, LoadingScreen) and of the cash shop canvas that every scene with popups holds.
using Batch;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each call builds the main menu from nothing: input, sound, music and Batch objects, then the
/// IMGUI windows on the camera, the uGUI menu canvas and, last, the cash shop canvas.
/// </summary>
static class MenuScenes
{
    // Only the persistent LoadLevel acts here.
    public static void LoadingScreen()
    {
        Scenes.Camera();
    }

    public static void MainMenu()
    {
        new GameObject("InputManager").AddComponent<InputManager>();
        GameObject cam = Scenes.Camera().gameObject;
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("PlayMusic").AddComponent<PlayMusic>().m_MusicPath = "Musics/Menu";
        cam.AddComponent<MainMenuGUI>();
        // Option, Credits and ShopMenu start disabled so only MainMenuGUI draws at first;
        // CreditsGUI's Back, for one, turns itself off and MainMenuGUI on again.
        cam.AddComponent<OptionGUI>().enabled = false;
        cam.AddComponent<CreditsGUI>().enabled = false;
        cam.AddComponent<ShopMenu>().enabled = false;
        cam.AddComponent<RateMeGUI>();
        cam.AddComponent<LaunchDropQuantityEvent>();
        cam.AddComponent<ApplicationScreenSaver>();
        new GameObject("IAPSuccessListener").AddComponent<IAPSuccessListener>();
        GameObject batch = new GameObject("Batch");
        // C# evaluates the left side first, so PromoScript is added before BatchPlugin and is then
        // handed that plugin on the same object.
        batch.AddComponent<PromoScript>().BatchPlugin = batch.AddComponent<BatchPlugin>();
        GameObject background = Build.Sprite("SpaceBackground");
        background.AddComponent<TweenPosition>();
        background.AddComponent<MainMenuRatioSpaceBackground>();

        GameObject canvas = Build.Canvas("MenuCanvas");
        Transform menu = canvas.transform;
        Button gift = Build.Button("Gift", menu);
        // The Gift component is added to the button's own object, and its OnClick becomes the
        // click handler.
        gift.onClick.AddListener(gift.gameObject.AddComponent<Gift>().OnClick);

        GameObject panel = Build.UI("News", menu);
        NewsScript news = panel.AddComponent<NewsScript>();
        news.m_NewsText = Build.Text("NewsText", panel.transform);
        news.m_Scrollbar = Build.UI("Scrollbar", panel.transform).AddComponent<Scrollbar>();
        Button back = Build.Button("Back", panel.transform);
        // NewsScript keeps the Back button's child Text rather than the button itself.
        news.m_BackText = back.GetComponentInChildren<Text>();
        back.onClick.AddListener(news.Back);
        // The news panel is wired while active, then hidden; news.Open, called from NewsButton,
        // shows it again.
        panel.SetActive(false);
        Button newsButton = Build.Button("NewsButton", menu);
        NewsButton badge = Build.UI("Unread", newsButton.transform).AddComponent<NewsButton>();
        badge.gameObject.AddComponent<Image>();
        badge.m_CurrentVersion = "1.1";
        newsButton.onClick.AddListener(news.Open);
        // Listeners run in the order added: news.Open first, then the Unread badge's OnClick.
        newsButton.onClick.AddListener(badge.OnClick);

        // panel and back are reused for the promo code window; the news objects already hold their
        // own references.
        panel = Build.UI("PromoCodeWindow", menu);
        PromoCodeWindow promo = panel.AddComponent<PromoCodeWindow>();
        GameObject field = Build.UI("InputField", panel.transform);
        field.AddComponent<Image>();
        promo.m_InputText = Build.Text("Text", field.transform);
        promo.m_PlaceHolderText = Build.Text("Placeholder", field.transform);
        Build.Button("Send", panel.transform).onClick.AddListener(promo.SendPromoCode);
        back = Build.Button("Back", panel.transform);
        promo.m_ButtonBack = back.GetComponentInChildren<Text>();
        back.onClick.AddListener(promo.Back);
        panel.SetActive(false);
        Build.Button("PromoCodeButton", menu).onClick.AddListener(promo.Open);

        // The roulette's panel, opened by its button as a scene wires it (its 200 cases are made on opening).
        GameObject roulette = Build.UI("RoulettePanel", menu);
        GameObject view = Build.UI("RouletteView", roulette.transform);
        // The view is 200 by 180 and scrolls the wheel as its ScrollRect content.
        view.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 180);
        GameObject wheel = Build.UI("Roulette", view.transform);
        view.AddComponent<ScrollRect>().content = wheel.GetComponent<RectTransform>();
        // The Roulette component sits on the wheel, and the Launch button calls its Launch.
        Build.Button("Launch", roulette.transform).onClick.AddListener(wheel.AddComponent<Roulette>().Launch);
        roulette.SetActive(false);
        Build.Button("RouletteButton", menu).onClick.AddListener(() => roulette.SetActive(true));

        CashShop();
        // CashShop must run first so that FindObjectOfType finds the NewCashShop it made; that
        // shop is then given the menu canvas's GraphicRaycaster as its other canvas.
        Object.FindObjectOfType<NewCashShop>().m_OtherCanvas = canvas.GetComponent<GraphicRaycaster>();
    }

    // The uGUI cash shop: NewCashShop beside its "BG", with the "Panel/Panel" the articles go in, a title and Back.
    public static void CashShop()
    {
        GameObject canvas = Build.Canvas("CashShopCanvas");
        Build.UI("BG", canvas.transform).AddComponent<Image>();
        GameObject shop = Build.UI("NewCashShop", canvas.transform);
        GameObject panel = Build.UI("Panel", shop.transform);
        // The outer Panel is sized 440 by 600; the inner one is left unsized.
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(440, 600);
        Build.UI("Panel", panel.transform);
        Build.Text("Text", shop.transform);
        Button back = Build.Button("Button", shop.transform);
        NewCashShop cashShop = shop.AddComponent<NewCashShop>();
        // In the host, Program.Clickable lets a button be clicked only while the nearest
        // GraphicRaycaster above it is enabled, so these raycasters decide which canvas answers
        // clicks.
        cashShop.m_GraphicRaycaster = canvas.GetComponent<GraphicRaycaster>();
        back.onClick.AddListener(cashShop.Back);
    }
}
