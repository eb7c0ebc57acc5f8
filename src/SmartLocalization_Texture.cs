using UnityEngine;

/// <summary>
/// At Start, shows a copy of the sprite whose Resources path is the localized text for m_Key; it is
/// not refreshed later.
/// </summary>
public class SmartLocalization_Texture : MonoBehaviour {

	public string m_Key;
	// Use this for initialization

	void Start () {
		SpriteRenderer rend = GetComponent<SpriteRenderer>();
		rend.sprite = Instantiate(Resources.Load<Sprite>(SmartLocalization.LanguageManager.Instance.GetTextValue(m_Key))) as Sprite;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
