// Stand-in for UnityEngine.Texture2D, Sprite and TextAsset (Unity engine). Images are decoded
// by StbImageSharp and encoded by StbImageWriteSharp; pixels are kept as RGBA bytes.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private byte[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new byte[width * height * 4];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Replaces size and pixels with the PNG or JPEG in data; false if it is not one.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            _pixels = image.Data;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(_pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, name = texture.name };
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; }

        public string text => Decode(bytes);

        /// <summary>Text of UTF-8 (or BOM-marked) bytes, without the BOM.</summary>
        internal static string Decode(byte[] data)
        {
            using var reader = new StreamReader(new MemoryStream(data), true);
            return reader.ReadToEnd();
        }
    }
}
