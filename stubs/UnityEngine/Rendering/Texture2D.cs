// Stand-in for UnityEngine.Texture2D (Unity engine): keeps its pixels (8 bits a channel, row 0 at the bottom);
// EncodeToPNG writes a real PNG; ReadPixels copies from the current render target (see CameraDrawing).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        [SerializeField] Color32[] _pixels;
        [SerializeField] TextureFormat _format = TextureFormat.RGBA32;

        internal Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width < 0 || height < 0)
                throw new ArgumentException("Texture2D: width and height must not be negative");
            _width = width;
            _height = height;
            _format = textureFormat;
            _pixels = new Color32[width * height];
        }

        public TextureFormat format
        {
            get { return _format; }
        }

        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0)
                return new Color(0f, 0f, 0f, 0f);
            return ToColor(_pixels[Wrap(y, _height) * _width + Wrap(x, _width)]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= _width || y >= _height)
                return;
            _pixels[y * _width + x] = ToColor32(color);
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[_pixels.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = ToColor(_pixels[i]);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            CheckLength(colors == null ? 0 : colors.Length, "SetPixels");
            for (int i = 0; i < _pixels.Length; i++)
                _pixels[i] = ToColor32(colors[i]);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            CheckLength(colors == null ? 0 : colors.Length, "SetPixels32");
            Array.Copy(colors, _pixels, _pixels.Length);
        }

        // Uploading to the GPU: the pixels are already where every reader looks.
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        // Raw bytes in the texture's format, bottom row first.
        public void LoadRawTextureData(byte[] data)
        {
            int size = BytesPerPixel(_format);
            if (data == null || data.Length < _pixels.Length * size)
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < _pixels.Length; i++)
            {
                int o = i * size;
                switch (_format)
                {
                    case TextureFormat.Alpha8:
                        _pixels[i] = new Color32(255, 255, 255, data[o]);
                        break;
                    case TextureFormat.RGB24:
                        _pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255);
                        break;
                    case TextureFormat.ARGB32:
                        _pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]);
                        break;
                    case TextureFormat.BGRA32:
                        _pixels[i] = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]);
                        break;
                    default:
                        _pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
                        break;
                }
            }
        }

        // Copies the given rectangle of the current render target to (destX, destY), the rectangle's bottom row to destY.
        // A render texture (RenderTexture.active) is first drawn by the cameras that target it; its rectangle's y counts
        // from the top, as on the desktop's Direct3D-style targets (LiquidPatch counts from the bottom on Android
        // only). The screen (no active texture) holds the clear colour of the main camera, since nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture target = RenderTexture.active;
            Color32[] read = null;
            int readWidth = 0, readHeight = 0;
            if (target != null)
            {
                CameraDrawing.DrawInto(target);
                read = target.StandInPixels();
                readWidth = target.width;
                readHeight = target.height;
            }
            Color32 fill = ToColor32(ScreenClearColour());
            int w = (int)source.width, h = (int)source.height;
            int top = Application.platform == RuntimePlatform.Android ? (int)source.y : readHeight - (int)source.y - h;
            for (int y = 0; y < h; y++)
            {
                int ty = destY + y;
                if (ty < 0 || ty >= _height)
                    continue;
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    if (tx < 0 || tx >= _width)
                        continue;
                    if (read == null)
                    {
                        _pixels[ty * _width + tx] = fill;
                        continue;
                    }
                    int sx = (int)source.x + x, sy = top + y;
                    bool inside = sx >= 0 && sx < readWidth && sy >= 0 && sy < readHeight;
                    _pixels[ty * _width + tx] = inside ? read[sy * readWidth + sx] : new Color32(0, 0, 0, 0);
                }
            }
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        // A PNG (8-bit RGBA, no interlace) of the pixels, top row first as PNG stores them.
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[_height * (1 + _width * 4)];
            int o = 0;
            for (int y = _height - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < _width; x++)
                {
                    Color32 c = _pixels[y * _width + x];
                    raw[o++] = c.r;
                    raw[o++] = c.g;
                    raw[o++] = c.b;
                    raw[o++] = c.a;
                }
            }

            byte[] compressed;
            using (MemoryStream packed = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                    zlib.Write(raw, 0, raw.Length);
                compressed = packed.ToArray();
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)_width);
                WriteBigEndian(header, 4, (uint)_height);
                header[8] = 8;  // bits per channel
                header[9] = 6;  // colour type: RGBA
                header[10] = 0; // deflate
                header[11] = 0; // adaptive filtering
                header[12] = 0; // no interlace
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static Color ScreenClearColour()
        {
            Camera camera = Camera.main;
            if (camera != null && camera.clearFlags == CameraClearFlags.SolidColor)
                return camera.backgroundColor;
            return new Color(0f, 0f, 0f, 0f);
        }

        int Wrap(int value, int size)
        {
            switch (wrapMode)
            {
                case TextureWrapMode.Clamp:
                    return value < 0 ? 0 : (value >= size ? size - 1 : value);
                case TextureWrapMode.Mirror:
                {
                    int period = size * 2;
                    int m = ((value % period) + period) % period;
                    return m < size ? m : period - 1 - m;
                }
                case TextureWrapMode.MirrorOnce:
                {
                    int m = value < 0 ? -value - 1 : value;
                    return m >= size ? size - 1 : m;
                }
                default:
                    return ((value % size) + size) % size;
            }
        }

        void CheckLength(int length, string method)
        {
            if (length < _pixels.Length)
                throw new ArgumentException(method + ": array size " + length + " is smaller than the texture's " + _pixels.Length + " pixels");
        }

        static int BytesPerPixel(TextureFormat format)
        {
            switch (format)
            {
                case TextureFormat.Alpha8: return 1;
                case TextureFormat.RGB24: return 3;
                default: return 4;
            }
        }

        static Color ToColor(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        static Color32 ToColor32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        static byte ToByte(float value)
        {
            if (!(value > 0f)) return 0;
            if (value >= 1f) return 255;
            return (byte)Math.Round(value * 255f);
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                typeAndData[i] = (byte)type[i];
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            stream.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            stream.Write(crc, 0, 4);
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint[] _crcTable;

        static uint Crc32(byte[] data)
        {
            if (_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < data.Length; i++)
                crc = _crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
