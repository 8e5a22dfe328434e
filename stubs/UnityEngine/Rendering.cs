// Stand-in for Unity's render, physics and animation components: they only hold the state the game sets and reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Material(string shaderSource) { }
        /// <summary>
        /// This always returns true, whatever the pass; Unity's SetPass returns false when the pass
        /// cannot be used.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled = true;
        public Material[] materials { get => mats ??= new[] { new Material("") }; set => mats = value; }
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class Rigidbody : Component { public bool freezeRotation; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    // An orthographic camera looking down -z from its position; Screen gives the pixel size.
    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// This takes the first enabled camera with no tag check; Unity's Camera.main also requires
        /// the MainCamera tag.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
        float H => 2 * orthographicSize;
        float W => H * Screen.width * rect.width / (Screen.height * rect.height);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / W + 0.5f, (p.y - c.y) / H + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * W, c.y + (v.y - 0.5f) * H, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }
    }

    // Immediate-mode drawing: nothing is drawn here.
    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
