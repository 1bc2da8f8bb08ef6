// Stand-in for Unity assets: Texture2D (real pixels), Sprite, TextAsset, and WWW (no network here).
using System;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            colors.CopyTo(pixels, 0);
        }

        // As in Unity, the pixels after a resize are undefined: here, clear.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        // Uploads to the GPU in Unity; the stand-in has none.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class WWW
    {
        public string url { get; }
        public WWW(string url) { this.url = url; }

        // No network in the stand-in: like Unity for data that is no image, a small 8x8 texture.
        public Texture2D texture => new Texture2D(8, 8);
    }
}
