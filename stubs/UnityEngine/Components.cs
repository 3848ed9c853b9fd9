// Stand-in for Unity's built-in components: an orthographic Camera, box raycasts, renderers, sprites,
// textures, texts (TextMesh, TMPro.TextMeshPro), Rigidbody2D and audio. Headless: nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        static IEnumerable<Camera> Live()
        {
            foreach (GameObject go in Engine.objects)
            {
                Camera c = go.GetComponent<Camera>();
                if (c != null && c.enabled && go.activeInHierarchy) yield return c;
            }
        }

        /// <summary>
        /// Returns the first enabled camera on an active object, with no check of the MainCamera
        /// tag that Unity requires.
        /// </summary>
        public static Camera main { get { foreach (Camera c in Live()) return c; return null; } }
        public static Camera[] allCameras { get { return new List<Camera>(Live()).ToArray(); } }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active, enabled BoxCollider whose box holds the ray's point.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (GameObject go in Engine.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 p = go.transform.position, s = Vector3.Scale(box.size, go.transform.lossyScale);
                // Only the box's x and y extent around the object's position is tested, and the
                // object must not lie behind the ray origin; unlike Unity, box depth and rotation
                // are ignored and no other collider type is hit.
                if (p.z < ray.origin.z || System.Math.Abs(ray.origin.x - p.x) > System.Math.Abs(s.x) / 2 || System.Math.Abs(ray.origin.y - p.y) > System.Math.Abs(s.y) / 2) continue;
                if (hit.collider == null || p.z < hit.point.z) hit = new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, p.z) };
            }
            return hit.collider != null;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = Vector3.Scale(new Vector3(sprite.rect.width / 100f, sprite.rect.height / 100f, 0), transform.lossyScale);
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), 0));
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture.name }; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] png;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from the PNG header and keeps the bytes.</summary>
        public bool LoadImage(byte[] data)
        {
            // Pixels are never decoded and JPG data is refused, whereas Unity's LoadImage decodes
            // both PNG and JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            png = data;
            return true;
        }

        public byte[] EncodeToPNG() { return png ?? new byte[0]; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
    }
}
