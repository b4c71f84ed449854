/*
 * Converts colours between RGB and hue, saturation, lightness form, passing alpha through
 * unchanged. FromColor takes lightness and saturation from the largest and smallest channels, and
 * hue from which channel is largest. ToColor rebuilds each channel with Channel, sampling hues a
 * third of a turn apart for red and blue.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation, lightness and alpha, each 0 to 1.
/// </summary>
public struct ColorHSL
{
    public float h;
    public float s;
    public float l;
    public float a;

    public static ColorHSL FromColor(Color color)
    {
        float max = System.Math.Max(color.r, System.Math.Max(color.g, color.b));
        float min = System.Math.Min(color.r, System.Math.Min(color.g, color.b));
        ColorHSL hsl = new ColorHSL();
        hsl.a = color.a;
        hsl.l = (max + min) / 2;
        float d = max - min;
        // Grey input has equal channels, so h and s stay zero and the division by d is avoided.
        if (d == 0)
        {
            return hsl;
        }
        hsl.s = hsl.l > 0.5f ? d / (2 - max - min) : d / (max + min);
        if (max == color.r)
        {
            // Adding 6 keeps the hue nonnegative; magenta (1,0,1) gives (0-1)/1+6 = 5, then 5/6.
            hsl.h = (color.g - color.b) / d + (color.g < color.b ? 6 : 0);
        }
        else if (max == color.g)
        {
            hsl.h = (color.b - color.r) / d + 2;
        }
        else
        {
            hsl.h = (color.r - color.g) / d + 4;
        }
        hsl.h /= 6;
        return hsl;
    }

    public static Color ToColor(ColorHSL hsl)
    {
        if (hsl.s == 0)
        {
            return new Color(hsl.l, hsl.l, hsl.l, hsl.a);
        }
        // q and p are the highest and lowest channel values; l=0.5, s=1 gives q=1, p=0.
        float q = hsl.l < 0.5f ? hsl.l * (1 + hsl.s) : hsl.l + hsl.s - hsl.l * hsl.s;
        float p = 2 * hsl.l - q;
        return new Color(Channel(p, q, hsl.h + 1f / 3), Channel(p, q, hsl.h), Channel(p, q, hsl.h - 1f / 3), hsl.a);
    }

    private static float Channel(float p, float q, float t)
    {
        if (t < 0)
        {
            t += 1;
        }
        if (t > 1)
        {
            t -= 1;
        }
        // Each channel rises from p to q over the first sixth, holds q until one half, then falls
        // back to p by two thirds.
        if (t < 1f / 6)
        {
            return p + (q - p) * 6 * t;
        }
        if (t < 0.5f)
        {
            return q;
        }
        if (t < 2f / 3)
        {
            return p + (q - p) * (2f / 3 - t) * 6;
        }
        return p;
    }
}
