// Stand-in for Unity's API: renderers, meshes, materials, sprites, textures, particles, animator, audio, Handheld; they hold values, nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>
        /// This getter hands back the shared material itself; Unity gives each renderer its own
        /// copy on first use, so changes here reach every renderer that shares it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }

        // A unit sprite at the object's place, scaled like it.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>
        /// The shared mesh itself is returned, not a copy as in Unity.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                    sharedMesh = new Mesh();
                return sharedMesh;
            }
            set => sharedMesh = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            colors = new Color[0];
        }

        public void RecalculateNormals() { }
        public void Optimize() { }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        List<string> m_FloatNames = new List<string>();
        List<float> m_FloatValues = new List<float>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            m_FloatNames = new List<string>(source.m_FloatNames);
            m_FloatValues = new List<float>(source.m_FloatValues);
        }

        public float GetFloat(string propertyName)
        {
            int i = m_FloatNames.IndexOf(propertyName);
            return i < 0 ? 0f : m_FloatValues[i];
        }

        public void SetFloat(string propertyName, float value)
        {
            int i = m_FloatNames.IndexOf(propertyName);
            if (i < 0)
            {
                m_FloatNames.Add(propertyName);
                m_FloatValues.Add(value);
            }
            else
                m_FloatValues[i] = value;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A new shader is made for any name here; Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width = 64, height = 64;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0f, 0f, 64f, 64f);

        public Rect textureRect => rect;

        /// <summary>
        /// The pivot is dropped in this stub; Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    // Unity gives every particle system its renderer.
    [RequireComponent(typeof(Renderer))]
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float lifetime;
        }

        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, emissionRate = 10f;
        public Color startColor = Color.white;
        public bool enableEmission = true;
        bool m_Playing = true;
        Particle[] m_Particles = new Particle[0];

        public bool isPlaying => m_Playing;
        public int particleCount => m_Particles.Length;

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Clear() { m_Particles = new Particle[0]; }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, m_Particles.Length);
            System.Array.Copy(m_Particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles = new Particle[size];
            System.Array.Copy(particles, m_Particles, size);
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public enum AndroidActivityIndicatorStyle
    {
        Large = 0
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Debug.Log("Handheld: activity indicator style " + style); }
        public static void StartActivityIndicator() { Debug.Log("Handheld: activity indicator started"); }
        public static void StopActivityIndicator() { Debug.Log("Handheld: activity indicator stopped"); }
    }
}
