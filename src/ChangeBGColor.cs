/*
 * Fades the main camera's background between colors once the battlefield distance reaches 2000,
 * alternating a fade phase and a wait phase on one shared timer. The first fade starts from black
 * and lasts 10 seconds. At each end the target becomes the new start, a new target and fade length
 * are drawn, and a 10 to 20 second wait follows.
 */
using UnityEngine;

public class ChangeBGColor : MonoBehaviour {

    private float m_Time = 0;
    private bool m_IsWaiting = false;
    private float m_TimeToTarget = 10;
    private float m_TimeToWait = 10;

    private Color m_LastColor;
    private Color m_NextColor;
	
	// Use this for initialization
	void Start () {
        m_LastColor = Color.black;
        RandomHarmoniTargetColor();
	
	}
	
	// Update is called once per frame
	void Update () {
        if (BattleField.Instance.m_CurrentDist < 2000)
            return;

        m_Time += Time.deltaTime;

        if (m_IsWaiting)
        {
            if (m_Time > m_TimeToWait)
            {
                m_Time = 0;
                m_IsWaiting = false;
            }
        }
        else
        {
            float percentage = m_Time / m_TimeToTarget;

            Camera.main.backgroundColor = Color.Lerp(m_LastColor, m_NextColor, percentage);

            if (m_Time > m_TimeToTarget)
            {
                m_Time = 0;
                m_LastColor = m_NextColor;
                RandomHarmoniTargetColor();
                // This is the integer overload of Random.Range, so the next fade lasts a whole 5
                // to 9 seconds.
                m_TimeToTarget = Random.Range(5, 10);
            }

            // percentage was computed before the reset above, so a finished fade still starts the
            // wait. For example 10.02 / 10 gives 1.002, which Color.Lerp clamps to the target.
            if (percentage >= 1)
            {
                m_IsWaiting = true;
                m_TimeToWait = Random.Range(10f, 20f);
            }
        }
	}

    void RandomHarmoniTargetColor()
    {
        m_NextColor = ColorHarminisation.GetCyclicHSV(Random.Range(0.75f, 1), Random.Range(0.15f, 0.2f));
    }

    /// <summary>
    /// Builds a dim color with red or blue below 0.15, and half the time draws red or blue once
    /// more.
    /// </summary>
    void RandomTargetColor()
    {
        m_NextColor.r = 0;
        m_NextColor.g = 0;
        m_NextColor.b = 0;

        float val = Random.value;
        if (val < 0.5f)
        {
            m_NextColor.r = Random.value * 0.15f;
        }
        else
        {
            m_NextColor.b = Random.value * 0.15f;
        }

       if (Random.value < 0.5f)
           return;

       val = Random.value;
       if (val < 0.5f)
       {
           m_NextColor.r = Random.value  * 0.15f;
       }
       else
       {
           m_NextColor.b = Random.value  * 0.15f;
       }

    }
}
