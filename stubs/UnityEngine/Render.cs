// Stand-in for UnityEngine's camera, sprites, colliders and raycasts (an orthographic 2D view, nothing drawn).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub starts orthographic with size 1; Unity's Camera starts in perspective with
        /// orthographicSize 5, and its rays follow that projection rather than always pointing
        /// straight forward.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 1;

        public static Camera main => EngineHost.s_objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// The texture and pivot are dropped here; Unity's sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (BoxCollider box in EngineHost.s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                if (!box.enabled) continue;
                Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(box.center, s);
                Vector3 half = new Vector3(Mathf.Abs(box.size.x * s.x), Mathf.Abs(box.size.y * s.y), Mathf.Abs(box.size.z * s.z)) / 2;
                // Because near starts at 0, a ray starting inside a box hits it at distance 0,
                // which Unity does not report. Boxes are also treated as axis-aligned, ignoring
                // rotation.
                float near = 0, far = best;
                if (!Slab(ray.origin.x, ray.direction.x, c.x - half.x, c.x + half.x, ref near, ref far)
                    || !Slab(ray.origin.y, ray.direction.y, c.y - half.y, c.y + half.y, ref near, ref far)
                    || !Slab(ray.origin.z, ray.direction.z, c.z - half.z, c.z + half.z, ref near, ref far))
                    continue;
                if (hitInfo.collider == null || near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }
    }
}
