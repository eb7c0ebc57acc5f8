using UnityEngine;

/// <summary>
/// Puts the rainbow texture from Resources on this mesh's material at Start, then scrolls its
/// _OffsetX shader value by m_SpeedRainbow per second.
/// </summary>
public class RainbowAnimMesh : MonoBehaviour {

	private MeshRenderer m_Renderer;
	public float m_SpeedRainbow = 1;

     // Use this for initialization
	void Start () {
		m_Renderer = GetComponent<MeshRenderer>();
		m_Renderer.material.mainTexture = Resources.Load<Texture> ("Sprites/rainbow");
	}
	
	// Update is called once per frame
	void Update () {
		float offset = m_Renderer.material.GetFloat("_OffsetX");
		offset += Time.deltaTime * m_SpeedRainbow;
		m_Renderer.material.SetFloat("_OffsetX", offset);
	}
}
