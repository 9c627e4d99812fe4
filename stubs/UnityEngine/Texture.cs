// Stand-in for Unity's textures (UnityEngine.Texture, Texture2D, TextureFormat, TextureWrapMode,
// FilterMode). Plain storage: a Texture2D keeps its pixels in an array; nothing is uploaded or drawn.
namespace UnityEngine
{
    public enum TextureFormat { RGBA32 }

    public enum TextureWrapMode { Clamp }

    public enum FilterMode { Point }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        internal readonly int width, height;
        internal readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
        }

        /// <summary>Nothing to upload: the pixels are already stored.</summary>
        public void Apply() { }
    }
}
