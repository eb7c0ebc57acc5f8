// The Game scene: the battlefield and its stages, the player's ship, the launch, the background and the in-game GUI.
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

/// <summary>
/// Builds the Game scene in code. Managers and camera scripts come first, then the battlefield
/// objects, the launch bar, the backgrounds, the SlowerShip, the white flash and warning, and the
/// ten Bezier paths. Last comes a uGUI canvas with the stage info, the distance track, the ultimate
/// button, the quest panels, the level image, the leaderboard and the FPS image. Scripts are wired
/// to each other by assigning fields right after creation (BattleField gets its music, white
/// screen, warning and level image), and buttons get their handlers through AddListener. It ends
/// with MenuScenes.CashShop().
/// </summary>
static class GameScene
{
    // Spline_01..10, the paths of the wave ships: the four control points of a Bezier curve each.
    static readonly float[][] s_Splines =
    {
        new float[] { -6, 15, -6, 0, 6, 0, 6, 15 },
        new float[] { 6, 15, 6, 0, -6, 0, -6, 15 },
        new float[] { 0, 15, 0, 5, 0, -5, 0, -16 },
        new float[] { -4, 15, -4, 5, 4, -5, 4, -16 },
        new float[] { 4, 15, 4, 5, -4, -5, -4, -16 },
        new float[] { -8, 12, 0, -2, 0, -2, 8, 12 },
        new float[] { -10, 10, -3, 6, 3, 6, 10, 10 },
        new float[] { -5, 15, -5, -5, 5, -5, 5, 15 },
        new float[] { 5, 15, 5, -5, -5, -5, -5, 15 },
        new float[] { 10, 10, 3, 6, -3, 6, -10, 10 },
    };

    public static void Build()
    {
        // Awake order: InputManager before QuestGUI, BattleField before the ship loads.
        new GameObject("InputManager").AddComponent<InputManager>();
        // The GUI scripts go on the camera from Scenes.Camera(). NewItemGUI and GoalGUI start
        // disabled, while QuestGUI, SmoothZoom and ChangeBGColor start enabled.
        GameObject camera = Scenes.Camera().gameObject;
        camera.AddComponent<QuestGUI>();
        camera.AddComponent<NewItemGUI>().enabled = false;
        camera.AddComponent<GoalGUI>().enabled = false;
        camera.AddComponent<SmoothZoom>();
        camera.AddComponent<ChangeBGColor>();
        BattleField battleField = new GameObject("BattleField").AddComponent<BattleField>();
        battleField.m_Music = new GameObject("Music").AddComponent<MusicScript>();
        new GameObject("SoundManager").AddComponent<SoundManager>();
        // The launch point is at y -6, the same spot as the Spacestation sprite below.
        Make.Object("LoadPlayerSpaceship", null, 0, -6).AddComponent<LoadPlayerSpaceship>();
        new GameObject("Player");

        GameObject area = new GameObject("Area");
        // The play area is a 26 × 46 trigger box at the origin, spanning x -13..13 and y -23..23,
        // which covers the spawn heights of 12 and 20 used by the prefabs.
        BoxCollider2D bounds = area.AddComponent<BoxCollider2D>();
        bounds.size = new Vector2(26, 46);
        bounds.isTrigger = true;
        area.AddComponent<Area>();

        GameObject bar = Make.Object("StartBar");
        Make.Sprite("Bar", bar.transform);
        Make.Sprite("Light", bar.transform);
        StartBar startBar = bar.AddComponent<StartBar>();
        // Label's last argument is the starting active state. The four judgements are children of
        // the bar and start hidden; only the unparented "Touch to launch" label starts shown.
        startBar.m_PerfectText = Label("PerfectText", bar.transform, "Perfect!", false);
        startBar.m_SoCloseText = Label("SoCloseText", bar.transform, "So close!", false);
        startBar.m_NotBadText = Label("NotBadText", bar.transform, "Not bad!", false);
        startBar.m_SeriouslyText = Label("SeriouslyText", bar.transform, "Seriously?", false);
        startBar.m_TouchToLaunch = Label("TouchToLaunch", null, "Touch to launch", true);
        Make.Sprite("Spacestation", null, 0, -6).AddComponent<Spacestation>();
        // Both star fields come from StarField at y 14 with two particle children each, and differ
        // only in the script added.
        StarField("StarField").AddComponent<StarField>();
        StarField("StarFieldSpeedLight").AddComponent<StarFieldSpeedLight>();
        new GameObject("PlanetField").AddComponent<PlanetField>();

        GameObject slower = Make.Sprite("SlowerShip");
        slower.AddComponent<AudioSource>();
        slower.AddComponent<Rigidbody2D>().isKinematic = true;
        // The Lightning child is a 2 × 3 trigger 1.5 above the ship's centre. The ship's kinematic
        // body on the parent carries it.
        GameObject lightning = Make.Object("Lightning", slower.transform, 0, 1.5f);
        BoxCollider2D strike = lightning.AddComponent<BoxCollider2D>();
        strike.size = new Vector2(2, 3);
        strike.isTrigger = true;
        lightning.AddComponent<LightningScript>();
        slower.AddComponent<SlowerShip>();

        GameObject white = Make.Sprite("WhiteScreen");
        // The TweenColor starts from transparent white over 0.1 seconds. The white screen and its
        // Logo are built inactive, and the screen is then handed to BattleField.
        white.AddComponent<TweenColor>().from = new Color(1, 1, 1, 0);
        white.GetComponent<TweenColor>().duration = 0.1f;
        Make.Sprite("Logo", white.transform).SetActive(false);
        white.SetActive(false);
        battleField.m_WhiteScreen = white;
        battleField.m_Warning = Label("Warning", null, "Warning", false);
        // Each row of s_Splines becomes Spline_01..10, with its numbers read as x, y pairs. Row 0
        // gives (-6,15), (-6,0), (6,0), (6,15): a dip from the top left to the top right.
        for (int i = 0; i < s_Splines.Length; i++)
        {
            BezierSpline spline = new GameObject("Spline_" + (i + 1).ToString("D2")).AddComponent<BezierSpline>();
            float[] p = s_Splines[i];
            spline.m_Points = new[] { new Vector3(p[0], p[1]), new Vector3(p[2], p[3]), new Vector3(p[4], p[5]), new Vector3(p[6], p[7]) };
        }

        Transform canvas = Make.Canvas("Canvas").transform;
        GameObject info = Panel("StageInfo", canvas);
        ((RectTransform)info.transform).anchorMin = new Vector2(0, 0.9f);
        NewStageInfo stageInfo = info.AddComponent<NewStageInfo>();
        stageInfo.m_SpeedText = Make.Text("Speed", info.transform);
        stageInfo.m_LifeBgText = Make.Text("LifeBg", info.transform);
        stageInfo.m_LifeText = Make.Text("Life", info.transform);
        stageInfo.m_EnergyBgText = Make.Text("EnergyBg", info.transform);
        stageInfo.m_EnergyText = Make.Text("Energy", info.transform);
        stageInfo.m_LifeScrollBar = Make.UI("LifeBar", info.transform).AddComponent<Scrollbar>();
        stageInfo.m_EnergyScrollBar = Make.UI("EnergyBar", info.transform).AddComponent<Scrollbar>();
        // The pause button's click calls stageInfo.PauseGameLocal, which is why it is bound after
        // stageInfo is created.
        Make.Button("PauseButton", info.transform).onClick.AddListener(stageInfo.PauseGameLocal);

        GameObject dist = Make.UI("DistBattleField", canvas);
        dist.AddComponent<Animator>();
        Transform track = Make.UI("Track", dist.transform).transform;
        DistBattleField distBattleField = dist.AddComponent<DistBattleField>();
        distBattleField.m_ImageSpaceship = Make.UI("ImageSpaceship", track).AddComponent<Image>();
        // m_End is the track's end marker, placed 300 units up from the track's origin.
        distBattleField.m_End = (RectTransform)Make.UI("End", track).transform;
        distBattleField.m_End.localPosition = new Vector3(0, 300);

        Button ultimate = Make.Button("UltimateButton", canvas);
        ultimate.gameObject.AddComponent<Animator>();
        // NewUtimateButton is added to the button's own object, and its UltimateButton method
        // becomes the click handler in the same statement.
        ultimate.onClick.AddListener(ultimate.gameObject.AddComponent<NewUtimateButton>().UltimateButton);

        GameObject quests = Make.UI("InGameQuestGUI", canvas);
        InGameQuestGUI inGameQuests = quests.AddComponent<InGameQuestGUI>();
        // QuestPanel fills four fields per quest through out parameters. Ids 1..3 give
        // PanelQ1..PanelQ3, each with the Speed logo preset.
        QuestPanel(quests.transform, 1, out inGameQuests.m_ImageQ1, out inGameQuests.m_TextQ1, out inGameQuests.m_ImageSuccessQ1, out inGameQuests.m_ImageFailQ1);
        QuestPanel(quests.transform, 2, out inGameQuests.m_ImageQ2, out inGameQuests.m_TextQ2, out inGameQuests.m_ImageSuccessQ2, out inGameQuests.m_ImageFailQ2);
        QuestPanel(quests.transform, 3, out inGameQuests.m_ImageQ3, out inGameQuests.m_TextQ3, out inGameQuests.m_ImageSuccessQ3, out inGameQuests.m_ImageFailQ3);

        // Panel gives the level image an Image and an Animator; the child Text is added after the
        // field is set.
        battleField.m_LevelImage = Panel("LevelImage", canvas).GetComponent<Image>();
        Make.Text("Text", battleField.m_LevelImage.transform);

        GameObject board = Make.UI("LeaderBoard", canvas);
        NewLeaderBoardGUI leaderBoard = board.AddComponent<NewLeaderBoardGUI>();
        leaderBoard.m_WindowAnimator = board.AddComponent<Animator>();
        leaderBoard.m_Title = Make.Text("Title", board.transform);
        leaderBoard.m_ConnexionPanel = Make.UI("ConnexionPanel", board.transform);
        Transform connexion = leaderBoard.m_ConnexionPanel.transform;
        leaderBoard.m_ConnexionPanelPromptTextConnect = Make.Text("Prompt", connexion);
        leaderBoard.m_ConnexionPanelWarningTextConnect = Make.Text("Warning", connexion);
        // BoardButton returns each button's child Text, so the leaderboard keeps the labels. Skip
        // calls Destroying, Connect calls Connect, Invite calls InviteFriends and OK calls Leave.
        leaderBoard.m_ConnexionPanelButtonTextSkip = BoardButton("Skip", connexion, leaderBoard.Destroying);
        leaderBoard.m_ConnexionPanelButtonTextConnect = BoardButton("Connect", connexion, leaderBoard.Connect);
        leaderBoard.m_LeaderboardPanel = Make.UI("LeaderboardPanel", board.transform);
        Transform friends = leaderBoard.m_LeaderboardPanel.transform;
        leaderBoard.m_SubLeaderBoardPanel = Make.UI("Friends", friends);
        leaderBoard.m_LeaderboardPanelTextInvite = BoardButton("Invite", friends, leaderBoard.InviteFriends);
        leaderBoard.m_LeaderboardPanelTextOk = BoardButton("OK", friends, leaderBoard.Leave);

        GameObject fpsImage = Make.UI("FPSImage", canvas);
        Make.Text("Text", fpsImage.transform);
        // FPS lives on its own object but is handed the Image created on the FPSImage panel inside
        // this same assignment.
        new GameObject("FPS").AddComponent<FPS>().m_FPSimage = fpsImage.AddComponent<Image>();
        // Ads is added disabled.
        new GameObject("Ads").AddComponent<Ads>().enabled = false;
        MenuScenes.CashShop();
    }

    // A world-space label (TextMesh), as the launch judgements and the boss warning.
    static GameObject Label(string name, Transform parent, string text, bool active)
    {
        GameObject go = Make.Object(name, parent);
        go.AddComponent<TextMesh>().text = text;
        go.SetActive(active);
        return go;
    }

    static GameObject StarField(string name)
    {
        GameObject go = Make.Object(name, null, 0, 14);
        Make.Object("part_starField", go.transform).AddComponent<ParticleSystem>();
        Make.Object("part_starField_distant", go.transform).AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Make.UI(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Animator>();
        return go;
    }

    static void QuestPanel(Transform parent, int id, out Image logo, out Text text, out Image success, out Image fail)
    {
        GameObject panel = Make.UI("PanelQ" + id, parent);
        panel.AddComponent<Animator>();
        logo = Make.UI("Logo", panel.transform).AddComponent<Image>();
        // Every quest panel starts with the same Speed sprite from Resources.
        logo.sprite = Resources.Load<Sprite>("Sprites/Quests/Speed");
        text = Make.Text("Text", panel.transform);
        success = Make.UI("Success", panel.transform).AddComponent<Image>();
        fail = Make.UI("Fail", panel.transform).AddComponent<Image>();
    }

    static Text BoardButton(string name, Transform parent, UnityEngine.Events.UnityAction call)
    {
        Button button = Make.Button(name, parent);
        button.onClick.AddListener(call);
        // GetComponentInChildren finds the Text that Build.Button created as the button's child.
        return button.GetComponentInChildren<Text>();
    }
}
