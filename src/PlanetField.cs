/*
 * Scrolls procedurally spawned background decoration (nebulas, light rays, planets and clouds)
 * downward at rates tied to the player's speed, and picks which kinds spawn from that speed and
 * from BattleField's current distance. Init must run first: it loads the planet, nebula and cloud
 * prefabs and sets m_SizeScreenMeter, the half-width used for every horizontal spawn position.
 * Each Update first refreshes the cached speed, then moves and culls everything already spawned,
 * then runs the spawn branches. Planets and clouds share m_Planets, and m_Time is shared by both
 * ray branches and the planet branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetField : BaseScript
{
	/// <summary>
	/// Prefab lists filled once by Init; spawned objects go into m_Planets, m_Nebulas and
	/// m_RayLight, which Update scrolls and culls.
	/// </summary>
	List<GameObject> m_prefabs = new List<GameObject>();
	List<GameObject> m_prefabsClouds = new List<GameObject>();
	List<GameObject> m_prefabsNebulas = new List<GameObject>();
	List<GameObject> m_Planets = new List<GameObject>();
	/// <summary>
	/// The int picks the scroll rate: 0 for the back layer, 1 for the "NebulaFront" sorting layer.
	/// </summary>
	List<KeyValuePair<GameObject, int>> m_Nebulas = new List<KeyValuePair<GameObject, int>>();
	List<GameObject> m_RayLight = new List<GameObject>();
	/// <summary>
	/// Kept index-aligned with m_RayLight, so both lists are removed from at the same index.
	/// </summary>
	List<float> m_RatioRayLight = new List<float>();
	float m_Time;
	float m_TimeCloud;
	float m_TimeNebula;
	float m_TimeWhiteNebula;
	int m_LayerNebula;
	GameObject m_prefabsRayLight;
	float m_LastSpeed;
	Vector3 m_LastPos;

	float m_SizeScreenMeter;

	protected override void Init()
	{
		for (int i = 1; i <= 9; ++i)
		{
			m_prefabs.Add(Resources.Load<GameObject>("Prefabs/Background/Planet_" + i.ToString("D2")));
		}
		for (int i = 1; i <= 16; ++i)
		{
			m_prefabsNebulas.Add(Resources.Load<GameObject>("Prefabs/Background/Nebula_"+i.ToString("D2")));
		}
		for (int i = 1; i <= 4; ++i)
		{
			m_prefabsClouds.Add(Resources.Load<GameObject>("Prefabs/Background/Cloud_" + i.ToString("D2")));
		}

		// Half-width of the spawn band: a 1920x1080 portrait screen gives ratio 1.78 and keeps 8,
		// while 1024x768 gives 1.33 and widens it to 10.4.
		m_SizeScreenMeter = 8f;
		float ratio = (float)Screen.height / (float)Screen.width;
		if(ratio < 1.4f)
			m_SizeScreenMeter *= (13f/10f);

		m_prefabsRayLight = Resources.Load<GameObject> ("Prefabs/Background/RayLight");
	}

	void Update()
	{
		if (BattleField.Instance.CurrentState == BattleField.State.WAIT)
		{
			return;
		}
		// With no player the last cached speed is reused, so the background keeps scrolling at
		// that rate.
		if (Player.Instance)
		{
			{
				m_LastSpeed = Player.Instance.Speed;
				m_LastPos = Player.Instance.transform.position;
			}
		}

		// Nebulas clamp speed at 3000 and planets don't: at speed 5000 back nebulas move 30
		// units/s, front ones 60, planets 500.
		Vector3 backNebulaMove = Mathf.Min(m_LastSpeed, 3000f) * 0.01f * Vector3.up * Time.deltaTime;
		Vector3 frontNebulaMove = Mathf.Min(m_LastSpeed, 3000f) * 0.02f * Vector3.up * Time.deltaTime;
		Vector3 planetMove = m_LastSpeed * 0.1f * Vector3.up * Time.deltaTime;
		for (int i = 0; i < m_Nebulas.Count; ++i)
		{
			if(m_Nebulas[i].Value == 0)
				m_Nebulas[i].Key.transform.position -= backNebulaMove;
			else
				m_Nebulas[i].Key.transform.position -= frontNebulaMove;

			if (m_Nebulas[i].Key.transform.position.y < -25f)
			{
				Destroy(m_Nebulas[i].Key);
				// Decrementing i after RemoveAt makes the next pass revisit the same index, which
				// now holds the following element.
				m_Nebulas.RemoveAt(i--);
			}
		}
		for (int i = 0; i < m_Planets.Count; ++i)
		{
			m_Planets[i].transform.position -= planetMove;
			if (m_Planets[i].transform.position.y < -20f)
			{
				Destroy(m_Planets[i]);
				m_Planets.RemoveAt(i--);
			}
		}
		for (int i = 0; i < m_RayLight.Count; ++i)
		{
			// Rays drift along their own up axis. SmoothStep clamps (speed - 1000) / 2000 to 0..1,
			// so at speed 2000 the factor is 1150 and a ray of height 1 moves 0.05 * 1150 = 57.5
			// units/s; taller rays move faster, capped at height 1.5.
			m_RayLight[i].transform.localPosition += -0.05f * m_RayLight[i].transform.up * Time.deltaTime * Mathf.SmoothStep(800f, 1500f, (m_LastSpeed - 1000f) / 2000f) * Mathf.Clamp(m_RayLight[i].transform.localScale.y, 0f, 1.5f);
			if (m_RayLight[i].transform.localPosition.y < -30f)
			{
				Pool.DestroyToPool(m_RayLight[i]);
				m_RatioRayLight.RemoveAt(i);
				m_RayLight.RemoveAt(i--);
			}
		}
		

		//nebula
		if (BattleField.Instance.m_CurrentDist >= 1200f)
		{
			m_TimeWhiteNebula += Time.deltaTime;
			// The interval shrinks as speed grows: 200 / 2000 gives one nebula every 0.1 s, and a
			// speed of zero gives an infinite interval, so none spawn.
			if (m_TimeWhiteNebula > 200f / m_LastSpeed)
			{
				m_TimeWhiteNebula = 0;
				float posX = Random.Range(-1f, 1f) * m_SizeScreenMeter;
				// The integer Random.Range excludes its upper bound, so suffixes 1 to 3 are
				// picked.
				GameObject whiteNebula = Pool.Load("Prefabs/Background/WhiteNebula0"+Random.Range(1,4));
				whiteNebula.transform.parent = transform;
				whiteNebula.transform.localPosition = new Vector3(posX, 25, 10);
				whiteNebula.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
				whiteNebula.transform.localScale = Vector3.one * Random.Range(1f, 3f);
				SpriteRenderer sr = whiteNebula.GetComponent<SpriteRenderer>();
				if(Player.Instance.m_IsRainbowBoostActivate)
					sr.color = ColorHarminisation.GetRandomHSV(1.0f, 0.75f);
				else
					sr.color = ColorHarminisation.GetRandomColorFromColor(Camera.main.backgroundColor);
				
				// m_LayerNebula only advances when Pool.Init returns false, so each of those
				// nebulas sorts above the earlier ones.
				if (!Pool.Init(whiteNebula))
					sr.sortingOrder = m_LayerNebula++;
				int layer = 0;
				// About half of the nebulas move to the front sorting layer and scroll at the
				// faster front rate.
				if( Random.value < 0.5f )
				{
					sr.sortingLayerName = "NebulaFront";
					layer = 1;
				}
				
				Pool.Init(whiteNebula);
				m_Nebulas.Add(new KeyValuePair<GameObject, int>(whiteNebula, layer));
			}
		}

		if (m_LastSpeed >= 500f && m_LastSpeed < 1500f)
		{
			m_Time += Time.deltaTime;
			// After adding a positive deltaTime this is true, so a ray spawns every frame while
			// speed is in this band.
			if (m_Time > 0)
			{
				m_Time = 0f;
				float posX = Random.Range(-1f, 1f) * m_SizeScreenMeter;
				GameObject rayLight = Pool.Load("Prefabs/Background/RayLight");
				rayLight.transform.parent = this.transform;
				rayLight.transform.localPosition = new Vector3(posX, 15f, 10f);
				rayLight.transform.rotation = Quaternion.identity;
				// Height is the product of two draws in 0.5..1, so it falls in 0.25..1; rays below
				// 0.5 are greyed and halved in width.
				rayLight.transform.localScale = new Vector3(3f, Random.Range(0.5f, 1f) * Random.Range(0.5f, 1f), 1f);
				if (rayLight.transform.localScale.y < 0.5f)
				{
					rayLight.GetComponent<SpriteRenderer>().color = Color.grey;
					Vector3 scale = rayLight.transform.localScale;
					scale.x *= 0.5f;
					rayLight.transform.localScale = scale;
				}
				else
				{
					rayLight.GetComponent<SpriteRenderer>().color = Color.white;
				}
				Pool.Init(rayLight);
				m_RayLight.Add(rayLight);
				// For a ray at posX 4 with half-width 8 the stored ratio is 0.5^0.25, about 0.84.
				m_RatioRayLight.Add(Mathf.Pow(Mathf.Abs(posX) / m_SizeScreenMeter, 0.25f));
			}
		}

		if (m_LastSpeed >= 1500f)
		{
			m_Time += Time.deltaTime;
			if (m_Time > 0)
			{
				m_Time = 0f;
				// The spawn band narrows with speed: at 1500 it is about 5.86, and from 2400 up
				// Lerp clamps it to 2.
				float size = Mathf.Lerp(m_SizeScreenMeter, 2f, (m_LastSpeed - 1000f) / 1400f);
				float posX = Random.Range(-1f, 1f) * size;
				GameObject rayLight = Pool.Load("Prefabs/Background/RayLight");
				rayLight.transform.parent = this.transform;
				rayLight.transform.localPosition = new Vector3(posX, 15f, 10f);
				// Rays tilt outward: the inner Lerp maps the left edge to -1 and the right edge to
				// +1, scaled by (speed - 1000) / 1400 * 20 degrees. That factor is unclamped, so
				// at speed 3800 an edge ray would reach 40 degrees and is clamped to 35.
				rayLight.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Clamp((m_LastSpeed - 1000f) / 1400f * 20f * Mathf.Lerp(-1f, 1f, (posX + size) / (2f * size)), -35f, 35f));
				// Height falls in 0.5..2; rays below 1 are greyed and halved in width, like the
				// slow branch.
				rayLight.transform.localScale = new Vector3(Mathf.SmoothStep(4f, 8f, (m_LastSpeed - 1000f) / 2000f), Random.Range(1f, 2f) * Random.Range(0.5f, 1f), 1f);
				if (rayLight.transform.localScale.y < 1f)
				{
					rayLight.GetComponent<SpriteRenderer>().color = Color.grey;
					Vector3 scale = rayLight.transform.localScale;
					scale.x *= 0.5f;
					rayLight.transform.localScale = scale;
				}
				else
				{
					rayLight.GetComponent<SpriteRenderer>().color = Color.white;
				}


				Pool.Init(rayLight);
				m_RayLight.Add(rayLight);
				m_RatioRayLight.Add(Mathf.Pow(Mathf.Abs(posX) / size, 0.25f));
			}
		}
		else if (BattleField.Instance.m_CurrentDist >= 1200f)
		{
			// Resetting the parent each frame keeps world and local spawn positions equal for the
			// planets placed below.
			transform.position = Vector3.zero;
			m_Time += Time.deltaTime;
			if (m_Time > 100f / m_LastSpeed)
			{
				m_Time = 0;
				// On average only one interval in four spawns a planet; the interval is 100 /
				// speed seconds.
				if (Random.value < 0.25f)
				{
					float posX = Random.Range(-1f, 1f) * m_SizeScreenMeter;
					GameObject planet = Instantiate(m_prefabs[Random.Range(0, m_prefabs.Count)]) as GameObject;
					planet.transform.position = new Vector3(posX, 15f, 10f);
					planet.transform.localScale *= Random.Range(1f, 3f);
					planet.transform.parent = transform;
					m_Planets.Add(planet);
				}
			}
		}
		else if(BattleField.Instance.m_CurrentDist < 900f)
		{
			m_TimeCloud += Time.deltaTime;
			if (m_TimeCloud > 10f / m_LastSpeed)
			{
				m_TimeCloud = 0;
				if (Random.value < 0.25f)
				{
					float posX = Random.Range(-1f, 1f) * m_SizeScreenMeter;
					GameObject cloud = Instantiate(m_prefabsClouds[Random.Range(0, m_prefabsClouds.Count)]) as GameObject;
					cloud.transform.position = new Vector3(posX, 20f, 10f);
					cloud.transform.localScale *= Random.Range(1f, 3f);
					cloud.transform.parent = transform;
					// Clouds go into m_Planets so they share the planet scroll rate and the y -20
					// cull.
					m_Planets.Add(cloud);
				}
			}
		}
	}
}
