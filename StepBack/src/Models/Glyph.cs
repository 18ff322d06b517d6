/*
 * Resolves a glyph name to ASCII art through GlyphMachine.QueryGlyph and stores the art as a grid
 * of characters together with its size. When a name does not match, the constructor tries a
 * shorter name, then the caller's fallback, then an "UNKNOWN_" name. If every attempt fails it
 * sets Invalid. The static helpers add a size suffix before resolving. FlipHorizontally mirrors
 * the stored grid in place.
 */
using System.Collections.Concurrent;
using System.Drawing;
using Ceras;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.Models;

public class Glyph
{
    public bool Invalid = false;
    /// <summary>
    /// After construction this holds the name that actually matched, which may differ from the name
    /// that was asked for.
    /// </summary>
    public string resolvedName = "";
    private Size _size;

    public Size size
    {
        get => _size;
    }

    public char[][] charArrays
    {
        get => _charArrays;
    }

    private char[][] _charArrays;
    public string[] lines { get => AsciiHelpers.GetLines(_charArrays); }
    public string square { get => AsciiHelpers.GetSquare(_charArrays); }

    /// <summary>
    /// Only the first query passes expression; the substitute, fallback and UNKNOWN lookups all
    /// query by name alone.
    /// </summary>
    public Glyph(string name, string? fallback = null, string? expression = null)
    {
        resolvedName = name;

        (string, Size)? query = GlyphMachine.QueryGlyph(resolvedName, expression);

        if (!query.HasValue)
        {
            // The name is reduced to its first and last underscore segments, for example
            // "CHAR_CITIZEN_SML" becomes "CHAR_SML". A name with no underscore yields itself
            // twice, as in "X_X".
            string identifier = name.Split('_').Last();
            string category = name.Split('_').First();
            string nameSubstitution = category + '_' + identifier;

            var glyphIdSubQuery = GlyphMachine.QueryGlyph(nameSubstitution);

            if (glyphIdSubQuery.HasValue)
            {
                resolvedName = nameSubstitution;
                query = glyphIdSubQuery;
            }
            else
            {
                // A caller's fallback is tried before the UNKNOWN name. Without a fallback, the
                // code goes straight to "UNKNOWN_" plus the last segment.
                if (fallback != null)
                {
                    resolvedName = fallback;
                    query = GlyphMachine.QueryGlyph(resolvedName);

                    if (!query.HasValue)
                    {
                        resolvedName = "UNKNOWN_" + identifier;
                        query = GlyphMachine.QueryGlyph(resolvedName);
                    }
                }
                else
                {
                    resolvedName = "UNKNOWN_" + identifier;
                    query = GlyphMachine.QueryGlyph(resolvedName);
                }
            }
        }

        if (!query.HasValue)
        {
            // An invalid glyph keeps a default Size and a null _charArrays.
            Invalid = true;
            return;
        }

        _size = query.Value.Item2;
        _charArrays = AsciiHelpers.Get2DCharArray(query.Value.Item1);
    }

    public static Glyph GetSmall(string name)
    {
        // The suffixed name, such as "TREE_SML", goes through the full resolution chain. If it
        // misses, the shortened "TREE_SML" form is tried next, which is the same name again.
        return new Glyph(name + "_SML");
    }

    public static Glyph GetMedium(string name)
    {
        return new Glyph(name + "_MID");
    }

    public static Glyph GetBig(string name)
    {
        return new Glyph(name + "_BIG");
    }

    public static Glyph GetProfile(string name)
    {
        return new Glyph(name + "_PROFILE");
    }

    public void FlipHorizontally()
    {
        // The loop bound is size.Height, so charArrays must have at least that many rows. Rows
        // shorter than size.Width are handled by the length check below.
        for (int y = 0; y < size.Height; y++)
        {
            // Enumerable.Reverse produces a new array; writing it back into charArrays[y] replaces
            // the row inside the shared grid.
            char[] row = Enumerable.Reverse(charArrays[y]).ToArray();

            for (int x = 0; x < size.Width; x++)
            {
                if (x >= row.Length) continue;
                char currentChar = row[x];
                // Reversing the order alone would leave characters facing the wrong way, so each
                // one is also passed through FlipChar.
                row[x] = AsciiHelpers.FlipChar(currentChar);
            }

            charArrays[y] = row;
        }
    }
}

public class AnimatedGlyph : Glyph
{
    /// <summary>
    /// Only the name reaches the base constructor, so there is no fallback and no expression.
    /// </summary>
    public AnimatedGlyph(string name) : base(name)
    {
    }
}
