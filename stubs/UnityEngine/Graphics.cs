// Stand-in for the Unity engine's graphics: sprites and textures (a texture is blank: no renderer is rebuilt, but
// EncodeToPNG gives real PNG bytes), the screen capture (a blank texture), particle systems (their settings only),
// and Gizmos, which records the shapes drawn in a draw pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer is rebuilt: the capture is a blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height);
        }
    }

    public static class ImageConversion
    {
        /// <summary>The texture as an 8-bit RGBA PNG; every pixel is blank (transparent black).</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            WriteInt(header, 0, tex.width);
            WriteInt(header, 4, tex.height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                // Each row: filter type 0, then width RGBA pixels.
                byte[] row = new byte[1 + tex.width * 4];
                for (int y = 0; y < tex.height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteInt(length, 0, data.Length);
            png.Write(length, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            png.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(body));
            png.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] float _rateOverTime = 10f;
        [NonSerialized] internal bool isPlaying;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>A handle on the system's emission settings, like Unity's module structs.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constant = constant };
            }
        }
    }

    /// <summary>Records each shape drawn during a gizmo draw pass (StandIn.Host.DrawGizmos).</summary>
    public sealed class Gizmos
    {
        public sealed class Shape
        {
            public string kind;
            public Vector3 from;
            public Vector3 to;
            public float radius;
            public Color color;
        }

        internal static readonly List<Shape> drawn = new List<Shape>();

        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawn.Add(new Shape { kind = "Line", from = from, to = to, color = color });
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawn.Add(new Shape { kind = "Sphere", from = center, to = center, radius = radius, color = color });
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            drawn.Add(new Shape { kind = "WireSphere", from = center, to = center, radius = radius, color = color });
        }
    }
}
