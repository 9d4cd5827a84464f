// Stand-in for Unity's built-in components (UnityEngine): transforms, plain 2D physics, camera,
// renderers, animator, audio, textures and the Android Java bridge. Nothing is drawn or heard: what a
// person would see or hear, or what the device would be asked, is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value.Normalized() : Quaternion.Inverse(parent.rotation) * value.Normalized();
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 up => rotation * Vector3.up;
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (was != gameObject.activeInHierarchy) Engine.Activate(gameObject, !was);
        }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            sizeDelta = ((RectTransform)t).sizeDelta;
        }
    }

    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    /// <summary>
    /// Plain integration: forces added since the last fixed step change velocity, then position. A body
    /// in contact (as the host said) stays outside a circle collider, and inside a ring of edges.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        private Vector2 _force;
        private readonly List<(Collider2D collider, float side)> _contacts = new List<(Collider2D, float)>();

        public void AddForce(Vector2 force) => _force += force;

        internal void Contact(Collider2D other, bool enter)
        {
            _contacts.RemoveAll(c => c.collider == other);
            if (enter && other.worldRadius > 0)
                _contacts.Add((other, other is EdgeCollider2D ? -1f : 1f));
        }

        /// <summary>
        /// Unlike Unity, where a kinematic body still moves by its velocity, a kinematic body here
        /// does not move at all; rotation, angular velocity and constraints are ignored.
        /// </summary>
        internal void Step(float dt)
        {
            var force = _force;
            _force = Vector2.zero;
            if (isKinematic) return;
            velocity += (force / mass + new Vector2(0, -9.81f) * gravityScale) * dt;
            transform.position += (Vector3)(velocity * dt);
            foreach (var (col, side) in _contacts.Where(c => c.collider != null && c.collider.enabled))
            {
                Vector2 offset = transform.position - col.transform.position;
                var dir = offset.normalized;
                if (side * (offset.magnitude - col.worldRadius) < 0)
                    transform.position = col.transform.position + (Vector3)(dir * col.worldRadius);
                float radial = Vector3.Dot(velocity, dir);
                if (side * radial < 0) velocity -= dir * radial;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual float worldRadius => 0;
    }

    /// <summary>
    /// A polygon collider has no radius here, so Contact never keeps it and a body is never pushed
    /// out of it, unlike in Unity's solver.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float worldRadius => radius * transform.localScale.x;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public int pointCount => points.Length;
        internal override float worldRadius => points.Average(p => p.magnitude) * transform.localScale.x;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this does not check that the Camera component itself is enabled.
        /// </summary>
        public static Camera main =>
            Engine.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object { }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) => Console.WriteLine($"[animator] {gameObject.name}: trigger {trigger}");
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, whereas in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(mute ? $"[audio] {clip?.name}: muted, silent"
                                   : $"[audio] {clip?.name}: playing{(loop ? " looping" : "")} at volume {volume:0.##}");
        }
    }

    public class CanvasRenderer : Component
    {
        private float _alpha = 1f;
        public void SetAlpha(float alpha) => _alpha = alpha;
        public float GetAlpha() => _alpha;
    }

    public enum TextureFormat { RGB24 }

    /// <summary>A blank RGB image (nothing is rendered), encoded as a real PNG.</summary>
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        /// <summary>
        /// Copies nothing, unlike Unity, which reads the screen into the texture; Apply does
        /// nothing either.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int row = 0; row < height; row++) z.Write(new byte[1 + width * 3]);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8; // bit depth
            header[9] = 2; // truecolour RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(head, 0, 4);
            s.Write(body);
            s.Write(tail);
        }
    }

    /// <summary>A Java object on the device: each call prints what the device is asked.</summary>
    public class AndroidJavaObject
    {
        protected readonly string description;
        public AndroidJavaObject(string className, params object[] args) { description = $"new {className}({Args(args)})"; }
        internal AndroidJavaObject(string description, bool _) { this.description = description; }

        /// <summary>
        /// Unity returns the Java method's result; here a request for an AndroidJavaObject gets
        /// this object back, and any other type gets its default.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default(T);
        }

        public void Call(string method, params object[] args) => Console.WriteLine($"[android] {description}.{method}({Args(args)})");

        protected static string Args(object[] args) =>
            string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a is AndroidJavaObject o ? o.description : "" + a));

        public override string ToString() => description;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }

        /// <summary>
        /// A string field gives its own path as text rather than the Java value.
        /// </summary>
        public T GetStatic<T>(string field) =>
            (T)(typeof(T) == typeof(string) ? (object)(description + "." + field) : new AndroidJavaObject(description + "." + field, true));

        public T CallStatic<T>(string method, params object[] args) =>
            (T)(object)new AndroidJavaObject($"{description}.{method}({Args(args)})", true);
    }
}
