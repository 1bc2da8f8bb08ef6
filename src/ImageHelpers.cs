/*
 * Texture utilities for shrinking one texture to another's size and for layering one texture over
 * another.
 */
using UnityEngine;

public static class ImageHelpers{

    public static void ResizeTexturaAsOther(ref Texture2D resizeTexture, Texture2D model)
    {
        // Only shrinks: returns unless the model is smaller than resizeTexture in both width and
        // height.
        if(resizeTexture == null  || model == null || model.width >= resizeTexture.width || model.height >= resizeTexture.height) return;

        TextureScale.Bilinear(resizeTexture, model.width, model.height);
    }

    public static Texture2D AlphaBlend(this Texture2D aBottom, Texture2D aTop)
     {
         // Returns null when either input is missing or the sizes differ, so the two pixel arrays
         // always line up index by index.
         if (aBottom == null || aTop == null || aBottom.width != aTop.width || aBottom.height != aTop.height) 
             return null;
     
         var bottomPixels = aBottom.GetPixels();
         var topPixels = aTop.GetPixels();
         // one pass pixel merge
         var len = bottomPixels.Length;
         var resultPixels = new Color[len];
         for (var i = 0; i < len; i++)
         {
             // short aliases :)
             var bot = bottomPixels[i];
             var top = topPixels[i];
     
             var aA = top.a;
             var aB = 1f - top.a;
     
             // resulting alpha
             var alpha = (aA + aB * bot.a);
             // This is the standard "over" blend applied per pixel. For example, red at alpha 0.5
             // over opaque blue gives alpha 0.5 + 0.5*1 = 1 and color (0.5, 0, 0.5). A pixel
             // transparent in both stays transparent.
             var color = alpha > 0f ? (top * aA + bot * bot.a * aB) / alpha : top;
             color.a = alpha;
             resultPixels[i] = color;
         }
     
         var result = new Texture2D(aTop.width, aTop.height);
         result.SetPixels(resultPixels);
         result.Apply();
         return result;
     }
}
