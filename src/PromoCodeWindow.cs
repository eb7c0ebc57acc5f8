/*
 * Promo-code entry window. Start localizes its labels, SendPromoCode passes the typed text to
 * PromoScript for redemption, and the main menu stays disabled while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PromoCodeWindow : MonoBehaviour {
	public Text m_InputText;
	public Text m_ButtonBack;
	public Text m_PlaceHolderText;

	void Start () {
		m_ButtonBack.text = LanguageManager.Instance.GetTextValue ("Back");
		m_PlaceHolderText.text = LanguageManager.Instance.GetTextValue ("PlaceHolderPromoCode");
	}

	public void SendPromoCode()
	{
		PromoScript.Instance.RedeemCode(m_InputText.text);
	}

	public void Back()
	{
		gameObject.SetActive (false);
		MainMenuGUI.Instance.enabled = true;
	}
	public void Open()
	{
		gameObject.SetActive (true);
		MainMenuGUI.Instance.enabled = false;
	}
}
