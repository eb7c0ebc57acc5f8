using UnityEngine;

// The main menu's shop entry: hands over to the cash shop, whose Back re-enables MainMenuGUI.
public class ShopMenu : BaseScript
{
    public static ShopMenu Instance;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        enabled = false;
        NewCashShop.Instance.m_PreviousUI = MainMenuGUI.Instance;
        NewCashShop.Instance.m_CrystalNeeded = 0;
        NewCashShop.Instance.Show(true);
    }
}
