// Stand-in for the Unity engine (UnityEngine): textures, sprites, the camera renderer and PNG encoding.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal Color[] mPixels;
        public int width { get; private protected set; }
        public int height { get; private protected set; }

        private protected void Allocate(int w, int h)
        {
            width = w;
            height = h;
            mPixels = new Color[w * h];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { Allocate(width, height); }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height);
            format = textureFormat;
        }

        /// <summary>
        /// A coordinate outside the texture throws IndexOutOfRangeException in this stub (or wraps
        /// into another row when only x is out of range), unlike Unity, which clamps or repeats
        /// coordinates by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => mPixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => mPixels[y * width + x] = color;

        // Copies from RenderTexture.active (black where there is none).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            for (var y = 0; y < (int)source.height; y++)
                for (var x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
                    var inside = rt is not null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height;
                    mPixels[ty * width + tx] = inside ? rt.mPixels[sy * rt.width + sx] : Color.black;
                }
        }

        /// <summary>
        /// Apply does nothing in this stub, unlike Unity, which uploads the pixel changes to the
        /// GPU; here readers use mPixels directly.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // A real PNG (RGB for RGB24, else RGBA), rows top first as Unity writes them.
        public byte[] EncodeToPNG()
        {
            var channels = format == TextureFormat.RGB24 ? 3 : 4;
            var raw = new byte[(width * channels + 1) * height];
            var i = 0;
            static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
            for (var y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (var x = 0; x < width; x++)
                {
                    var c = mPixels[y * width + x];
                    raw[i++] = B(c.r);
                    raw[i++] = B(c.g);
                    raw[i++] = B(c.b);
                    if (channels == 4) raw[i++] = B(c.a);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zlib = new ZLibStream(z, CompressionLevel.Optimal)) zlib.Write(raw);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            foreach (var b in buf.AsSpan(4, data.Length + 4))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(8 + data.Length), ~crc);
            s.Write(buf);
        }

        // Reads only the size from the PNG's IHDR (the pixels stay clear).
        internal static Texture2D FromPng(byte[] png, string name)
        {
            if (png.Length < 24 || png[1] != 'P' || Encoding.ASCII.GetString(png, 12, 4) != "IHDR")
                throw new InvalidDataException($"'{name}' is not a PNG file");
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { name = name };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture is null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new(0.192f, 0.302f, 0.475f, 0);
        /// <summary>
        /// Returns the first Camera that FindObjectOfType finds, unlike Unity, which returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        // The renderer stand-in: the target texture gets the background colour.
        public void Render()
        {
            if (targetTexture is not null) Array.Fill(targetTexture.mPixels, backgroundColor);
        }
    }
}
