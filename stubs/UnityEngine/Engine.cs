// Stand-in for the Unity engine: time, the mouse, the camera, ray casts against sphere colliders,
// and the renderer, sound, UI and scene parts that the scripts in src/ call. Nothing is drawn or
// heard and no physics is simulated; the host in example/ runs the frames and lays out the scenes.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 0.02f;
        static float now;

        // Game time; moving it on carries out the delayed Destroy calls that fall due.
        public static float time
        {
            get => now;
            set
            {
                now = value;
                Object.DestroyDue();
            }
        }
    }

    // The host or a test sets the mouse; the scripts read it.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] down = new bool[2], held = new bool[2];
        public static float mouseX, mouseY;

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
    }

    // A perspective camera 800 by 600 pixels with a field of view of 60 degrees.
    public class Camera : Behaviour
    {
        const float width = 800, height = 600;
        static readonly float tan = MathF.Tan(MathF.PI / 6), wide = tan * width / height;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 p) =>
            new Ray(transform.position, transform.rotation * new Vector3((p.x / width * 2 - 1) * wide, (p.y / height * 2 - 1) * tan, 1));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / l.z / wide + 1) / 2 * width, (l.y / l.z / tan + 1) / 2 * height, l.z);
        }
    }

    // Every collider is a sphere of this radius about its object.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, 1);

        // The nearest active collider that the ray enters within maxDistance; one that holds the
        // origin is not hit. Every object is on layer 0, the default.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            N.Vector3 d = N.Vector3.Normalize(direction);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                N.Vector3 o = c.transform.position - origin;
                float along = N.Vector3.Dot(o, d), r2 = c.radius * c.radius, off2 = o.LengthSquared() - along * along;
                float distance = along - MathF.Sqrt(r2 - off2);
                if ((layerMask & 1) != 0 && o.LengthSquared() > r2 && off2 <= r2 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Halo : Behaviour
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class LineRenderer : Behaviour
    {
        Material own;

        // Each renderer keeps its own copy of the material it is given.
        public Material material { get => own; set => own = (Material)value?.Clone(); }

        // Nothing is drawn, so the line's shape is not kept.
        public void SetPosition(int index, Vector3 position)
        {
        }

        public void SetWidth(float start, float end)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public static class AudioSource
    {
        // Plays nothing; writes a line that names the clip. A clip left empty is allowed.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null)
                Console.WriteLine("sound: " + clip.name);
        }
    }

    // Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Application
    {
        // The host ends on it.
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host lays out the scene of that build index.
        public static event Action<int> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            Object.DestroyAll();
            sceneLoaded?.Invoke(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }
}
