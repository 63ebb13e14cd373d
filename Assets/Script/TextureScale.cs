/*
 * Every target pixel is first sampled from the unchanged source into a buffer, and only then is
 * the texture resized and the buffer written back, since Resize does not keep the old pixels.
 */
using UnityEngine;

/// <summary>
/// Resizes a texture in place.
/// </summary>
public static class TextureScale
{
    /// <summary>
    /// Bilinear resampling to newWidth x newHeight.
    /// </summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width;
        int height = tex.height;
        Color[] result = new Color[newWidth * newHeight];
        // The ratio maps the first and last target columns onto the first and last source columns;
        // for example, width 4 scaled to 7 gives 3/6 = 0.5, so x = 3 samples source column 1.5. A
        // target width of 1 gives ratio 0 and samples only column 0.
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1f) : 0f;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1f) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float sourceY = y * ratioY;
            int y0 = (int)sourceY;
            // Clamped so the last source row is blended with itself instead of reading past the
            // edge.
            int y1 = Mathf.Min(y0 + 1, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float sourceX = x * ratioX;
                int x0 = (int)sourceX;
                // The same clamp for the last source column.
                int x1 = Mathf.Min(x0 + 1, width - 1);
                Color bottom = Lerp(tex.GetPixel(x0, y0), tex.GetPixel(x1, y0), sourceX - x0);
                Color top = Lerp(tex.GetPixel(x0, y1), tex.GetPixel(x1, y1), sourceX - x0);
                result[y * newWidth + x] = Lerp(bottom, top, sourceY - y0);
            }
        }
        tex.Resize(newWidth, newHeight);
        for (int y = 0; y < newHeight; y++)
        {
            for (int x = 0; x < newWidth; x++)
            {
                tex.SetPixel(x, y, result[y * newWidth + x]);
            }
        }
        tex.Apply();
    }

    private static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
