/*
 * Resizes a texture in place with bilinear filtering: each new pixel mixes the four source pixels
 * around the point it maps to, so the corners of the old and new images line up.
 */
using System;
using UnityEngine;

public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int width = tex.width;
        int height = tex.height;
        Color[] result = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1) : 0;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1) : 0;

        for (int y = 0; y < newHeight; y++)
        {
            int y0 = (int)(y * ratioY);
            int y1 = Math.Min(y0 + 1, height - 1);
            float fy = y * ratioY - y0;
            for (int x = 0; x < newWidth; x++)
            {
                int x0 = (int)(x * ratioX);
                int x1 = Math.Min(x0 + 1, width - 1);
                float fx = x * ratioX - x0;
                Color bottom = source[y0 * width + x0] * (1 - fx) + source[y0 * width + x1] * fx;
                Color top = source[y1 * width + x0] * (1 - fx) + source[y1 * width + x1] * fx;
                result[y * newWidth + x] = bottom * (1 - fy) + top * fy;
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }
}
