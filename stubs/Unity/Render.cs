// Stand-in for Unity's engine (UnityEngine): renderers, textures, audio, camera and physics. Nothing
// is drawn or heard: these hold the state that the game's scripts set and read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        byte[] rgb;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            rgb = new byte[width * height * 3];
        }

        /// <summary>Reads the screen: nothing renders here, so the pixels read are blank (black).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Array.Clear(rgb, 0, rgb.Length);
        }

        /// <summary>A real PNG (8-bit RGB, no filter) of the texture's pixels.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(rgb, y * width * 3, width * 3);
                }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] four = new byte[4];
            BigEndian(four, 0, (uint)data.Length);
            png.Write(four);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            png.Write(body);
            BigEndian(four, 0, Crc(body));
            png.Write(four);
        }

        static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void BigEndian(byte[] to, int at, uint value)
        {
            to[at] = (byte)(value >> 24); to[at + 1] = (byte)(value >> 16); to[at + 2] = (byte)(value >> 8); to[at + 3] = (byte)value;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        /// <summary>
        /// On first read this gives a new blank Material, not a copy of a shared material as Unity
        /// does.
        /// </summary>
        public Material material { get { return shared ?? (shared = new Material()); } }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying never turns false in this stub; in Unity it does when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour { }

    /// <summary>A box collider: centred on its object's world position, of the given size.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Camera : Behaviour
    {
        /// <summary>A ray from the screen point, mapped onto the scene's 1080x1920 layout, straight into the screen.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x * 1080f / Screen.width, position.y * 1920f / Screen.height, float.MinValue), new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled) continue;
                Vector3 p = go.transform.position;
                // The ray's direction is ignored: only its x and y are tested against each box,
                // and the box with the nearest front face wins.
                if (Math.Abs(ray.origin.x - p.x) > c.size.x / 2 || Math.Abs(ray.origin.y - p.y) > c.size.y / 2) continue;
                float front = p.z - c.size.z / 2;
                if (front < nearest) { nearest = front; hit.collider = c; }
            }
            return hit.collider != null;
        }
    }
}
