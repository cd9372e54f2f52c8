using UnityEngine;

/// <summary>
/// Random colours for colourManager's palettes: soft pastels for bodies, strong brights for
/// patterns.
/// </summary>
public static class ColorHelper
{
    /// <summary>
    /// Any hue with little saturation and a high value, so the colour is soft but never white.
    /// </summary>
    public static Color RandomPastelColor()
    {
        return Color.HSVToRGB(Random.Range(0f, 1f), Random.Range(0.25f, 0.45f), Random.Range(0.9f, 1f));
    }

    /// <summary>
    /// Any hue at high saturation and full value.
    /// </summary>
    public static Color RandomBrightColor()
    {
        return Color.HSVToRGB(Random.Range(0f, 1f), Random.Range(0.8f, 1f), 1f);
    }
}
