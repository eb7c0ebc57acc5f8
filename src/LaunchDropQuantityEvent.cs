/*
 * On init, compares the minutes since the game started with m_TimeToLaunch times a stored counter.
 * When the time is past that mark, it stores the gold drop multiplier, advances the counter by two
 * and shows the event popup.
 */
using UnityEngine;
using SmartLocalization;

public class LaunchDropQuantityEvent : BaseScript
{
    public float m_TimeToLaunch = 10;
    public float m_GoldDropMultiplier = 2.0f;

    protected override void Init()
    {
        base.Init();
        float time = Time.time / 60;

        // Within the first m_TimeToLaunch minutes of a run, the counter resets to 1.
        if (time < m_TimeToLaunch)
        {
            PlayerPrefs.SetInt("EventDropQuantity", 1);
            PlayerPrefs.Save();
        }

        int nbEvent = PlayerPrefs.GetInt("EventDropQuantity", 1);

        // With 10 minutes and a counter of 1, the event fires after 10 minutes. The next needs
        // more than 30 minutes, then more than 50.
        if (time > m_TimeToLaunch * nbEvent)
        {
            PlayerPrefs.SetFloat("GoldDropMultiplier", m_GoldDropMultiplier);
            PlayerPrefs.SetInt("EventDropQuantity", nbEvent + 2);

            PlayerPrefs.Save();

            PopUpEvent();
        }
    }

    public void PopUpEvent()
    {
        PopupGUI popup = gameObject.AddComponent<PopupGUI>();
        popup.m_Title = LanguageManager.Instance.GetTextValue("EventDropQuantity");
        popup.m_Content = LanguageManager.Instance.GetTextValue("EventDropQuantityContent");
        popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
        popup.m_Texture = Resources.Load<Texture>("Sprites/Events/EventGoldDrop");
    }
}
