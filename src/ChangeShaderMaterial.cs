/*
 * Swaps this renderer to a copy of its shared material that uses the Particles/Additive shader,
 * leaving the original material unchanged for other renderers.
 */
using UnityEngine;

public class ChangeShaderMaterial : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Material tempMaterial = new Material(renderer.sharedMaterial);
		tempMaterial.shader = Shader.Find("Particles/Additive");
		tempMaterial.name = "try";
		renderer.sharedMaterial = tempMaterial;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
