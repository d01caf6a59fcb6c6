// Stand-in for UnityEngine.Texture, Texture2D, ImageConversion and Sprite: textures keep the image file's bytes and
// the width and height read from its PNG or JPEG header; sprites keep their texture, rect and pivot. Nothing is
// decoded or drawn. Not the engine.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] fileBytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void Apply() { }
    }

    public static class ImageConversion
    {
        // Keeps the bytes and takes the size from the PNG or JPEG header; false (texture unchanged) for anything else.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || !TryReadSize(data, out int w, out int h)) return false;
            tex.width = w;
            tex.height = h;
            tex.fileBytes = data;
            return true;
        }

        // The kept file bytes, or a blank PNG of the texture's size when it never loaded an image.
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.fileBytes ?? BlankPng(tex.width, tex.height);

        internal static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = BigEndian(d, 16, 4);
                h = BigEndian(d, 20, 4);
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return w > 0 && h > 0;
                }
                i += 2 + BigEndian(d, i + 2, 2);
            }
            return false;
        }

        private static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
            return v;
        }

        private static byte[] BlankPng(int w, int h)
        {
            w = Math.Max(w, 1);
            h = Math.Max(h, 1);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, w);
            WriteBigEndian(header, 4, h);
            header[8] = 8; // bit depth; colour type 6 (RGBA)
            header[9] = 6;
            Chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                for (int y = 0; y < h; y++) z.Write(new byte[1 + 4 * w]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var part in new[] { head.AsSpan(4).ToArray(), data })
                foreach (byte b in part)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }

        private static void WriteBigEndian(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom-left corner, as in Unity.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                var centre = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(centre, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = "" };
    }
}
