/*
 * Patch-notes window. Start localizes the back label, loads the notes from the text asset whose
 * path is the localized PatchNotes value, and sets the scrollbar to 1. Open and Back toggle this
 * window against the main menu and the sibling promo-code button.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class NewsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		m_BackText.text = LanguageManager.Instance.GetTextValue ("Back");
		m_NewsText.text = Resources.Load<TextAsset> (LanguageManager.Instance.GetTextValue ("PatchNotes")).text;
		m_Scrollbar.value = 1.0f;
	}
	
	public Text m_BackText;
	public Text m_NewsText;
	public Scrollbar m_Scrollbar;

	public void Back()
	{
		gameObject.SetActive (false);
		MainMenuGUI.Instance.enabled = true;
		transform.parent.FindChild ("PromoCodeButton").gameObject.SetActive (true);
	}
	public void Open()
	{
		gameObject.SetActive (true);
		transform.parent.FindChild ("PromoCodeButton").gameObject.SetActive (false);
		MainMenuGUI.Instance.enabled = false;
	}
}
