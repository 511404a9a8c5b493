// Stand-in for the game engine (UnityEngine), not the engine itself: the built-in components the
// game's scripts call, with plain behaviour. Nothing is rendered; art is blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material shared;
        private bool own;

        // Reading it gives the renderer its own copy, as the engine does.
        public Material material
        {
            get
            {
                if (!own && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    own = true;
                }
                return shared;
            }
            set { shared = value; own = false; }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour { }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public Texture texture;
        public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public int fontSize;
        public Color color;
        public Vector2 pixelOffset;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    /// <summary>A store of parameters; parameters lists those given to it and any set since.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, AnimatorControllerParameter> kinds = new Dictionary<string, AnimatorControllerParameter>();
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public AnimatorControllerParameter[] parameters { get { return kinds.Values.ToArray(); } }

        private void Set(string name, object value, AnimatorControllerParameterType type)
        {
            if (!kinds.ContainsKey(name)) kinds[name] = new AnimatorControllerParameter { name = name, type = type };
            values[name] = value;
        }
        private T Get<T>(string name) { return values.TryGetValue(name, out object v) && v is T t ? t : default(T); }

        public void SetBool(string name, bool value) { Set(name, value, AnimatorControllerParameterType.Bool); }
        public void SetInteger(string name, int value) { Set(name, value, AnimatorControllerParameterType.Int); }
        public void SetFloat(string name, float value) { Set(name, value, AnimatorControllerParameterType.Float); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public float GetFloat(string name) { return Get<float>(name); }
    }

    public class Animation : Behaviour
    {
        private string playing;
        public void CrossFade(string animation) { playing = animation; }
        public bool IsPlaying(string name) { return playing == name; }
    }

    /// <summary>A sphere of a radius at its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Holds(Vector3 point) { return Vector3.Distance(transform.position, point) <= radius; }
    }

    /// <summary>A collider that moves over a flat ground at y = 0.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            transform.position = p;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        private static List<Collider> All()
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        /// <summary>True when a non-trigger collider that holds neither end point crosses the segment.</summary>
        public static bool Linecast(Vector3 start, Vector3 end)
        {
            Vector3 d = end - start;
            float length = d.magnitude;
            foreach (Collider c in All().Where(c => !c.isTrigger && !c.Holds(start) && !c.Holds(end)))
            {
                float t = length == 0f ? 0f : Mathf.Clamp01(Vector3.Dot(c.transform.position - start, d) / (length * length));
                if (Vector3.Distance(start + d * t, c.transform.position) <= c.radius) return true;
            }
            return false;
        }

        // Overlapping pairs where one is a trigger get Enter, Stay and Exit on both objects' scripts.
        internal static void Step()
        {
            List<Collider> all = All();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now) Send(a, b, pairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in pairs.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Send(a, b, "OnTriggerExit");
            pairs.Clear();
            pairs.UnionWith(now);
        }

        private static void Send(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) if (m) Engine.Call(m, message, b);
            foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) if (m) Engine.Call(m, message, a);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight to its destination at speed each frame, facing its way.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 destination;
        private bool going;

        public bool hasPath { get { return going && Vector3.Distance(transform.position, destination) > stoppingDistance; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            going = true;
            return true;
        }

        private void Update()
        {
            if (!hasPath) return;
            Vector3 way = destination - transform.position;
            if (way.magnitude > 1e-5f) transform.rotation = Quaternion.LookRotation(way);
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}
