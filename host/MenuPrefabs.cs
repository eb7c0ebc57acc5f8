// Prefab builders for the menu jobs: the cash shop's articles and the roulette's cases.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Registers builders for three menu prefabs. A paid and a free cash-shop article share Article's
/// 440 × 150 panel with a button, and each adds its own script plus price or free-image children. A
/// 200 × 60 roulette case has two images wired into RouletteCase. GetComponent&lt;RectTransform&gt;
/// finds a component because Build.UI added one.
/// </summary>
static class MenuPrefabs
{
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/GUI/Components/CashShop/ShopPanel", () =>
        {
            GameObject panel = Article();
            panel.AddComponent<ShopPanel>();
            // TextPrice is nested inside PanelPrice; ShopPanel is not given a reference to it
            // here.
            Build.Text("TextPrice", Build.UI("PanelPrice", panel.transform).transform);
            return panel;
        });
        Engine.RegisterPrefab("Prefabs/GUI/Components/CashShop/FreeShopPanel", () =>
        {
            GameObject panel = Article();
            panel.AddComponent<FreeShopPanel>();
            Build.UI("FreeImg", Build.UI("PanelFreeImg", panel.transform).transform).AddComponent<Image>();
            return panel;
        });
        Engine.RegisterPrefab("Prefabs/RouletteCase", () =>
        {
            GameObject box = Build.UI("RouletteCase");
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 60);
            RouletteCase roulette = box.AddComponent<RouletteCase>();
            roulette.m_ImageCristals = Build.UI("ImageCristals", box.transform).AddComponent<Image>();
            roulette.m_ImageTextNbCristals = Build.UI("ImageTextNbCristals", box.transform).AddComponent<Image>();
            return box;
        });
    }

    // An article of the cash shop: a picture button (the start names it by its picture).
    static GameObject Article()
    {
        GameObject panel = Build.UI("Panel");
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(440, 150);
        // The button is nested in PanelButton, and Build.Button's child Text is left empty.
        Build.Button("Button", Build.UI("PanelButton", panel.transform).transform);
        return panel;
    }
}
