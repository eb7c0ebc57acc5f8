/*
 * Swaps this renderer to a copy of its shared material that uses the Particles/Additive shader,
 * leaving the original material unchanged for other renderers; the copy is destroyed with it.
 */
using UnityEngine;

public class ChangeShaderMaterial : MonoBehaviour {
	
	private Material m_Material;
	
	// Use this for initialization
	void Start () {
		Material tempMaterial = new Material(renderer.sharedMaterial);
		tempMaterial.shader = Shader.Find("Particles/Additive");
		tempMaterial.name = "try";
		renderer.sharedMaterial = tempMaterial;
		m_Material = tempMaterial;
		
	}
	
	void OnDestroy () {
		Destroy(m_Material);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
