/*
 * Draws a polygon collider's outline as a textured mesh. Start adds a MeshFilter and MeshRenderer,
 * applies m_Texture to m_Material and calls the parameterless BuildMesh, so both fields must be
 * set before Start runs, as CreateSplitShape does. That BuildMesh spreads the texture over a box
 * centred on the local origin, triangulates the collider points and gives each point UVs by its
 * place in the box. The overloads taking a Mesh triangulate through TexturePolygon against the
 * SpriteRenderer's sprite rectangle instead, then remap the UVs into the sprite sheet.
 */
using UnityEngine;
using System.Linq;

public class MeshFromPolygonCollider : MonoBehaviour {


	public Texture m_Texture;
	public Material m_Material;
		
	void Start () 
	{

		var meshFilter = gameObject.AddComponent<MeshFilter>();
		var meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		meshRenderer.material = m_Material;
		m_Material.mainTexture = m_Texture;
		
		var col = GetComponent<PolygonCollider2D>();
		
		BuildMesh();
	}
	
	public void BuildMesh(Mesh mesh, System.Collections.Generic.List<Vector2> points)
	{
		BuildMesh(mesh, points, Vector2.zero, 0.0f);
	}
	
	public void BuildMesh(Mesh mesh, System.Collections.Generic.List<Vector2> points, Vector2 position, float angle)
	{

		Vector2[] outputPoints;
		Vector2[] outputTextures;
		int[] outputTriangles;

		var sprite = GetComponent<SpriteRenderer>().sprite;
		var tex = GetComponent<SpriteRenderer>().sprite.texture;
		var min = new Vector2();
		// Each bound is half the sprite rect's pixel size divided by 100. For example, a
		// 64-pixel-wide rect spans x from -0.32 to 0.32.
		min.x = -sprite.textureRect.width/200f;
		var max = new Vector2();
		max.x = sprite.textureRect.width/200f;
		min.y = -sprite.textureRect.height/200f;
		max.y = sprite.textureRect.height/200f;
		var tp = new TexturePolygon(tex, points, min, max);
		tp.GetTriangleList(position, angle, out outputPoints, out outputTextures, out outputTriangles, false);
		
		// Normalize texture coordinates to sprite sheet texture coordinates
		for (int i = 0; i < outputTextures.Length; ++i) 
		{
			// Each UV, taken as a fraction of the sprite rect, is moved into whole-sheet
			// coordinates. Example: rect min x 64, width 32, sheet width 256 and u 0.5 give
			// (64+16)/256 = 0.3125.
			outputTextures[i].x = (sprite.textureRect.min.x + outputTextures[i].x*sprite.textureRect.width)/sprite.texture.width;
			outputTextures[i].y = (sprite.textureRect.min.y + outputTextures[i].y*sprite.textureRect.height)/sprite.texture.height;			
		}

		// Convert from 2D to 3D vertices
		var o = new Vector3[outputPoints.Length];
		
		for(int i = 0 ; i < outputPoints.Length ; i++) 
		{
			o[i] = new Vector3(outputPoints[i].x, outputPoints[i].y, 0);
		}


		mesh.Clear();
		mesh.vertices = o;
		mesh.uv = outputTextures;
		mesh.triangles = outputTriangles;
		
		mesh.RecalculateNormals();
		
		mesh.Optimize();
	}
	
	public void BuildMesh()
	{
		var mr = GetComponent<MeshRenderer>();
		var mf = GetComponent<MeshFilter>();
		
		// The texture box is half the pixel size divided by 100 each way. A 200x100 texture gives
		// min (-1,-0.5) and max (1,0.5), so collider point (0.5,0) gets UV ((0.5+1)/2, (0+0.5)/1)
		// = (0.75, 0.5).
		var minWorldCoordinates = new Vector2(-(m_Texture.width/2f)/100f, -(m_Texture.height/2f)/100f);
		var maxWorldCoordinates = new Vector2(m_Texture.width/2f/100f, m_Texture.height/2f/100f);
		
		Debug.LogWarning("Min = "+minWorldCoordinates);
		Debug.LogWarning("Max = "+maxWorldCoordinates);
		Debug.LogWarning("mr.bounds.min = "+mr.bounds.min);
		Debug.LogWarning("mr.bounds.max = "+mr.bounds.max);
		
		var col  = GetComponent<PolygonCollider2D>();
		Vector2[] colliderPoints=col.points;
		
		
		Vector2[] outputPoints, outputTextures;
		int[] outputTriangles;

		var texpoly = new TexturePolygon((Texture2D)m_Texture, Enumerable.ToList(colliderPoints), minWorldCoordinates, maxWorldCoordinates);
		texpoly.GetTriangleList(Vector2.zero, 0, out outputPoints, out outputTextures, out outputTriangles, false);

		var o = new Vector3[outputPoints.Length];
		
		for(int i = 0 ; i < outputPoints.Length ; i++)
		{
			o[i] = outputPoints[i];
			
		}
		
		var triangles = SimpleTriangulate.Points(new System.Collections.Generic.List<Vector2>(colliderPoints));
		
		var uvs = new Vector2[colliderPoints.Length];
		
		for(int i = 0 ; i < uvs.Length ; i++)
		{
			uvs[i] = new Vector2((colliderPoints[i].x - minWorldCoordinates.x)/(maxWorldCoordinates-minWorldCoordinates).x, (colliderPoints[i].y - minWorldCoordinates.y)/(maxWorldCoordinates-minWorldCoordinates).y);			
		}
		
		
		var meshFilter = GetComponent<MeshFilter>();
		// Reuses the filter's existing shared mesh if it has one, and otherwise creates a mesh and
		// assigns it to the filter.
		var mesh = meshFilter.sharedMesh;
		
		
		if (mesh == null) 
		{
			mesh = new Mesh();
			mesh.name = "mesh";
			meshFilter.mesh = mesh;
		}

		mesh.Clear();
		mesh.vertices = o;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		mesh.RecalculateNormals();
		
		mesh.Optimize();	
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
