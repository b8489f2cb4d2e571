// Stand-in for the Unity engine's built-in components and assets (Camera, colliders, renderers, textures, sprites, Animator, ParticleSystem).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float Tan => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        /// <summary>
        /// This is always a perspective projection from fieldOfView, and ScreenPointToRay does the
        /// same; the orthographic and orthographicSize settings, which Unity applies, are ignored.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Screen.height / 2f;
            return new Vector3(Screen.width / 2f + p.x / p.z / Tan * h, h + p.y / p.z / Tan * h, p.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = Screen.height / 2f;
            Vector3 d = new Vector3((pos.x - Screen.width / 2f) / h * Tan, (pos.y - h) / h * Tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGBA32 = 4, RGB24 = 3 }

    public class Texture2D : Texture
    {
        readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            name = "";
        }

        /// <summary>
        /// ReadPixels does nothing, where Unity copies screen pixels into the texture, and Apply
        /// likewise uploads nothing.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] GetRawTextureData() => new byte[width * height * (int)format];

        /// <summary>
        /// This always encodes a black 8-bit RGB image of the texture's size, whatever pixels were
        /// set, where Unity encodes the texture's own pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream z = new MemoryStream(), png = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(new byte[(width * 3 + 1) * height]);
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BigEndian(b, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The texture, rect and pivot are dropped here, while Unity's sprite keeps them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = "" };
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material mat;
        public Material material => mat ??= new Material { name = name + " (Instance)" };
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.List<(string trigger, float seconds, string message)> events = new System.Collections.Generic.List<(string, float, string)>();

        public void AddEvent(string trigger, float seconds, string message) => events.Add((trigger, seconds, message));

        /// <summary>
        /// Unity's SetTrigger drives the animator's state machine; here it only schedules, on
        /// Host's clock, the messages registered for this trigger through AddEvent, which Unity's
        /// Animator lacks.
        /// </summary>
        public void SetTrigger(string name)
        {
            foreach (var e in events) if (e.trigger == name) Host.animEvents.Add((this, e.message, Host.Time + e.seconds));
        }
    }

    public class ParticleSystem : Component
    {
        internal float radius;
        public float time { get; set; }
        public float startDelay { get; set; }
        public ShapeModule shape => new ShapeModule { system = this };
        public void Play() { }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public float radius { set => system.radius = value; }
        }
    }
}
