/*
 * Draws a vertical progress bar at the left edge of the screen, with a skull icon fixed at the top
 * and a ship icon that rises as the player covers the current stage's distance. Init loads the
 * skin and icons once and sizes the bar from the screen width and aspect ratio. Update slides the
 * bar in from off screen over half a second, and Disepear restarts that timer to slide it back
 * out. OnGUI reads the distance and stage values from BattleField.Instance on every GUI pass.
 */
using UnityEngine;

public class BattleFieldGUI : BaseScript
{

  private GUISkin m_GUISkin;
  private Texture m_TextureBoss;
  private Texture m_TexturePlayer;
  private GUIStyle AreaStyle;
  private GUIStyle EmptyBarStyle;
  private Rect RectArea;
  private float m_Time;
  /// <summary>
  /// Length of the slide animation in seconds, used both when the bar arrives and when it leaves.
  /// </summary>
  private float m_TimeToComplete = 0.5f;
  private bool m_IsComing = true;
  private float m_RatioScreen = 1f;

  protected override void Init()
  {
    base.Init();
    this.m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
    this.m_TextureBoss = Resources.Load<Texture>("Sprites/GUI/NewGUI/Skull");
    this.m_TexturePlayer = Resources.Load<Texture>("Sprites/GUI/NewGUI/IconSpaceship");
    this.AreaStyle = this.m_GUISkin.GetStyle("Box");
    this.EmptyBarStyle = this.m_GUISkin.GetStyle("SlideBar");
    // Screen.height - 80 is integer arithmetic and becomes the float height, so the bar fills the
    // screen below an 80 pixel top margin.
    this.RectArea = new Rect(0.0f, 80f, 10f, Screen.height - 80);
    // Width bands move the top margin and rescale the height. For example, at 400 pixels wide y
    // becomes 80 * 400 / 520 ≈ 61.5 and height is multiplied by 700 / 400 = 1.75. Widths of
    // exactly 500, 700, 1000 or 1200 match no band and keep the unscaled values.
    if (Screen.width < 500)
    {
      this.RectArea.y *= Screen.width / 520f;
      this.RectArea.height *= 1f / (Screen.width / 700f);
    }
    if (Screen.width > 500 && Screen.width < 700)
    {
      this.RectArea.y *= Screen.width / 620f;
      this.RectArea.height *= 1f / (Screen.width / 700f);
    }
    if (Screen.width > 700 && Screen.width < 1000)
    {
      this.RectArea.y *= Screen.width / 700f;
      this.RectArea.height *= 1f / (Screen.width / 680f);
    }
    if (Screen.width > 1000 && Screen.width < 1200)
    {
      this.RectArea.y *= Screen.width / 700f;
      this.RectArea.height *= 1f / (Screen.width / 620f);
    }
    if (Screen.width > 1200)
    {
      this.RectArea.y *= Screen.width / 700f;
      this.RectArea.height *= 1f / (Screen.width / 600f);
    }
    // Screens shorter than 1.4 times their width, such as 1080 / 1920 = 0.5625, get m_RatioScreen
    // 1.3. That value lengthens the bar here and shrinks the GUI scale in OnGUI.
    float ratio = (float) Screen.height / Screen.width;
    if (ratio >= 1.4f)
      return;
    this.m_RatioScreen = 1.3f;
    this.RectArea.height *= this.m_RatioScreen;
  }

  private void Update()
  {
    // The animation stops once the timer reaches m_TimeToComplete. Since m_Time starts at 0, the
    // slide-in plays on its own right after the component starts.
    if (this.m_Time >= this.m_TimeToComplete)
      return;
    this.m_Time += Time.deltaTime;
    if (this.m_IsComing)
      this.RectArea.x = Mathf.SmoothStep(-this.RectArea.width * 2f, 15f, this.m_Time / this.m_TimeToComplete);
    else
      this.RectArea.x = Mathf.SmoothStep(15f, -this.RectArea.width * 2f, this.m_Time / this.m_TimeToComplete);
  }

  public void Disepear()
  {
    // Resetting the timer reopens the animation in Update, and clearing m_IsComing makes it run
    // from 15 back to off screen.
    this.m_Time = 0.0f;
    this.m_IsComing = false;
  }

  private void OnGUI()
  {
    GUI.depth = 5;
    // The GUI scale is s = (Screen.width / 700) / m_RatioScreen. The translation of -(y * s - y)
    // maps the scaled bar top s * y back onto y, so the bar grows downward from a fixed top.
    GUI.matrix = Matrix4x4.TRS(-(new Vector3(0.0f, this.RectArea.y * (Screen.width / 700f) / this.m_RatioScreen - this.RectArea.y, 0.0f)), Quaternion.identity, Vector3.one * (Screen.width / 700f) / this.m_RatioScreen);
    GUILayout.BeginArea(this.RectArea);
    GUILayout.Box(string.Empty, this.EmptyBarStyle, new GUILayoutOption[0]);
    GUILayout.EndArea();
    float currentDist = BattleField.Instance.m_CurrentDist;
    // A stage runs from the previous stage's end distance to its own, and stage 0 starts at 0. In
    // survival mode, stage 0 starts at m_StageDist[9] and later stages use DistLevelSurvival.
    float stageStartDist = BattleField.Instance.m_CurrentStage <= 0 ? 0.0f : BattleField.Instance.m_StageDist[BattleField.Instance.m_CurrentStage - 1];
    float stageEndDist = BattleField.Instance.m_StageDist[BattleField.Instance.m_CurrentStage];
    if (BattleField.Instance.m_IsSurvivalMode)
    {
      if (BattleField.Instance.m_CurrentStage == 0)
        stageStartDist = BattleField.Instance.m_StageDist[9];
      else
        stageStartDist = BattleField.Instance.DistLevelSurvival(BattleField.Instance.m_CurrentStage - 1);
      stageEndDist = BattleField.Instance.DistLevelSurvival(BattleField.Instance.m_CurrentStage);
    }
    Rect position1 = new Rect(0.0f, 0.0f, this.m_TextureBoss.width, this.m_TextureBoss.height);
    // Both icons are centred on x + 2 of the bar. The skull stays at the bar's top, marking the
    // end of the stage.
    position1.x = this.RectArea.x + 2f - position1.width * 0.5f;
    position1.y = this.RectArea.y + 1f - position1.height * 0.5f;
    GUI.DrawTexture(position1, this.m_TextureBoss);
    Rect position2 = new Rect(0.0f, 0.0f, this.m_TexturePlayer.width, this.m_TexturePlayer.height);
    position2.x = this.RectArea.x + 2f - position2.width * 0.5f;
    // The ship's offset is height * (1 - progress). With start 100, end 200, current 150 and
    // height 400, progress is 0.5 and the ship sits 200 below the top. At progress 0 it sits at
    // the bottom, and at 1 it reaches the skull.
    position2.y = this.RectArea.y + 1f - position2.height * 0.5f + (this.RectArea.height - (currentDist - stageStartDist) / (stageEndDist - stageStartDist) * this.RectArea.height);
    GUI.DrawTexture(position2, this.m_TexturePlayer);
    GUI.depth = 0;
  }
}
