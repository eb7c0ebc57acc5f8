/*
 * Shows a window that either asks the player to log in to Facebook or ranks the player against
 * friends by score. Init subscribes to the Facebook session, login-failure and dialog events, then
 * uses the saved game count and a saved connection flag to show the login prompt, start loading,
 * or destroy the window at once. Once a session opens, LoadPlayerData builds the current user's
 * entry and LoadFriendsScore adds friends' entries, both through asynchronous callbacks or through
 * random test data in the editor. Both paths finish by posting the local best score if it is
 * higher, sorting the shared m_PlayersScores list and instantiating up to ten row panels.
 * Destroying the window re-enables the scene's Ads component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class NewLeaderBoardGUI : BaseScript
{
    public Animator m_WindowAnimator;
    public GameObject m_ConnexionPanel;
    public GameObject m_LeaderboardPanel;

    /// <summary>
    /// Parent of the instantiated row panels; rows placed below its height are destroyed again in
    /// PlayerScore.InsertAtPos.
    /// </summary>
    public GameObject m_SubLeaderBoardPanel;

    public Text 
        m_Title,
        m_ConnexionPanelButtonTextSkip,
        m_ConnexionPanelButtonTextConnect,
        m_ConnexionPanelPromptTextConnect,
        m_ConnexionPanelWarningTextConnect;

    public Text
        m_LeaderboardPanelTextInvite,
        m_LeaderboardPanelTextOk;

    /// <summary>
    /// Set in Awake to the most recently awakened window.
    /// </summary>
    public static NewLeaderBoardGUI Instance;
    /// <summary>
    /// Holds the current user's entry and the friends' entries; LoadPlayerData clears it, so each
    /// load rebuilds it from scratch.
    /// </summary>
    List<PlayerScore> m_PlayersScores = new List<PlayerScore>();
    /// <summary>
    /// One ranked entry: the friend data, a score that may arrive asynchronously, the profile
    /// picture and the row panel once it has been inserted.
    /// </summary>
    class PlayerScore
    {
        FacebookFriend m_FbData;
        Texture2D m_ProfilePicture;
        public Texture2D ProfilePicture
        {
            get { return m_ProfilePicture; }
        }
        GameObject m_PanelGUI;
        PanelFriend m_PanelFriendScript;

        /// <summary>
        /// -1 means no score has arrived yet; InsertAtPos copies the value into the row text once,
        /// so a later assignment does not change an existing row.
        /// </summary>
        int m_Score = -1;

        /// <summary>
        /// In the editor the score is a random integer from 1 to 99; otherwise a score request for
        /// this id is sent and the callback sets Score from the first entry of the reply, which can
        /// arrive after a caller has already set Score directly.
        /// </summary>
        public PlayerScore(FacebookFriend data)
        {
            m_FbData = data;
            if (Application.isEditor)
                Score = UnityEngine.Random.Range(1, 100);
            else
                Facebook.instance.getScores(m_FbData.id, (string str, object obj) =>
                    {
                        // A non-empty error string leaves the score as it was.
                        if (!string.IsNullOrEmpty(str))
                            return;
                        Score = GetScoreOnObj(obj);
                    });
        }
        /// <summary>
        /// Fetches the profile image asynchronously; it is called right after InsertAtPos, so the
        /// callback normally finds the row script already set.
        /// </summary>
        public void RetreiveImg()
        {
            Facebook.instance.fetchProfileImageForUserId(m_FbData.id,(Texture2D img)=>
                    {
                        m_ProfilePicture = img;
                        // A row that InsertAtPos destroyed compares equal to null under Unity's
                        // object equality, so the callback then only keeps the texture.
                        if(m_PanelFriendScript == null)
                            return;
                        // The sprite covers the whole texture with its pivot at the bottom-left
                        // corner.
                        m_PanelFriendScript.m_ProfileImage.sprite = Sprite.Create(img, new Rect(0, 0, img.width, img.height), Vector2.zero);
                    });
        }
        public void InsertAtPos(GameObject parent, int posRank)
        {
            // Rank 0 loads a separate prefab variant whose path carries an extra suffix; every
            // other rank uses the plain prefab.
            m_PanelGUI = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Components/PanelFriend" + (posRank == 0 ? "SoL" : string.Empty))) as GameObject;
            m_PanelFriendScript = m_PanelGUI.GetComponent<PanelFriend>();
            m_PanelFriendScript.m_MyName.text = m_FbData.name;
            m_PanelFriendScript.m_Score.text = m_Score.ToString();
            m_PanelGUI.transform.SetParent(parent.transform);
            RectTransform panelPlayer = m_PanelGUI.GetComponent<RectTransform>();
            RectTransform rect = parent.GetComponent<RectTransform>();
            // Rows stack downwards from the top, centred on their slot: with a row height of 80,
            // rank 2 gets y = -160 - 40 = -200.
            panelPlayer.anchoredPosition = new Vector2(0, ((posRank) * -panelPlayer.rect.height) - panelPlayer.rect.height/2);
            panelPlayer.localScale = Vector3.one;
            // A zero width delta makes the row exactly as wide as the span between its horizontal
            // anchors.
            panelPlayer.sizeDelta = new Vector2(0, panelPlayer.sizeDelta.y);
            // Ranks are stored from 0 but displayed from 1.
            m_PanelFriendScript.m_Rank.text = (posRank + 1).ToString();
            // Drops rows that do not fit: with a parent height of 400 and rows of 80, rank 4 sits
            // at -360 and stays, rank 5 at -440 is destroyed.
            if (Mathf.Abs(panelPlayer.anchoredPosition.y) >= panelPlayer.parent.GetComponent<RectTransform>().rect.height)
                Destroy(m_PanelGUI);
        }

        public int Score
        {
            get { return m_Score; }
            set { m_Score = value; }
        }

        public string Name
        {
            get { return m_FbData.name; }
        }
    }
    /// <summary>
    /// Current user's data; OnLeaderboardComplete reads its id, so it must be set before the
    /// leaderboard request completes.
    /// </summary>
    FacebookMeResult m_MeResult;
    /// <summary>
    /// Current user's entry, also in m_PlayersScores; PostScore does nothing while it is null.
    /// </summary>
    PlayerScore m_Me;
    Texture2D m_MePicture;

	/// <summary>
	/// Hides the window right away; Init later decides whether it is shown.
	/// </summary>
	void Awake ()
    {
        Instance = this;
        gameObject.SetActive(false);
        m_Title.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Leaderboard");
	}

    /// <summary>
    /// Logs the dialog's returned URL and reports it to analytics.
    /// </summary>
    void FacebookManager_dialogCompletedWithUrlEvent(string obj)
    {
        Debug.Log("==========> Custom Dialog event : ");
        Debug.Log(obj);
        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "AddFriends", obj.ToString());
    }

    /// <summary>
    /// Shows an OK popup with localized texts followed by the error message, then reports the
    /// failure.
    /// </summary>
    void FacebookManager_loginFailedEvent(Prime31.P31Error obj)
    {
        PopupGUI popup = gameObject.AddComponent<PopupGUI>();
        popup.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("PurchaseFailure");
        popup.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("PurchaseFailureDesc") + obj.message;
        popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "ConnectionError", obj.ToString());
    }

    /// <summary>
    /// Runs on a real session opening and, in the editor, directly from Connect; it asks for
    /// publish permission and then loads the leaderboard.
    /// </summary>
    void FacebookManager_sessionOpenedEvent()
    {
        string[] publishPermissions = new string[] { "publish_actions" };
		FacebookCombo.reauthorizeWithPublishPermissions( publishPermissions, FacebookSessionDefaultAudience.Everyone );
        // The saved flag limits the 30-gold reward and its sound to the first session ever opened.
        if (PlayerPrefs.GetInt("IsFacebookConnected") == 0)
        {
            PlayerPrefs.SetInt("IsFacebookConnected", 1);
            PlayerPrefs.Save();
            SoundManager.PlaySound("Sounds/buy");
            CrystalPocket.Gold += 30;
            Saver.SavePocket();
        }
        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "ConnectionSuccess");
        GetDatas();
    }

    

    /// <summary>
    /// Only starts the load and switches panels; the rows appear later, once the callbacks started
    /// by LoadPlayerData finish.
    /// </summary>
    void GetDatas()
    {
        LoadPlayerData();
        LocalizeLeaderboardPanel();
        m_ConnexionPanel.SetActive(false);
        m_LeaderboardPanel.SetActive(true);
    }

    /// <summary>
    /// Unsubscribes the static Facebook events that Init subscribed, so they no longer call into
    /// this window.
    /// </summary>
    protected override void Destroy()
    {
        base.Destroy();
        FacebookManager.sessionOpenedEvent -= FacebookManager_sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= FacebookManager_loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= FacebookManager_dialogCompletedWithUrlEvent;
    }

    /// <summary>
    /// Decision by saved game count: below 3 the window is destroyed; when not yet connected the
    /// prompt shows only at 30 or more games or on an even count (4 and 31 show it, 5 does not);
    /// when connected it reconnects or loads directly.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        FacebookManager.sessionOpenedEvent += FacebookManager_sessionOpenedEvent;
        FacebookManager.loginFailedEvent += FacebookManager_loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent += FacebookManager_dialogCompletedWithUrlEvent;
        int gameCount = PlayerPrefs.GetInt("GameCount");
        if (gameCount < 3)
        {
            Destroying();
            return;
        }
        if (PlayerPrefs.GetInt("IsFacebookConnected") == 0)
        {
            if (gameCount >= 30 || gameCount % 2 == 0)
            {
                LocalizeTextConnexionPanel();
                m_ConnexionPanel.SetActive(true);
                m_LeaderboardPanel.SetActive(false);
            }
            else
            {
                Destroying();
                return;
            }
        }
        else
        {
            if (!FacebookCombo.isSessionValid())
                Connect();
            else
                GetDatas();
            LocalizeLeaderboardPanel();
            m_ConnexionPanel.SetActive(false);
            m_LeaderboardPanel.SetActive(true);
        }
        // Only reached when the window stays, so only a shown window plays its arrival animation.
        m_WindowAnimator.SetTrigger("Arrive");
    }

    /// <summary>
    /// Requests the app's score list; the reply goes to OnLeaderboardComplete.
    /// </summary>
    public void GetLeaderBoard()
    {
        string graphPath = "/YOUR_FACEBOOK_APP_ID/scores";
        Facebook.instance.graphRequest(graphPath, OnLeaderboardComplete);
    }

    /// <summary>
    /// Expects a dictionary whose "data" list holds entries with a "user" dictionary (id, name) and
    /// a "score"; an unparsable score counts as 0.
    /// </summary>
    void OnLeaderboardComplete(string error, object result)
    {
        if (!string.IsNullOrEmpty(error))
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("Facebook","GetLeaderboardError", error);
            return;
        }
        Dictionary<string, object> facebookResults = result as Dictionary<string, object>;
        List<object> data = facebookResults["data"] as List<object>;

        for (int i = 0; i < data.Count; i++)
        {
            Dictionary<string, object> player = data[i] as Dictionary<string, object>;
            Dictionary<string, object> user = player["user"] as Dictionary<string, object>;
            int score = 0;
            int.TryParse(player["score"].ToString(), out score);
            string id = user["id"] as string;
            string name = user["name"] as string;
            // The current user is already in the list as m_Me, so their own entry from the reply
            // is skipped.
            if (m_MeResult.id == id)
                continue;
            PlayerScore playerScore = new PlayerScore(new FacebookFriend { id = id, name = name });
            playerScore.Score = score;
            m_PlayersScores.Add(playerScore);
        }

        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "GetLeaderboardSuccess");

        PostScore();
        // Ascending sort, so walking the list from its end yields the highest scores first.
        m_PlayersScores.Sort((PlayerScore p1, PlayerScore p2) => p1.Score.CompareTo(p2.Score));
        int limit = 10;
        int rank = 0;
        // Takes at most ten entries from the top: with 16 entries, indices 15 down to 6 get ranks
        // 0 to 9.
        for (int i = m_PlayersScores.Count - 1; i >= 0 && limit > 0; i--)
        {
            limit--;
            m_PlayersScores[i].InsertAtPos(m_SubLeaderBoardPanel, rank++);
            m_PlayersScores[i].RetreiveImg();
        }
    }

    void LocalizeTextConnexionPanel()
    {
        m_ConnexionPanelButtonTextSkip.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MaybeLater");
        m_ConnexionPanelButtonTextConnect.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Connection");
        m_ConnexionPanelPromptTextConnect.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ConnectionPrompt");
        m_ConnexionPanelWarningTextConnect.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ConnectionWarning");
    }
    void LocalizeLeaderboardPanel()
    {
        m_LeaderboardPanelTextInvite.text = SmartLocalization.LanguageManager.Instance.GetTextValue("InviteFriend");
        m_LeaderboardPanelTextOk.text = SmartLocalization.LanguageManager.Instance.GetTextValue("OK");
    }

    public void Leave()
    {
        m_WindowAnimator.SetTrigger("Leave");
        StartCoroutine(Leaving());
    }
    /// <summary>
    /// Waits for the leave animation before destroying; WaitForSeconds uses scaled time, so it does
    /// not finish while Time.timeScale is 0.
    /// </summary>
    System.Collections.IEnumerator Leaving()
    {
        yield return new WaitForSeconds(0.5f);
        Destroying();
    }

    /// <summary>
    /// Besides destroying the window, re-enables the Ads component found in the scene.
    /// </summary>
    public void Destroying()
    {
        Destroy(gameObject);
        FindObjectOfType<Ads>().enabled = true;
    }

    /// <summary>
    /// In the editor a session opening is simulated at once; on devices the result arrives through
    /// the events subscribed in Init.
    /// </summary>
    public void Connect()
    {
        if (Application.isEditor)
        {
            FacebookManager_sessionOpenedEvent();
            return;
        }
        string[] readPermissions = new string[] { "email", "user_friends" };
        FacebookCombo.loginWithReadPermissions(readPermissions);
        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "TryConnection");
    }

    /// <summary>
    /// Builds m_Me and adds it before LoadFriendsScore runs, because PostScore and the ranking need
    /// the current user's entry.
    /// </summary>
    public void LoadPlayerData()
    {
        m_PlayersScores.Clear();
        if (Application.isEditor)
        {
            m_MeResult = new FacebookMeResult();
            m_MeResult.id = "01010101";
            m_MeResult.name = "Test Player";
            FacebookFriend friend = new FacebookFriend();
            friend.name = m_MeResult.name;
            friend.id = m_MeResult.id;
            m_Me = new PlayerScore(friend);
            m_PlayersScores.Add(m_Me);
            LoadFriendsScore();
            return;
        }
        Facebook.instance.getMe((string error, FacebookMeResult resMe) =>
        {
            if (!string.IsNullOrEmpty(error))
            {
                Debug.LogError("error fetching me: " + error);
                GoogleUniversalAnalytics.Instance.sendEventHit("Facebook","GetMeDataError",error);
                return;
            }
            m_MeResult = resMe;
            FacebookFriend friend = new FacebookFriend();
            friend.name = m_MeResult.name;
            friend.id = m_MeResult.id;
            m_Me = new PlayerScore(friend);
            m_PlayersScores.Add(m_Me);
            // The email is sent to analytics only once, guarded by a saved flag.
            if (PlayerPrefs.GetInt("email") == 0)
            {
                GoogleUniversalAnalytics.Instance.sendEventHit("email",m_MeResult.email);
                PlayerPrefs.SetInt("email", 1);
            }
            GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "GetMeDataSuccess");
            LoadFriendsScore();
        });
    }
    /// <summary>
    /// Reads the first entry's "score" from a reply shaped as a dictionary with a "data" list.
    /// </summary>
    public static int GetScoreOnObj(object result)
    {
        Dictionary<string, object> resultMyScore = result as Dictionary<string, object>;
        List<object> data = resultMyScore["data"] as List<object>;
        // No score entry yet counts as a score of 0.
        if (data.Count == 0)
            return 0;
        Dictionary<string, object> score = data[0] as Dictionary<string, object>;
        int scorePlayer = 0;
        int.TryParse(score["score"].ToString(), out scorePlayer);
        return scorePlayer;
    }

    /// <summary>
    /// Posts the local best score only if it beats m_Me's current score: best 50 against 42 posts
    /// 50, best 42 against 42 posts nothing.
    /// </summary>
    public void PostScore()
    {
        if (m_Me == null)
            return;
        if (Saver.RecordsData.Instance.m_BestScore <= m_Me.Score)
            return;
        Facebook.instance.postScore(Saver.RecordsData.Instance.m_BestScore, (bool didPost) =>
        {
            // The post result is ignored.
            return;
        });
        GoogleUniversalAnalytics.Instance.sendEventHit("Facebook", "PostScore", Saver.RecordsData.Instance.m_BestScore.ToString());
        // m_Me takes the new best at once, without waiting for the post to finish.
        m_Me.Score = Saver.RecordsData.Instance.m_BestScore;
    }
    /// <summary>
    /// In the editor, adds 15 test friends with random scores and ranks them directly; otherwise
    /// the ranking happens in OnLeaderboardComplete.
    /// </summary>
    public void LoadFriendsScore()
    {
        if (Application.isEditor)
        {
            for (int i = 0; i < 15; ++i)
            {
                FacebookFriend friend = new FacebookFriend();
                // All test friends share one id.
                friend.id = "11111";
                friend.name = "person " + i.ToString();
                m_PlayersScores.Add(new PlayerScore(friend));
            }
            PostScoreAndSortAllScore();
            return;
        }
        GetLeaderBoard();
    }

    /// <summary>
    /// Same ranking steps as the end of OnLeaderboardComplete: post, sort ascending, then insert at
    /// most ten rows from the highest.
    /// </summary>
    void PostScoreAndSortAllScore()
    {
        PostScore();
        m_PlayersScores.Sort((PlayerScore p1, PlayerScore p2) => p1.Score.CompareTo(p2.Score));
        int limit = 10;
        int rank = 0;
        for (int i = m_PlayersScores.Count - 1; i >= 0 && limit > 0; i--)
        {
            limit--;
            m_PlayersScores[i].InsertAtPos(m_SubLeaderBoardPanel, rank++);
            m_PlayersScores[i].RetreiveImg();
        }
    }

    /// <summary>
    /// Opens the friend-request dialog with a localized message; its completion is reported by
    /// FacebookManager_dialogCompletedWithUrlEvent.
    /// </summary>
    public void InviteFriends()
    {
        Dictionary<string, string> data = new Dictionary<string, string>
        {
            { "method", "apprequests" },
            { "title", "Son of Light" },
            { "message", SmartLocalization.LanguageManager.Instance.GetTextValue("InviteMessage") }
        };
        FacebookCombo.showDialog("apprequests", data);
    }
}
