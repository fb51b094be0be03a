/*
 * Holds one glyph's texture rectangle, draw offsets and advance, plus kerning stored as a flat
 * list of (previous character, amount) pairs; Trim clips the rectangle to bounds and shifts the
 * offsets so the visible pixels stay in place.
 */
using System.Collections.Generic;

/// <summary>
/// Coordinates and metrics for a single glyph within the bitmap font's texture.
/// </summary>

[System.Serializable]
public class BMGlyph
{
    public int index;
    public int x, y, width, height;
    public int offsetX, offsetY;
    public int advance;
    public int channel;

    /// <summary>
    /// Kerning information.
    /// </summary>

    public List<int> kerning;

    /// <summary>
    /// Retrieves kerning information for the specified character.
    /// </summary>

    public int GetKerning (int previousChar)
    {
        // A previous character of 0 means there is no preceding glyph, so no kerning applies.
        if (kerning != null && previousChar != 0)
        {
            for (int i = 0, imax = kerning.Count; i < imax; i += 2)
                if (kerning[i] == previousChar) return kerning[i + 1];
        }
        return 0;
    }

    /// <summary>
    /// Set kerning values for the specified character.
    /// </summary>

    public void SetKerning (int previousChar, int amount)
    {
        if (kerning == null) kerning = new List<int>();

        // Updating an existing pair in place keeps each previous character listed only once.
        for (int i = 0; i < kerning.Count; i += 2)
        {
            if (kerning[i] == previousChar)
            {
                kerning[i + 1] = amount;
                return;
            }
        }
        kerning.Add(previousChar);
        kerning.Add(amount);
    }

    /// <summary>
    /// Trim glyph values via the specified texture coordinates.
    /// </summary>

    public void Trim(int xMin, int yMin, int xMax, int yMax)
    {
        // Far edges are captured before the near edges move, so right and bottom clipping uses the
        // original extents; with x=2, width=10, xMin=5 and xMax=10, x becomes 5, offsetX grows by
        // 3, and width drops to 7 and then to 5.
        int x1 = x + width;
        int y1 = y + height;

        if (x < xMin)
        {
            int offset = xMin - x;
            x += offset;
            width -= offset;
            offsetX += offset;
        }

        if (y < yMin)
        {
            int offset = yMin - y;
            y += offset;
            height -= offset;
            offsetY += offset;
        }

        if (x1 > xMax) width -= x1 - xMax;
        if (y1 > yMax) height -= y1 - yMax;
    }
}
