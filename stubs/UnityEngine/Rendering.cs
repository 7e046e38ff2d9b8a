// Stand-in for Unity's camera, 2D sprites, renderers, colliders and a plain physics step: 2D
// point overlap by layer, and rigid bodies that gravity and forces move and that rest on colliders
// with no body; no friction and no body-to-body response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = string.Empty; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot as a fraction of the rect.</summary>
        internal Vector2 pivot;

        /// <summary>100 pixels make one world unit.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };

        internal Vector2 Size => new Vector2(rect.width / 100f, rect.height / 100f);
        internal Vector2 Center => new Vector2((0.5f - pivot.x) * Size.x, (0.5f - pivot.y) * Size.y);
    }

    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        private Material mat;
        public bool enabled = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        internal virtual Color Tint => material.color;
        /// <summary>A plain renderer draws a unit quad about its position.</summary>
        internal virtual Vector2 Size => new Vector2(1, 1);
        internal virtual Vector2 Center => Vector2.zero;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        internal override Color Tint => color;
        internal override Vector2 Size => sprite == null ? Vector2.zero : sprite.Size;
        internal override Vector2 Center => sprite == null ? Vector2.zero : sprite.Center;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public Color backgroundColor;

        /// <summary>
        /// Any active object with a Camera counts, and the first in Engine.objects wins; Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// The orthographic mapping is used whatever orthographic holds, and the camera's rotation
        /// is ignored; Unity projects through the camera's actual view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
    }

    public static class LayerMask
    {
        private static string[] names;

        /// <summary>Layer names come from the project settings that ship with the game (ProjectSettings/TagManager.asset).</summary>
        public static int NameToLayer(string name)
        {
            if (names == null)
            {
                var path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                names = File.ReadAllLines(path).SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                    .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            }
            return Array.IndexOf(names, name);
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 p) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 center;

        /// <summary>Beside a sprite, the box takes the sprite's bounds.</summary>
        internal override void OnAdded()
        {
            var sr = gameObject.GetComponent<SpriteRenderer>();
            if (sr?.sprite != null) { size = sr.Size; center = sr.Center; }
        }

        /// <summary>
        /// The box ignores the transform's rotation; Unity's BoxCollider2D turns with its object.
        /// </summary>
        internal override bool Contains(Vector2 p)
        {
            var s = transform.lossyScale;
            var pos = transform.position;
            float cx = pos.x + center.x * s.x, cy = pos.y + center.y * s.y;
            return Math.Abs(p.x - cx) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - cy) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>The collider at a point, the nearest to the camera where several overlap.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = ~0)
            => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && c.Contains(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 p)
        {
            var b = Bounds();
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        /// <summary>
        /// The bounds stay axis-aligned whatever the rotation, unlike Unity's BoxCollider, which
        /// turns with its transform.
        /// </summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            var s = transform.lossyScale;
            var half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            return (transform.position - half, transform.position + half);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        internal Vector3 velocity, force;

        public Quaternion rotation => transform.rotation;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        /// <summary>A force along the body's own axes, applied over the next physics step.</summary>
        public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;
    }

    internal static class Physics
    {
        private static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        internal static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static IEnumerable<BoxCollider> Colliders() => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>());

        /// <summary>
        /// Gravity and forces move the bodies; a body that meets a collider with no body is put back on
        /// top of it, its velocity stopped. Overlapping colliders send OnCollisionEnter, then OnCollisionStay.
        /// </summary>
        internal static void Step()
        {
            foreach (var rb in Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null).ToList())
            {
                rb.velocity += (rb.force / rb.mass + gravity) * Time.deltaTime;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            var all = Colliders().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var a in all)
                foreach (var b in all)
                {
                    if (a == b || a.gameObject.rigidbody == null) continue;
                    var (amin, amax) = a.Bounds();
                    var (bmin, bmax) = b.Bounds();
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    if (b.gameObject.rigidbody == null)
                    {
                        a.transform.position += new Vector3(0, bmax.y - amin.y, 0);
                        a.gameObject.rigidbody.velocity = Vector3.zero;
                    }
                    now.Add((a, b));
                    // Only the object with the body gets the message; in Unity the object of a
                    // collider with no body gets it too.
                    var hit = new Collision { gameObject = b.gameObject };
                    a.gameObject.SendMessage(touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter", hit, SendMessageOptions.DontRequireReceiver);
                }
            // A pair that stops touching just drops out of the set; no OnCollisionExit is sent,
            // unlike Unity.
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
