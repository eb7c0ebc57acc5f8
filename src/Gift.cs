/*
 * Shows a gift button only while ads are active and a fixed cutoff date has not passed; clicking
 * it opens a localized OK popup on the main camera, unlocks the no-ads pack and removes the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Gift : MonoBehaviour
{
    System.DateTime m_DateGift = new System.DateTime(2015, 2, 9);
    // Use this for initialization
    void Start()
    {
        if (System.DateTime.Now > m_DateGift || !Saver.CashShopData.Instance.m_IsAdsActive)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void OnClick()
    {
        PopupGUI popUp = Camera.main.gameObject.AddComponent<PopupGUI>();
        popUp.m_Title = LanguageManager.Instance.GetTextValue("Gift");
        popUp.m_Content = LanguageManager.Instance.GetTextValue("GiftContent");
        popUp.m_PopUpStyle = PopupGUI.pupupStyle.OK; 

       

        IAPSuccessListener.UnlockNoAdsPack();
        Destroy(gameObject);
    }
}
