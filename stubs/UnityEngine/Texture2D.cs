// Engine stand-in (Unity is not here): textures held in memory, written out as real PNG files.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear = false)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }
        public TextureFormat format { get; }

        // Row by row from the bottom left.
        public Color[] GetPixels() => (Color[])pixels.Clone();

        // Coordinates outside the texture wrap around, as Unity's default wrap mode Repeat does.
        public void SetPixel(int x, int y, Color color) =>
            pixels[(int)Mathf.Repeat(y, height) * width + (int)Mathf.Repeat(x, width)] = color;

        // Unity uploads the pixels to the graphics card here; there is none.
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG, its rows from the top as PNG has them.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float channel in new[] { c.r, c.g, c.b, c.a })
                        raw.WriteByte((byte)Math.Round(Mathf.Clamp(channel, 0f, 1f) * 255f));
                }
            }
            var zipped = new MemoryStream();
            using (var zlib = new ZLibStream(zipped, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; // bits per channel
            header[9] = 6; // RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", zipped.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++)
                buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 4];
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 0);
            data.CopyTo(chunk, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in chunk)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var length = new byte[4];
            var sum = new byte[4];
            WriteInt(length, 0, data.Length);
            WriteInt(sum, 0, (int)~crc);
            png.Write(length);
            png.Write(chunk);
            png.Write(sum);
        }
    }
}
