using UnityEngine;

/// <summary>
/// Scrolls the sprite material's _OffsetX shader value by m_SpeedRainbow units per second, adding
/// to whatever value the material already holds.
/// </summary>
public class RainbowAnim : MonoBehaviour {

	private SpriteRenderer m_SpriteRenderer;
	public float m_SpeedRainbow = 1;

	// Use this for initialization
	void Start () {
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		float offset = m_SpriteRenderer.material.GetFloat("_OffsetX");
		offset += Time.deltaTime * m_SpeedRainbow;
		m_SpriteRenderer.material.SetFloat("_OffsetX", offset);
	}
}
