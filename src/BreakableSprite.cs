/*
 * Shatters a ship sprite into textured physics debris. Awake splits the ship's PolygonCollider2D
 * paths into convex polygons. BreakNow then gives each polygon a mesh, a collider and a
 * Rigidbody2D, cuts the larger ones into four triangles, pushes every piece outward and destroys
 * the ship. Pieces are cached statically by spaceship name, so the first break of a ship type
 * builds them and later breaks only clone the saved pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PolygonTools;

public class BreakableSprite : MonoBehaviour
{
    /// <summary>
    /// Both caches hold one list per spaceship name and are filled together by SaveBreakableObject,
    /// so index i of the centroid list belongs to object i. The objects are inactive, unparented
    /// clones used as templates.
    /// </summary>
    private static Dictionary<string, List<GameObject>> m_BreakableObjects = new Dictionary<string, List<GameObject>>();
    private static Dictionary<string, List<Vector2>> m_BreakableCentroids = new Dictionary<string, List<Vector2>>();

    public bool Broken;

    public float Strength = 5;
    /// <summary>
    /// Convex polygons in the collider's local coordinates; this stays empty when Awake finds the
    /// ship type already cached.
    /// </summary>
    public List<Vertices> Parts = new List<Vertices>(8);
    private Spaceship m_Spaceship;

    #region decomposition

    /// <summary>
    /// Polygons of three or fewer vertices are returned whole as a one-item list; larger ones go to
    /// CDTDecomposer for a convex split.
    /// </summary>
    public static List<Vertices> ConvexPartition(Vertices vertices, bool discardAndFixInvalid = true, float tolerance = 0.001f)
    {
        if (vertices.Count <= 3)
        {
            return new List<Vertices>() { vertices };
        }

        return CDTDecomposer.ConvexPartition(vertices);
    }

    #endregion

    /// <summary>
    /// Empties both caches, so the next Decompose for each ship name builds its pieces from the
    /// polygons again.
    /// </summary>
    public static void ResetBreakableObjectsSaved()
    {
        m_BreakableCentroids.Clear();
        m_BreakableObjects.Clear();
    }

    /// <summary>
    /// Partitions only for the first ship of a given name; a cached name needs no polygons, because
    /// Decompose clones the saved pieces instead.
    /// </summary>
    void Awake()
    {
        m_Spaceship = GetComponent<Spaceship>();
        if (m_BreakableObjects.ContainsKey(m_Spaceship.m_NameSpaceship))
        {
            return;
        }

        try
        {
            PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
            // Each collider path is split on its own and appended to Parts; any failure is logged
            // with the object name and keeps what was added before it.
            for (int i = 0; i < collider.pathCount; i++)
            {
                Vertices origPoly = new Vertices(collider.GetPath(i));
                Parts.AddRange(ConvexPartition(origPoly));
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Breakable Exception : " + name + "\n" + e.ToString());
        }
    }

    /// <summary>
    /// All pieces become children of one new root that finally takes the ship's scale, rotation and
    /// position, so their local-space vertices land where the ship was drawn.
    /// </summary>
    private void Decompose(Vector3 posExplosion, float force)
    {
        GameObject brokenPieces = new GameObject(name + "_broken");

        //Transform params save
        float angle; Vector3 axis;
        transform.rotation.ToAngleAxis(out angle, out axis);

        // One material on the sprite's whole texture is shared by every piece; BuildMesh maps each
        // piece's UVs into the sprite's rectangle on it.
        Shader shader = Shader.Find("Perso/Sprites/DefaultTiling");
        Material mat = new Material(shader);
        mat.color = Color.white;
        mat.mainTexture = GetComponent<SpriteRenderer>().sprite.texture;
        float mass = 0;
        for (int i = 0; i < Parts.Count; ++i)
        {
            Vertices v = Parts[i];
            mass += v.GetArea();
        }

        //if the object was already destroyed --> create object instead of delete
        if (m_BreakableObjects.ContainsKey(m_Spaceship.m_NameSpaceship))
        {
            GameObject obj;
            // Cached branch: each saved template is cloned, activated and pushed along the
            // direction from the explosion point to its saved centroid. Destroyed templates are
            // dropped with their centroids, and i steps back so the next entry is not skipped.
            // The clones keep their templates' material, so the new one is not needed.
            Destroy(mat);
            List<Vector2> centroids = m_BreakableCentroids[m_Spaceship.m_NameSpaceship];
            List<GameObject> objects = m_BreakableObjects[m_Spaceship.m_NameSpaceship];
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] == null)
                {
                    objects.RemoveAt(i);
                    centroids.RemoveAt(i);
                    i--;
                    continue;
                }
                obj = Instantiate(objects[i]) as GameObject;
                obj.SetActive(true);
                obj.transform.parent = brokenPieces.transform;
                // Random.Range with ints returns -1, 0 or 1, so the spin is about -0.087, 0 or
                // 0.087; every piece uses this formula.
                obj.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                // The push scales with the piece's own mass and a random factor from 1 to 1.5.
                obj.rigidbody2D.AddForce((centroids[i] - (Vector2)posExplosion).normalized * force * obj.rigidbody2D.mass * Random.Range(1f, 1.5f));
            }
        }
        else
        {
            m_BreakableObjects.Add(m_Spaceship.m_NameSpaceship, new List<GameObject>());
            m_BreakableCentroids.Add(m_Spaceship.m_NameSpaceship, new List<Vector2>());

            for (int i = 0; i < Parts.Count; ++i)
            {
                Vertices vertices = Parts[i];
                float partMass = vertices.GetArea();
                // partMass is the part's share of the total area: a part of area 2 on a ship of
                // area 8 gets 0.25.
                partMass = partMass / mass;

                // Boss parts under 5% of the area are skipped and make no debris.
                if (GetComponent<BaseBoss>())
                {
                    if (partMass < 0.01f)
                    {
                        continue;
                    }
                    else if (partMass < 0.05f)
                    {
                        continue;
                    }

                }

                // The share becomes a mass: 0.25 turns into 2.5 on an ordinary ship and 25 on a
                // boss.
                if (GetComponent<BaseBoss>())
                {
                    partMass *= 100;
                }
                else
                {
                    partMass *= 10;
                }

                GameObject o = new GameObject();
                o.transform.parent = brokenPieces.transform;
                o.AddComponent<Rigidbody2D>();
                o.layer = LayerMask.NameToLayer("Debris");
                o.AddComponent<Debris>();
                MeshRenderer r = o.AddComponent<MeshRenderer>();
                r.material = mat;
                MeshFilter f = o.AddComponent<MeshFilter>();
                f.mesh = new Mesh();
                float v = vertices.GetArea();
                // Parts whose area times the x scale reaches 0.25 are cut into four triangles, and
                // smaller parts keep their whole polygon. For example, area 0.3 at scale 1 is cut
                // and area 0.2 is not.
                if (v * transform.localScale.x >= 0.25f)
                {
                    BuildMesh(f.mesh, vertices.ToList());
                    Vector2[] UVs = f.mesh.uv;
                    Vector3[] verts = f.mesh.vertices;

                    // Only the first three vertices of the built mesh are used; the midpoints of
                    // their edges, for both positions and UVs, form the corners of the four
                    // triangles.
                    Vector3[] newVerts = new Vector3[3];
                    newVerts[0] = (verts[0] + verts[1]) / 2;
                    newVerts[1] = (verts[1] + verts[2]) / 2;
                    newVerts[2] = (verts[0] + verts[2]) / 2;
                    Vector2[] newUVs = new Vector2[3];
                    newUVs[0] = (UVs[0] + UVs[1]) / 2;
                    newUVs[1] = (UVs[1] + UVs[2]) / 2;
                    newUVs[2] = (UVs[0] + UVs[2]) / 2;
                    // Three corner triangles each keep one original vertex, and the fourth is the
                    // middle triangle made only of midpoints; the UV arrays follow the same order.
                    Vector3[] newVerts1 = new Vector3[3] { verts[0], newVerts[0], newVerts[2] };
                    Vector3[] newVerts2 = new Vector3[3] { newVerts[0], verts[1], newVerts[1] };
                    Vector3[] newVerts3 = new Vector3[3] { newVerts[1], verts[2], newVerts[2] };
                    Vector3[] newVerts4 = new Vector3[3] { newVerts[0], newVerts[1], newVerts[2] };

                    Vector2[] newUVs1 = new Vector2[3] { UVs[0], newUVs[0], newUVs[2] };
                    Vector2[] newUVs2 = new Vector2[3] { newUVs[0], UVs[1], newUVs[1] };
                    Vector2[] newUVs3 = new Vector2[3] { newUVs[1], UVs[2], newUVs[2] };
                    Vector2[] newUVs4 = new Vector2[3] { newUVs[0], newUVs[1], newUVs[2] };

                    int[] tris = new int[3] { 0, 1, 2 };

                    GameObject obj = new GameObject("obj1");
                    obj.transform.parent = brokenPieces.transform;
                    obj.AddComponent<Rigidbody2D>();
                    obj.layer = LayerMask.NameToLayer("Debris");
                    obj.AddComponent<Debris>();
                    r = obj.AddComponent<MeshRenderer>();
                    r.material = mat;
                    f = obj.AddComponent<MeshFilter>();
                    f.mesh = new Mesh();
                    f.mesh.Clear();
                    f.mesh.vertices = newVerts1;
                    f.mesh.uv = newUVs1;
                    f.mesh.triangles = tris;
                    f.mesh.RecalculateNormals();
                    f.mesh.Optimize();

                    GameObject obj2 = new GameObject("obj2");
                    obj2.transform.parent = brokenPieces.transform;
                    obj2.AddComponent<Rigidbody2D>();
                    obj2.layer = LayerMask.NameToLayer("Debris");
                    obj2.AddComponent<Debris>();
                    r = obj2.AddComponent<MeshRenderer>();
                    r.material = mat;
                    f = obj2.AddComponent<MeshFilter>();
                    f.mesh = new Mesh();
                    f.mesh.Clear();
                    f.mesh.vertices = newVerts2;
                    f.mesh.uv = newUVs2;
                    f.mesh.triangles = tris;
                    f.mesh.RecalculateNormals();
                    f.mesh.Optimize();

                    GameObject obj3 = new GameObject("obj3");
                    obj3.transform.parent = brokenPieces.transform;
                    obj3.AddComponent<Rigidbody2D>();
                    obj3.layer = LayerMask.NameToLayer("Debris");
                    obj3.AddComponent<Debris>();
                    r = obj3.AddComponent<MeshRenderer>();
                    r.material = mat;
                    f = obj3.AddComponent<MeshFilter>();
                    f.mesh = new Mesh();
                    f.mesh.Clear();
                    f.mesh.vertices = newVerts3;
                    f.mesh.uv = newUVs3;
                    f.mesh.triangles = tris;
                    f.mesh.RecalculateNormals();
                    f.mesh.Optimize();

                    // The base object is reused for the middle triangle and gets a fresh mesh in
                    // place of the polygon built above.
                    o.name = "obj4";
                    f = o.GetComponent<MeshFilter>();
                    f.mesh = new Mesh();
                    f.mesh.Clear();
                    f.mesh.vertices = newVerts4;
                    f.mesh.uv = newUVs4;
                    f.mesh.triangles = tris;
                    f.mesh.RecalculateNormals();
                    f.mesh.Optimize();

                    // Each triangle gets a collider on its own vertices, a quarter of the part's
                    // mass, a random spin and a push from its centroid, and is then saved as a
                    // template.
                    PolygonCollider2D finalCol = o.AddComponent<PolygonCollider2D>();
                    finalCol.SetPath(0, arrayV3toV2(newVerts4));
                    o.rigidbody2D.mass = partMass * 0.25f;
                    o.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                    Vertices vert1 = new Vertices(finalCol.GetPath(0));
                    o.rigidbody2D.AddForce((vert1.GetCentroid() - (Vector2)posExplosion).normalized * force * o.rigidbody2D.mass * Random.Range(1f, 1.5f));
                    SaveBreakableObject(vert1, o);

                    finalCol = obj.AddComponent<PolygonCollider2D>();
                    finalCol.SetPath(0, arrayV3toV2(newVerts1));
                    obj.rigidbody2D.mass = partMass * 0.25f;
                    obj.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                    vert1 = new Vertices(finalCol.GetPath(0));
                    obj.rigidbody2D.AddForce((vert1.GetCentroid() - (Vector2)posExplosion).normalized * force * o.rigidbody2D.mass * Random.Range(1f, 1.5f));
                    SaveBreakableObject(vert1, obj);

                    finalCol = obj2.AddComponent<PolygonCollider2D>();
                    finalCol.SetPath(0, arrayV3toV2(newVerts2));
                    obj2.rigidbody2D.mass = partMass * 0.25f;
                    obj2.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                    vert1 = new Vertices(finalCol.GetPath(0));
                    obj2.rigidbody2D.AddForce((vert1.GetCentroid() - (Vector2)posExplosion).normalized * force * o.rigidbody2D.mass * Random.Range(1f, 1.5f));
                    SaveBreakableObject(vert1, obj2);

                    finalCol = obj3.AddComponent<PolygonCollider2D>();
                    finalCol.SetPath(0, arrayV3toV2(newVerts3));
                    obj3.rigidbody2D.mass = partMass * 0.25f;
                    obj3.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                    vert1 = new Vertices(finalCol.GetPath(0));
                    obj3.rigidbody2D.AddForce((vert1.GetCentroid() - (Vector2)posExplosion).normalized * force * o.rigidbody2D.mass * Random.Range(1f, 1.5f));
                    SaveBreakableObject(vert1, obj3);
                }
                else
                {
                    // A small part keeps its whole polygon as mesh and collider and takes the full
                    // partMass.
                    BuildMesh(f.mesh, vertices.ToList());

                    PolygonCollider2D finalCol = o.AddComponent<PolygonCollider2D>();
                    finalCol.SetPath(0, vertices.ToArray());
                    o.rigidbody2D.mass = partMass;
                    o.rigidbody2D.angularVelocity = Random.Range(-1, 2) * Mathf.PI * 10 / 360.0f;
                    o.rigidbody2D.AddForce((vertices.GetCentroid() - (Vector2)posExplosion).normalized * force * partMass * Random.Range(1f, 1.5f));
                    SaveBreakableObject(vertices, o);
                }
            }
        }

        //Transform params save
        brokenPieces.transform.localScale = transform.localScale;
        // Setting the root's transform after the pieces are added moves them all with it into the
        // ship's place.
        brokenPieces.transform.rotation = Quaternion.AngleAxis(angle, axis);
        brokenPieces.transform.position = transform.position;


        Destroy(gameObject);
    }

    /// <summary>
    /// Stores an inactive, unparented clone of the finished piece along with its polygon's
    /// centroid, which later clones are pushed along.
    /// </summary>
    private void SaveBreakableObject(Vertices vertices, GameObject obj)
    {
        GameObject instance = Instantiate(obj) as GameObject;
        instance.transform.parent = null;
        instance.SetActive(false);
        m_BreakableObjects[m_Spaceship.m_NameSpaceship].Add(instance);
        m_BreakableCentroids[m_Spaceship.m_NameSpaceship].Add(vertices.GetCentroid());
    }

    private Vector2[] arrayV3toV2(Vector3[] v)
    {
        Vector2[] result = new Vector2[v.Length];
        for (int i = 0; i < v.Length; i++)
        {
            result[i] = v[i];
        }
        return result;
    }
    /// <summary>
    /// Picks a point one unit from the object's position in a random direction and passes it to
    /// CuttingTools.Cut with a mask holding only the Debris layer.
    /// </summary>
    private void RandomCut()
    {
        Quaternion rot = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        Vector2 dir = Vector2.right;
        dir = (Vector2)(rot * dir);
        CuttingTools.Cut((Vector2)transform.position + dir, Vector2.zero, 0.1f, 1 << LayerMask.NameToLayer("Debris"));
    }

    public void BuildMesh(Mesh mesh, List<Vector2> points)
    {
        BuildMesh(mesh, points, Vector2.zero, 0f);
    }

    public void BuildMesh(Mesh mesh, List<Vector2> points, Vector2 position, float angle)
    {
        Vector2[] triangleVertices;
        Vector2[] triangleUVs;
        int[] triangleIndices;

        Sprite s = GetComponent<SpriteRenderer>().sprite;
        Texture2D tex = GetComponent<SpriteRenderer>().sprite.texture;
        // The polygon's bounds are half the sprite rectangle's pixel size divided by 100 on each
        // side, so a 400 by 200 pixel sprite spans -2..2 by -1..1.
        Vector2 scaleMin = new Vector2(-s.textureRect.width / 200f, -s.textureRect.height / 200f);
        Vector2 scaleMax = new Vector2(s.textureRect.width / 200f, s.textureRect.height / 200f);

        TexturePolygon t = new TexturePolygon(tex, points, scaleMin, scaleMax);
        t.GetTriangleList(position, angle, out triangleVertices, out triangleUVs, out triangleIndices, false);

        // The UVs are treated as fractions of the sprite rectangle and moved into the full
        // texture. With rect min x 128, width 64 and texture width 256, u = 0.5 becomes (128 + 32)
        // / 256 = 0.625.
        for (int i = 0; i < triangleUVs.Length; i++)
        {
            triangleUVs[i].x = (s.textureRect.min.x + triangleUVs[i].x * s.textureRect.width) / s.texture.width;
            triangleUVs[i].y = (s.textureRect.min.y + triangleUVs[i].y * s.textureRect.height) / s.texture.height;
        }

        Vector3[] vertices = new Vector3[triangleVertices.Length];
        for (int i = 0; i < triangleVertices.Length; ++i)
        {
            vertices[i] = new Vector3(triangleVertices[i].x, triangleVertices[i].y, 0);
        }

        // Clearing first keeps old triangle indices from pointing past a new, possibly shorter,
        // vertex array.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = triangleUVs;
        mesh.triangles = triangleIndices;
        mesh.RecalculateNormals();
        mesh.Optimize();
    }

    /// <summary>
    /// Breaks around the local origin with force 1000, then marks the sprite broken.
    /// </summary>
    public void BreakNow()
    {
        Decompose(Vector2.zero, 1000);
        Broken = true;
    }

}
