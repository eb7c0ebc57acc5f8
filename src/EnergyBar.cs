/*
 * Pins the bar near the top right of the main camera's view and scales its inner child
 * horizontally to the spaceship's energy ratio.
 */
using UnityEngine;

public class EnergyBar : BaseScript
{
	Transform m_EnergyBar;

	protected override void Init()
	{
		base.Init();
		m_EnergyBar = transform.GetChild(0).GetChild(0);
	}

	void FixedUpdate()
	{
		transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.759f, 0.93f, 1));

		var scale = m_EnergyBar.localScale;
		// Energy 50 of 200 gives 0.25.
		scale.x = Player.Instance.Spaceship.Energy / Player.Instance.Spaceship.m_MaxEnergy;
		scale.x = Mathf.Clamp(scale.x, 0, 1);
		m_EnergyBar.localScale = scale;
	}
}
