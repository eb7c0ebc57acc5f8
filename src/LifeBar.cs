/*
 * Pins a bar near the top right of the view and scales its inner child to the player's remaining
 * life.
 */
using UnityEngine;

public class LifeBar : BaseScript {

    private Transform m_LifeBar;
	
	protected override void Init () {
        base.Init();
        m_LifeBar = transform.GetChild(0).GetChild(0);
	}

	void FixedUpdate () {
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.7525f, 1f, 1f));

        Vector3 scale = m_LifeBar.localScale;
        // Life over boosted max life, for example 50 / (100 × 1.25) = 0.4, then clamped to 0–1.
        scale.x = Player.Instance.Spaceship.Life / (Player.Instance.Spaceship.m_MaxLife * Player.Instance.Spaceship.LifeBonusPercent);
        scale.x = Mathf.Clamp(scale.x, 0f, 1f);
        m_LifeBar.localScale = scale;
	}
}
