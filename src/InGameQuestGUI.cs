/*
 * Drives up to three in-game quest panels, PanelQ1 to PanelQ3, from the quest list passed to
 * SetQuests. SetQuests fills each slot's logo and text and plays its arrive animation. Update then
 * polls quest states every frame to toggle the success and fail marks, refresh the text and play
 * the leave animation for ended quests. Slot n reads entry n-1 of m_ActivatedQuest, whose values
 * index into m_Quests.m_Quests; a negative value or a missing entry leaves that slot hidden.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class InGameQuestGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no guard, so the last awakened instance wins.
    /// </summary>
    public static InGameQuestGUI Instance;
    public Quests m_Quests;
    

    public Image m_ImageQ1;
    public Image m_ImageQ2;
    public Image m_ImageQ3;

    public Text m_TextQ1;
    public Text m_TextQ2;
    public Text m_TextQ3;

    public Image m_ImageSuccessQ1;
    public Image m_ImageSuccessQ2;
    public Image m_ImageSuccessQ3;

    public Image m_ImageFailQ1;
    public Image m_ImageFailQ2;
    public Image m_ImageFailQ3;

    /// <summary>
    /// With isVisible false, SetVisible skips the quest check, so all panels can be hidden before
    /// m_Quests is set.
    /// </summary>
    void Awake()
    {
        Instance = this;
        SetVisible(false,1);
        SetVisible(false,2);
        SetVisible(false,3);
    }

    void Start()
    {
    }

    //will trigger animation for disparation
    public void Dead()
    {
        SetLeave(1);
        SetLeave(2);
        SetLeave(3);
    }

    /// <summary>
    /// Hiding always switches the panel off, but a panel is shown and given the Arrive trigger only
    /// when its slot has an entry in m_ActivatedQuest.
    /// </summary>
    void SetVisible(bool isVisible,int questID)
    {
        if (isVisible == true && m_Quests.m_ActivatedQuest.Count < questID)
        {
            return;
        }
        GameObject panel = transform.FindChild("PanelQ"+ questID).gameObject;
        panel.SetActive(isVisible);
        

        //just activated
        if (isVisible)
        {
            panel.GetComponent<Animator>().SetTrigger("Arrive");
        }
    }

    /// <summary>
    /// Reads m_Quests, so SetQuests must come first; the trigger fires for any slot within the
    /// activated count, even one holding a negative index.
    /// </summary>
    void SetLeave(int questID)
    {
        if (m_Quests.m_ActivatedQuest.Count < questID)
        {
            return;
        }
        GameObject panel = transform.FindChild("PanelQ" + questID).gameObject;
        panel.GetComponent<Animator>().SetTrigger("Leave");
        
        
    }

    public void SetQuests(Quests quests)
    {
        m_Quests = quests;
        


        if (m_Quests.m_ActivatedQuest.Count > 0 && m_Quests.m_ActivatedQuest[0] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[0]];
            var logo = quest.m_Logo as Texture2D;
            // The new sprite cuts the quest logo with the rectangle of the placeholder sprite
            // already on the image, pivoted at its bottom-left corner.
            Sprite logoSprite = Sprite.Create(logo, m_ImageQ1.sprite.rect, Vector2.zero);
            m_ImageQ1.sprite = logoSprite;
            m_TextQ1.text = quest.InGameDescription;
        }
        
        if (m_Quests.m_ActivatedQuest.Count > 1 && m_Quests.m_ActivatedQuest[1] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[1]];
            var logo = quest.m_Logo as Texture2D;
            Sprite logoSprite = Sprite.Create(logo, m_ImageQ2.sprite.rect, Vector2.zero);
            m_ImageQ2.sprite = logoSprite;
            m_TextQ2.text = quest.InGameDescription;
        }
        
        if (m_Quests.m_ActivatedQuest.Count > 2 && m_Quests.m_ActivatedQuest[2] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[2]];
            var logo = quest.m_Logo as Texture2D;
            Sprite logoSprite = Sprite.Create(logo, m_ImageQ3.sprite.rect, Vector2.zero);
            m_ImageQ3.sprite = logoSprite;
            m_TextQ3.text = quest.InGameDescription;
        }

        // Example: m_ActivatedQuest [4, -1] shows slot 1 with quest 4, hides slot 2 for the
        // negative value, and hides slot 3 because the list has only two entries.
        SetVisible((m_Quests.m_ActivatedQuest.Count > 0 && m_Quests.m_ActivatedQuest[0] >= 0),1);
        SetVisible((m_Quests.m_ActivatedQuest.Count > 1 && m_Quests.m_ActivatedQuest[1] >= 0),2);
        SetVisible((m_Quests.m_ActivatedQuest.Count > 2 && m_Quests.m_ActivatedQuest[2] >= 0),3);
    }

    /// <summary>
    /// Runs each frame, so the marks follow the live quest state; Leave is retriggered on every
    /// frame a quest stays in End or Empty.
    /// </summary>
    public void UpdateQuests()
    {

        if (m_Quests.m_ActivatedQuest.Count > 0 && m_Quests.m_ActivatedQuest[0] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[0]];
            if (quest.m_State == Quest.State.End || quest.m_State == Quest.State.Empty)
            {
                SetLeave(1);
            }

            // Both marks are set on every call, so at most one shows at a time and neither shows
            // in any other state.
            if (quest.m_State == Quest.State.Valindating || quest.m_State == Quest.State.WaitValid)
            {
                m_ImageSuccessQ1.gameObject.SetActive(true);
            }
            else
            {
                m_ImageSuccessQ1.gameObject.SetActive(false);
            }
            

            if (quest.m_State == Quest.State.Failing || quest.m_State == Quest.State.WaitFail)
            {
                m_ImageFailQ1.gameObject.SetActive(true);
            }
            else
            {
                m_ImageFailQ1.gameObject.SetActive(false);
            }

            //put text in update to see updates
            if (m_TextQ1.text != quest.InGameDescription)
            {
                m_TextQ1.text = quest.InGameDescription;
            }
        }

        // Same checks as slot 1, applied to the second activated quest and its own images.
        if (m_Quests.m_ActivatedQuest.Count > 1 && m_Quests.m_ActivatedQuest[1] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[1]];
            if (quest.m_State == Quest.State.End || quest.m_State == Quest.State.Empty)
            {
                SetLeave(2);
            }
            if (quest.m_State == Quest.State.Valindating || quest.m_State == Quest.State.WaitValid)
            {
                m_ImageSuccessQ2.gameObject.SetActive(true);
            }
            else
            {
                m_ImageSuccessQ2.gameObject.SetActive(false);
            }


            if (quest.m_State == Quest.State.Failing || quest.m_State == Quest.State.WaitFail)
            {
                m_ImageFailQ2.gameObject.SetActive(true);
            }
            else
            {
                m_ImageFailQ2.gameObject.SetActive(false);
            }

            if (m_TextQ2.text != quest.InGameDescription)
            {
                m_TextQ2.text = quest.InGameDescription;
            }
        }

        if (m_Quests.m_ActivatedQuest.Count > 2 && m_Quests.m_ActivatedQuest[2] >= 0)
        {
            Quest quest = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[2]];
            if (quest.m_State == Quest.State.End || quest.m_State == Quest.State.Empty)
            {
                SetLeave(3);
            }
            if (quest.m_State == Quest.State.Valindating || quest.m_State == Quest.State.WaitValid)
            {
                m_ImageSuccessQ3.gameObject.SetActive(true);
            }
            else
            {
                m_ImageSuccessQ3.gameObject.SetActive(false);
            }


            if (quest.m_State == Quest.State.Failing || quest.m_State == Quest.State.WaitFail)
            {
                m_ImageFailQ3.gameObject.SetActive(true);
            }
            else
            {
                m_ImageFailQ3.gameObject.SetActive(false);
            }

            if (m_TextQ3.text != quest.InGameDescription)
            {
                m_TextQ3.text = quest.InGameDescription;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // m_Quests must be assigned before the first frame, since UpdateQuests reads it with no
        // null check.
        UpdateQuests();
    }
}
