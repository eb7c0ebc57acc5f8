/*
 * Moves a spaceship image vertically from its starting height toward m_End to show progress
 * through the current stage. Start records the starting y and hides the first child, and Launch
 * shows it and fires the animator's "Launch" trigger. Each frame, Update reads BattleField's
 * current distance and the previous and current stage thresholds, turns them into a fraction and
 * places the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistBattleField : MonoBehaviour
{
    public static DistBattleField Instance;
    public Image m_ImageSpaceship;
    public RectTransform m_End;

    float start;
    Animator m_Animator;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        start = m_ImageSpaceship.rectTransform.position.y;
        SetVisible(false);
        m_Animator = GetComponent<Animator>();
    }

    public void Launch()
    {
        SetVisible(true);
        m_Animator.SetTrigger("Launch");
    }

    public void Dead()
    {
        m_Animator.SetTrigger("Dead");
    }


    void SetVisible(bool isVisible)
    {
        transform.GetChild(0).gameObject.SetActive(isVisible);
    }


    void Update()
    {
        float current = BattleField.Instance.m_CurrentDist;
        // Stage 0 starts from distance 0 in normal mode.
        float pDist = BattleField.Instance.m_CurrentStage > 0 ? BattleField.Instance.m_StageDist[BattleField.Instance.m_CurrentStage - 1] : 0;
        float cDist = BattleField.Instance.m_StageDist[BattleField.Instance.m_CurrentStage];
        if (BattleField.Instance.m_IsSurvivalMode)
        {
            // In survival mode, stage 0 starts from m_StageDist[9], and later stages use
            // DistLevelSurvival for both bounds.
            if (BattleField.Instance.m_CurrentStage == 0)
                pDist = BattleField.Instance.m_StageDist[9];
            else
                pDist = BattleField.Instance.DistLevelSurvival(BattleField.Instance.m_CurrentStage - 1);

            cDist = BattleField.Instance.DistLevelSurvival(BattleField.Instance.m_CurrentStage);
        }

        // Fraction of the stage covered, e.g. pDist 100, cDist 300, current 200 gives 0.5;
        // Mathf.Lerp clamps it to 0..1.
        float p = (current - pDist) / (cDist - pDist);
        float y = Mathf.Lerp(start, m_End.position.y, p);
        var pos = m_ImageSpaceship.rectTransform.position;
        // Skips the write when the height has not changed.
        if (y == pos.y)
            return;

        pos.y = y;
        m_ImageSpaceship.rectTransform.position = pos;
    }
}
