/*
 * Builds per-material color palettes from a table of hex strings. Init parses each entry and fills
 * parallel arrays indexed by material with an unchanged copy, a 1.5× light variant, two 1.2×
 * variants and a darker shadow. Init must run before any array is read, because until then every
 * slot holds an all-zero color.
 */
using System.Security.Cryptography;
using UnityEngine;

public class Colors
{
    private static Color GetC(int r, int g, int b)
    {
        return new Color(r/255f, g/255f, b/255f);
    }
    public static Color[] ColorSetBase = new Color[Settings.MaterialsCount];
    public static Color[] PlayerSet = new Color[Settings.MaterialsCount];
    public static string[] BaseSet = new string[]{"ffff00", "99ff00", "f79b4a", "e06adb", "51b8ff", "998cf7", "b09f0f", "eb6624", "339933", "3366cc", "993366", "ef3163", "9ee1ff", "c241f2", "ccff99", "f4333c", "ff0099", "f4b733", "d87216"};
    public static Color[] ShadowSet = new Color[Settings.MaterialsCount];
    public static Color[] ColorSetLight = new Color[Settings.MaterialsCount];
    public static Color[] ColorSetV = new Color[Settings.MaterialsCount];
    public static Color[] ColorSetH = new Color[Settings.MaterialsCount];
    public static Color ControlSelectColor = new Color(119f / 255,123f / 255,122f / 255);
    public static Color ControlUnSelectColor = Color.white;
    public static void Init()
    {
        for (int i = 0; i < Settings.MaterialsCount; i++)
        {
            // BaseSet is indexed directly, so Settings.MaterialsCount must not exceed its entry
            // count or Init throws IndexOutOfRangeException.
            ColorSetBase[i] = StringToColor(BaseSet[i]);
            ColorSetV[i] = ToColorV(ColorSetBase[i]);
            ColorSetH[i] = ColorSetBase[i];
            ShadowSet[i] = ToColorShadow(ColorSetBase[i]);
            PlayerSet[i] = ToColorPlayer(ColorSetBase[i]);
            ColorSetLight[i] = ToColorLight(ColorSetBase[i]);
        }
    }
    
    private static Color StringToColor(string col)
    {
        
        // Appending FF makes the six hex digits an #RRGGBBAA string, so every parsed color is
        // opaque; the success flag is ignored.
        ColorUtility.TryParseHtmlString("#"+col+"FF",out var createdColor);

        return createdColor;
    }

    /// <summary>
    /// Scales each channel by 1.5 and clamps at 1, so 0.8 becomes 1 and 0.4 becomes 0.6; alpha is
    /// reset to 1.
    /// </summary>
    private static Color ToColorLight(Color c)
    {
        float r = c.r * 1.5f;
        if (r > 1) r = 1;
        float g = c.g * 1.5f;
        if (g > 1) g = 1;
        float b = c.b * 1.5f;
        if (b > 1) b = 1;
        c = new Color(r, g, b, 1f);
        return c;
    }
    
    private static Color ToColorPlayer(Color c)
    {
        
        
        float r = c.r * 1.2f;
        if (r > 1) r = 1;
        float g = c.g * 1.2f;
        if (g > 1) g = 1;
        float b = c.b * 1.2f;
        if (b > 1) b = 1;
        c = new Color(r, g, b, 1f);
        return c;
    }
    
    /// <summary>
    /// Darkens by 25% without clamping, since parsed channels already lie within 0 to 1.
    /// </summary>
    private static Color ToColorShadow(Color c)
    {
        c = new Color(c.r * 0.75f, c.g * 0.75f, c.b * 0.75f, 1f);
        return c;
    }
    
    
    /// <summary>
    /// Same 1.2 scale-and-clamp as ToColorPlayer, so 0.9 becomes 1 and 0.5 becomes 0.6.
    /// </summary>
    private static Color ToColorV(Color c)
    {
        float r = c.r * 1.2f;
        if (r > 1) r = 1;
        float g = c.g * 1.2f;
        if (g > 1) g = 1;
        float b = c.b * 1.2f;
        if (b > 1) b = 1;
        c = new Color(r, g, b, 1f);
        return c;
    }
    
}
