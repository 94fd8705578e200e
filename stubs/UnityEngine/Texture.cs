// Stand-in for UnityEngine (Unity engine): Texture, Texture2D and ImageConversion, keeping pixels in
// memory so what is drawn into a texture, or decoded from a PNG, can be read back.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    /// <summary>Base of every texture: a size and how it is sampled.</summary>
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>
    /// A texture whose pixels live in memory, rows bottom-up as in Unity (index = y * width + x).
    /// </summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
        }

        /// <summary>Uploads to the GPU in Unity; here the pixels are already where they are read.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// <summary>Replaces size and pixels with a decoded image (rows given top-down, RGBA bytes).</summary>
        internal void LoadRgba(int w, int h, byte[] rgba)
        {
            format = TextureFormat.RGBA32;
            Resize(w, h);
            for (int row = 0; row < h; row++)
            {
                // Images store their top row first; Unity's pixel rows start at the bottom.
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    int i = (row * w + x) * 4;
                    pixels[y * w + x] = new Color32(rgba[i], rgba[i + 1], rgba[i + 2], rgba[i + 3]);
                }
            }
        }
    }

    /// <summary>Decodes PNG/JPG data into a texture, as Unity's ImageConversion module does.</summary>
    public static class ImageConversion
    {
        /// <summary>
        /// On success the texture takes the image's size; data that is not an image leaves the
        /// texture as it was and returns false, as in Unity.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            tex.LoadRgba(image.Width, image.Height, image.Data);
            return true;
        }
    }
}
