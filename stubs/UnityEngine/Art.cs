// Stand-in for Unity art assets (Unity engine, not shipped): Texture, Texture2D, TextureFormat, Sprite, Material, AudioClip as blank placeholders.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Keeps its size and nothing else: no pixels are stored or decoded.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Returns true without decoding anything and keeps the old size; Unity decodes the image
        /// and resizes the texture to it.
        /// </summary>
        public bool LoadImage(byte[] data) => true;
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
        public Color GetPixel(int x, int y) => new Color(0f, 0f, 0f, 0f);
        public void SetPixel(int x, int y, Color color)
        {
        }
        public void Apply()
        {
        }
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }
        /// <summary>
        /// Gives an empty array; Unity returns PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
