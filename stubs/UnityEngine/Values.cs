// Stands in for the Unity engine: its values, materials, physics, input, time and the small
// components the game uses. Only the members that the game's scripts and the example call are here.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
    }

    /// <summary>Only the identity rotation is used, so a rotation holds nothing.</summary>
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Color color;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial.owner != this)
                {
                    sharedMaterial = new Material(sharedMaterial) { owner = this };
                }
                return sharedMaterial;
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Animation : Component
    {
        /// <summary>Not Unity's API: the clip that played last, for the host's view.</summary>
        public string played;

        public bool Play(string animation)
        {
            played = animation;
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The colliders of active objects on a layer in the mask whose position lies inside the box.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            var hits = new System.Collections.Generic.List<Collider>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                var d = collider.transform.position - center;
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && System.Math.Abs(d.x) <= halfExtents.x
                    && System.Math.Abs(d.y) <= halfExtents.y && System.Math.Abs(d.z) <= halfExtents.z)
                {
                    hits.Add(collider);
                }
            }
            return hits.ToArray();
        }
    }

    public enum KeyCode
    {
        Space = 32,
        S = 115,
        W = 119,
    }

    public static class Input
    {
        internal static KeyCode[] keysDown = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => System.Array.IndexOf(keysDown, key) >= 0;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.running = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene of that index.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in GameObject.all.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.kept)
                {
                    Object.Destroy(gameObject);
                }
            }
            Engine.sceneBuilder(sceneBuildIndex);
        }
    }
}
