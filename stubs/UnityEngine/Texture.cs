// Part of the Unity engine stand-in: textures (pixels kept in memory; PNG read and written, a JPEG gives its size), sprites, sounds, text assets, the web camera.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4,
        BGRA32 = 14
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] mPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Format and mipChain are ignored: pixels stay full Color values, so a pixel set here
        /// reads back unchanged, where Unity's 8-bit formats round each channel to a step of 1/255.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        Color[] Pixels
        {
            get
            {
                if (mPixels == null || mPixels.Length != width * height)
                    mPixels = new Color[width * height];
                return mPixels;
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, so (-3, height + 5) reads pixel
            // (0, height - 1); Unity clamps or repeats them by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                Pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
        }

        /// <summary>
        /// Empty here: Unity uploads the changed pixels to the graphics card, while this stub keeps
        /// them only in memory.
        /// </summary>
        public void Apply()
        {
        }

        // Takes the image's size; PNG pixels are decoded (8-bit, not interlaced), other images
        // keep blank pixels. Row 0 is the bottom row, as in Unity.
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, which turns the texture into a small question-mark image when the data
            // cannot be read, this stub returns false and leaves size and pixels as they were.
            if (data == null || data.Length < 24)
                return false;
            if (data[0] == 0x89 && data[1] == (byte)'P')
                return LoadPng(data);
            if (data[0] != 0xFF || data[1] != 0xD8)
                return false;
            for (int i = 2; i + 9 < data.Length;)
            {
                byte m = data[i + 1];
                if (data[i] != 0xFF)
                    return false;
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = data[i + 5] << 8 | data[i + 6];
                    width = data[i + 7] << 8 | data[i + 8];
                    mPixels = null;
                    return true;
                }
                i += 2 + (data[i + 2] << 8 | data[i + 3]);
            }
            return false;
        }

        static int BE(byte[] d, int i)
        {
            return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
        }

        bool LoadPng(byte[] data)
        {
            MemoryStream idat = new MemoryStream();
            byte[] palette = new byte[0], alpha = new byte[0];
            int w = 0, h = 0, depth = 0, type = 0, interlace = 0;
            for (int i = 8; i + 8 <= data.Length;)
            {
                int len = BE(data, i);
                string kind = System.Text.Encoding.ASCII.GetString(data, i + 4, 4);
                if (kind == "IHDR")
                {
                    w = BE(data, i + 8);
                    h = BE(data, i + 12);
                    depth = data[i + 16];
                    type = data[i + 17];
                    interlace = data[i + 20];
                }
                else if (kind == "PLTE")
                    palette = data.AsSpan(i + 8, len).ToArray();
                else if (kind == "tRNS")
                    alpha = data.AsSpan(i + 8, len).ToArray();
                else if (kind == "IDAT")
                    idat.Write(data, i + 8, len);
                i += 12 + len;
            }
            if (w <= 0 || h <= 0)
                return false;
            width = w;
            height = h;
            mPixels = null;
            int channels = type == 2 ? 3 : type == 4 ? 2 : type == 6 ? 4 : 1;
            if (depth != 8 || interlace != 0)
                return true;
            MemoryStream raw = new MemoryStream();
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                z.CopyTo(raw);
            byte[] b = raw.ToArray();
            int stride = w * channels;
            byte[] prev = new byte[stride], row = new byte[stride];
            Color[] px = Pixels;
            for (int y = 0; y < h && (y + 1) * (stride + 1) <= b.Length; y++)
            {
                int filter = b[y * (stride + 1)];
                for (int x = 0; x < stride; x++)
                {
                    int a = x >= channels ? row[x - channels] : 0, up = prev[x], c = x >= channels ? prev[x - channels] : 0;
                    int p = a + up - c, pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
                    int pred = filter == 1 ? a : filter == 2 ? up : filter == 3 ? (a + up) / 2
                        : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? up : c) : 0;
                    row[x] = (byte)(b[y * (stride + 1) + 1 + x] + pred);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    byte r, g, bl, al = 255;
                    if (type == 3)
                    {
                        int k = row[o];
                        r = 3 * k + 2 < palette.Length ? palette[3 * k] : (byte)0;
                        g = 3 * k + 2 < palette.Length ? palette[3 * k + 1] : (byte)0;
                        bl = 3 * k + 2 < palette.Length ? palette[3 * k + 2] : (byte)0;
                        al = k < alpha.Length ? alpha[k] : (byte)255;
                    }
                    else if (channels <= 2)
                    {
                        r = g = bl = row[o];
                        al = channels == 2 ? row[o + 1] : (byte)255;
                    }
                    else
                    {
                        r = row[o];
                        g = row[o + 1];
                        bl = row[o + 2];
                        al = channels == 4 ? row[o + 3] : (byte)255;
                    }
                    px[(h - 1 - y) * w + x] = new Color32(r, g, bl, al);
                }
                byte[] t = prev;
                prev = row;
                row = t;
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = Pixels[y * width + x];
                        z.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
                    }
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24);
            d[i + 1] = (byte)(v >> 16);
            d[i + 2] = (byte)(v >> 8);
            d[i + 3] = (byte)v;
        }

        static void Chunk(Stream s, string kind, byte[] body)
        {
            byte[] b = new byte[body.Length + 12];
            Put(b, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(kind, 0, 4, b, 4);
            body.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < body.Length + 8; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Put(b, body.Length + 8, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        /// <summary>
        /// Always empty here, as is bytes below, where Unity gives the asset's contents.
        /// </summary>
        public string text
        {
            get { return string.Empty; }
        }

        public byte[] bytes
        {
            get { return new byte[0]; }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
    }

    // This device has no camera: no devices, and a texture that never plays.
    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            // Takes the requested size at once; Unity's WebCamTexture reports a small placeholder
            // size until the camera gives its first frame, and may then pick a size other than the
            // one requested.
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return new WebCamDevice[0]; }
        }

        public bool isPlaying
        {
            get { return false; }
        }

        public bool didUpdateThisFrame
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public Color[] GetPixels()
        {
            return new Color[width * height];
        }
    }
}
