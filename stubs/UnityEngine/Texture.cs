// Stand-in for UnityEngine (Unity engine): Texture, Texture2D and ImageConversion. Nothing is shown,
// so a texture keeps only its size: what is drawn into it is let go, and a PNG gives it the image's size.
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
        Clamp = 1
    }

    /// <summary>Base of every texture: a size and how it is sampled.</summary>
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A texture of a size; the pixels drawn into it are not kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public void SetPixels32(Color32[] colors)
        {
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// <summary>The texture takes the decoded image's size.</summary>
        internal void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Decodes PNG/JPG data into a texture.</summary>
    public static class ImageConversion
    {
        /// <summary>
        /// On success the texture takes the image's size; data that is not an image leaves the
        /// texture as it was and returns false.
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
            tex.Resize(image.Width, image.Height);
            return true;
        }
    }
}
