/*
 * Spawns the saved player ship where this placeholder stands, using its position and rotation. It
 * first switches the localization language to the system language when that language is supported,
 * then destroys the placeholder.
 */
using UnityEngine;
using SmartLocalization;

public class LoadPlayerSpaceship : BaseScript
{
	public bool m_IsLoadWarehouse = false;

	void Awake()
	{
        // Insure language is set from system language if availible
        if (LanguageManager.Instance.IsLanguageSupported(LanguageManager.Instance.GetSupportedSystemLanguageCode()))
        {
            LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.GetSupportedSystemLanguageCode());
        }
        Spaceship ship = Saver.LoadSpaceship(m_IsLoadWarehouse);
		ship.transform.position = transform.position;
		ship.transform.rotation = transform.rotation;
		if(m_IsLoadWarehouse)
		{
			// In warehouse mode, anchors 01 to 05 stay visible only up to the ship's MaxAnchor;
			// for example, MaxAnchor 3 shows Anchor 01 to 03 and hides 04 and 05.
			for(int i = 1; i <= 5; ++i)
				ship.transform.FindChild("Anchor " + i.ToString("00")).gameObject.SetActive(i <= (ship as PlayerFirstSpaceship).MaxAnchor);
		}
		Destroy(gameObject);

	}
}
