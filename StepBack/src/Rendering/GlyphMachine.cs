/*
 * Keeps an in-memory cache of ASCII glyphs keyed by name, each stored with its Size. LoadCache
 * fills the cache by reflecting over every property of GlyphTemplates and passing each string to
 * LoadGlyph. LoadGlyph compacts the art, may apply auto-transparency, and mirrors the result to a
 * disk cache switched by the USE_GLYPH_CACHE parameter. QueryGlyph and QueryGlyphAnimation load
 * the cache on first use, compose portrait expressions and gather numbered animation frames. The
 * corruption methods overwrite random bytes of cached art; UncorruptGlyphCache rebuilds the cache
 * from the templates through ReloadCache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using StepBack.Glyphs;
using StepBack.Helpers;
using Microsoft.VisualBasic;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing;
using static StepBack.Rendering.GlyphMachine;

namespace StepBack.Rendering;

public static class GlyphMachine
{
    /// <summary>
    /// The getter reads USE_GLYPH_CACHE from Params once and keeps the result. Setting the property
    /// updates both the backing field and the parameter.
    /// </summary>
    public static bool GlyphCacheEnabled
    {
        get
        {
            if (_GlyphCacheEnabled is null) _GlyphCacheEnabled = Params.IsParamSet("USE_GLYPH_CACHE");
            return _GlyphCacheEnabled.Value; 
        }
        set
        {
            _GlyphCacheEnabled = value;
            if (!_GlyphCacheEnabled.Value) Params.RemoveParam("USE_GLYPH_CACHE"); else Params.SetParam("USE_GLYPH_CACHE");
        }
    }

    private static bool Init = false;
    /// <summary>
    /// Null means the parameter has not been read yet.
    /// </summary>
    public static bool? _GlyphCacheEnabled = null;



    static Dictionary<string, (string, Size)> GlyphCache = new Dictionary<string, (string, Size)>();

    /// <summary>
    /// CorruptGlyphCache sets this flag; UncorruptGlyphCache reloads only while it is true.
    /// </summary>
    public static bool Corrupted = false;

    /// <summary>
    /// Replaces one character of a cached glyph, indexed row first by Y then X, and keeps the
    /// original Size. An unknown name is ignored.
    /// </summary>
    public static void WriteCharToRAM(string glyphName, char character, Point position) {
        if(GlyphCache.TryGetValue(glyphName, out var store)) {
            char[][] art = store.Item1.Get2DCharArray();
            art[position.Y][position.X] = character;
            string nart = art.GetSquare();
            
            var newstore = (nart, store.Item2);
            GlyphCache[glyphName] = newstore;
        }

        return;
    }

    /// <summary>
    /// Picks one cached glyph and overwrites intensity/69 random bytes of its UTF-8 text; for
    /// example, 700 gives 10 writes and anything under 69 gives none. The text is then decoded
    /// again, compacted and re-measured before it replaces the entry.
    /// </summary>
    public static void CorruptVictim(int intensity, Random? rnd = null)
    {
        intensity /= 69; // funny number
        if (rnd == null) rnd = Globals.IntemporalRandom;

        string victim = GlyphCache.Keys.PickOne(rnd);
        (string art, var _) = GlyphCache[victim];

        MemoryStream mem = new MemoryStream();
        // Disposing the writer flushes it into mem; MemoryStream.ToArray still works after the
        // stream is closed.
        using (StreamWriter writer = new StreamWriter(mem))
        {
            writer.Write(art);
        }
        var bytes = mem.ToArray();

        for (int i = 0; i < intensity; i++)
        {
            var pos = rnd.Next(bytes.Length);
            // Next(byte.MaxValue) yields 0 to 254.
            var val = (byte)rnd.Next(byte.MaxValue);
            bytes[pos] = val;
        }

        var backdrop = new MemoryStream(bytes);
        // Decoding the altered bytes can turn broken UTF-8 sequences into replacement characters.
        StreamReader reader = new StreamReader(backdrop);
        var payload = reader.ReadToEnd();

        payload = AsciiHelpers.CompactArt(payload);
        var size = AsciiHelpers.ComputeSize(payload);
        GlyphCache[victim] = (payload, size);
    }

    /// <summary>
    /// Returns a corrupted copy of a cached glyph and leaves the cache unchanged; a name that is
    /// not cached throws KeyNotFoundException.
    /// </summary>
    public static string GetCorruptedGlyph(string victim, int intensity, Random? rnd = null)
    {
        (string art, var _) = GlyphCache[victim];
        return GetCorruptedSquare(art, intensity, rnd);
    }

    /// <summary>
    /// Uses the same byte corruption as CorruptVictim, but on the given string, and returns only
    /// the compacted text.
    /// </summary>
    public static string GetCorruptedSquare(string square, int intensity, Random? rnd = null)
    {
        intensity /= 69; // funny number
        if (rnd == null) rnd = Globals.IntemporalRandom;
        string art = square;

        MemoryStream mem = new MemoryStream();
        using (StreamWriter writer = new StreamWriter(mem))
        {
            writer.Write(art);
        }
        var bytes = mem.ToArray();

        for (int i = 0; i < intensity; i++)
        {
            var pos = rnd.Next(bytes.Length);
            var val = (byte)rnd.Next(byte.MaxValue);
            bytes[pos] = val;
        }

        var backdrop = new MemoryStream(bytes);
        StreamReader reader = new StreamReader(backdrop);
        var payload = reader.ReadToEnd();

        payload = AsciiHelpers.CompactArt(payload);
        var size = AsciiHelpers.ComputeSize(payload);
        return payload;
    }

    /// <summary>
    /// Runs intensity passes, each corrupting one randomly chosen glyph with intensity/69 byte
    /// writes. For example, 138 gives 138 passes of 2 writes, and the same glyph can be picked more
    /// than once.
    /// </summary>
    public static void CorruptGlyphCache(int intensity, Random? rnd = null)
    {
        for (int i = 0; i < intensity; i++)
        {
            CorruptVictim(intensity, rnd);
        }
        Corrupted = true;
    }

    public static void UncorruptGlyphCache()
    {
        if (Corrupted) {
            ReloadCache();
            Corrupted = false;
        }
    }

    /// <summary>
    /// For a name ending in _PROFILE, PORTRAIT_&lt;name&gt; is the base and
    /// EXPRESSION_&lt;expression&gt;_PROFILE is drawn over it, skipping ¶ cells. Without an
    /// expression, UNIQUE_ plus the name minus its last _ segment is used. For example, X_PROFILE
    /// uses PORTRAIT_X_PROFILE and EXPRESSION_UNIQUE_X_PROFILE.
    /// </summary>
    public static (string, Size)? QueryGlyph(string name, string? expression = null)
    {
        if(!Init) LoadCache();
        
        if (name.EndsWith("_PROFILE")) 
        {
            var profilename = $"PORTRAIT_{name}";
            if (GlyphCache.TryGetValue(profilename, out var profileglyph)) 
            {
                var basename = name.Substring(0, name.LastIndexOf('_'));
                if (expression == null) expression = $"UNIQUE_{basename}";
                var exprname = $"EXPRESSION_{expression}_PROFILE";
                if(GlyphCache.TryGetValue(exprname, out var exprglyph)) 
                {
                    var size = profileglyph.Item2;
                    char[][] to = profileglyph.Item1.Get2DCharArray();
                    char[][] from = exprglyph.Item1.Get2DCharArray();
                    for (int j = 0; j < size.Height; j++)
                    {
                        for (int i = 0; i < size.Width; i++)
                        {
                            // The loop bounds come from the portrait's stored Size. With
                            // CorruptionProtection on, cells outside either array are skipped, so
                            // mismatched sizes do not index out of range.
                            if (Globals.Flags.CorruptionProtection && (j >= from.Length || i >= from[j].Length)) continue;
                            if (Globals.Flags.CorruptionProtection && (j >= to.Length || i >= to[j].Length)) continue;
                            var px = from[j][i];
                            if (px != '¶') to[j][i] = px;
                        }
                    }

                    var result = to.GetSquare();
                    return (result, size);
                }
            }

        }


        // This direct lookup handles names that need no composition; unknown names return null.
        if (GlyphCache.TryGetValue(name, out var value)) return value;
        else return null;
    }

    /// <summary>
    /// Collects ANIM_&lt;name&gt;_000, _001 and so on until the first missing index, and returns
    /// null if _000 is absent. PaddedID advances the shared counter on each call, so each while
    /// check tries the next index.
    /// </summary>
    public static (string, Size)[]? QueryGlyphAnimation(string name)
    {
        if(!Init) LoadCache();
        int i = 0;
        string PaddedID()
        {
            var result = i.ToString().PadLeft(3, '0');
            i++;
            return result;
        }

        List <(string, Size)> frames = new List<(string, Size)>();

        var frame = $"ANIM_{name}_{PaddedID()}";
        if (GlyphCache.TryGetValue(frame, out var value)) 
        {
            frames.Add((value));
            while (GlyphCache.TryGetValue($"ANIM_{name}_{PaddedID()}", out var value2))
            {
                frames.Add((value2));
            }
            return frames.ToArray();
        }
        else return null;

    }

    public static void InitCache(bool useAutoTransparency = true)
    {
        if(!Init) LoadCache(useAutoTransparency);
    }

    internal static string RandomGlyph()
    {
        var options = GlyphCache.Keys.Where(it => it.StartsWith("BG")).ToArray();
        return options[Globals.IntemporalRandom.Next(options.Length)];
    }

    /// <summary>
    /// With CorruptionProtection on and a disk copy present, that copy is used as is. Otherwise the
    /// template is compacted, made transparent if asked, adapted for legacy rendering and written
    /// to disk.
    /// </summary>
    public static void LoadGlyph(string name, string? input, bool useAutoTransparency = true)
    {
        string? payload = ReloadGlyphFromLocalCache(name);
        string final;
        Size size;
        if (Globals.Flags.CorruptionProtection && payload != null) {
            size = AsciiHelpers.ComputeSize(payload);
            final = payload;
        } else {
            var square = AsciiHelpers.CompactArt(input);
            size = AsciiHelpers.ComputeSize(square);
            if(useAutoTransparency) final = AsciiHelpers.AutoTransparent(square);
            else final = square;

            if(Program.legacyRender) final = final.Replace('♀', 'X').Replace('♪', 'X').Replace('ⁿ', ',');
            SaveGlyphToLocalCache(name, final);
        }
        GlyphCache[name] = (final, size);
    }

    static void SaveGlyphToLocalCache(string name, string square)
    {
        if (GlyphCacheEnabled)
        {
            string filepath = Path.Combine(Globals.glyphCacheDir, name + ".txt");
            File.WriteAllText(filepath, square);
        }
    }

    static string? ReloadGlyphFromLocalCache(string name)
    {
        string filepath = Path.Combine(Globals.glyphCacheDir, name + ".txt");
        if (GlyphCacheEnabled && File.Exists(filepath))
        {
            return File.ReadAllText(filepath);
        }
        else return null;
    }

    static void LoadCache(bool useAutoTransparency = true)
    {
        GlyphTemplates tp = new GlyphTemplates();
        PropertyInfo[] pxs = typeof(GlyphTemplates).GetProperties();
        foreach (PropertyInfo p in pxs)
        {
            object? unit = p.GetValue(tp);
            LoadGlyph(p.Name, unit as string, useAutoTransparency);
        }

        // In legacy mode each _CLASSIC glyph is also stored under its name without the suffix,
        // replacing the regular one. The keys are copied to an array first because the dictionary
        // changes during the loop.
        if (Program.legacyRender) {
            foreach (var k in GlyphCache.Keys.ToArray()) if (k.EndsWith("_CLASSIC")) GlyphCache[k.Replace("_CLASSIC", "")] = GlyphCache[k];
        }

        Init = true;
        Globals.Log($"[StepBack Engine] Glyphs loaded");
    }


    /// <summary>
    /// Reloads only templates whose names contain SURFACE_, using LoadGlyph's default transparency
    /// setting, and marks the cache as loaded.
    /// </summary>
    public static void ReloadInitMapCache(bool useAutoTransparency = true)
    {
        GlyphTemplates tp = new GlyphTemplates();
        PropertyInfo[] pxs = typeof(GlyphTemplates).GetProperties();
        foreach (PropertyInfo p in pxs)
        {
            if(p.Name.Contains("SURFACE_"))
            {
                object? unit = p.GetValue(tp);
                LoadGlyph(p.Name, unit as string);
            }
        }

        Init = true;
    }

    public static void ReloadCache()
    {
        // Clearing first drops corrupted, updated and TEST entries before the templates reload.
        GlyphCache.Clear();
        LoadCache();
    }

    /// <summary>
    /// Strips the size and profile suffixes from template names; the dictionary keeps each base
    /// entity name once.
    /// </summary>
    public static string[] GetUniqueEntityGlyphs()
    {
        var dict = new Dictionary<string, string>();
        GlyphTemplates tp = new GlyphTemplates();
        PropertyInfo[] pxs = typeof(GlyphTemplates).GetProperties();
        foreach (PropertyInfo p in pxs)
        {
            object? unit = p.GetValue(tp);
            string name = p.Name;
            if(name.Contains("_SML") || name.Contains("_MID") || name.Contains("_BIG") || name.Contains("_PROFILE"))
            {
                name = name.Replace("_SML", "");
                name = name.Replace("_MID", "");
                name = name.Replace("_BIG", "");
                name = name.Replace("_PROFILE", "");
                dict[name] = name;
            }
        }
        return dict.Keys.ToArray();
    }

    /// <summary>
    /// Each variant gets a fixed size (SML 5×3, MID 7×4, BIG 9×5, PROFILE 20×11), and the art
    /// itself is not measured.
    /// </summary>
    public static void UpdateGlyph(string glyphName, string squareSML, string squareMID, string squareBIG, string squarePROFILE)
    {
        GlyphCache[glyphName + "_SML"] = (squareSML, new Size(5,3));
        GlyphCache[glyphName + "_MID"] = (squareMID, new Size(7,4));
        GlyphCache[glyphName + "_BIG"] = (squareBIG, new Size(9,5));
        GlyphCache[glyphName + "_PROFILE"] = (squarePROFILE, new Size(20,11));
    }

    public static void ClearTemp()
    {
        var query = GlyphCache.Keys.Where(it => it.StartsWith("TEST")).ToList();
        foreach (var q in query)
        {
            GlyphCache.Remove(q);
        }
    }

    /// <summary>
    /// A null name stores the glyph under the empty key; its size is measured from the payload.
    /// </summary>
    public static void UpdateGlyph(string glyphName, string squarePayload)
    {
        GlyphCache[glyphName ?? ""] = (squarePayload, squarePayload.ComputeSize());
    }

    /// <summary>
    /// Template names with exactly three _-separated parts form map networks keyed by their first
    /// part; for example, A_B_C belongs to network A.
    /// </summary>
    public static string[] GetUniqueMapNetworks()
    {
        var dict = new Dictionary<string, string>();
        GlyphTemplates tp = new GlyphTemplates();
        PropertyInfo[] pxs = typeof(GlyphTemplates).GetProperties();
        foreach (PropertyInfo p in pxs)
        {
            object? unit = p.GetValue(tp);
            string name = p.Name;
            
            var split = name.Split('_');
            if(split.Length == 3)
            {
                var gname = split[0];
                dict[gname] = gname;
            }
        }
        return dict.Keys.ToArray();
    }

    /// <summary>
    /// Lists the full template names of one network, in property order.
    /// </summary>
    public static List<string> GetMapNetwork(string networkName)
    {
        var dict = new List<string>();
        GlyphTemplates tp = new GlyphTemplates();
        PropertyInfo[] pxs = typeof(GlyphTemplates).GetProperties();
        foreach (PropertyInfo p in pxs)
        {
            object? unit = p.GetValue(tp);
            string name = p.Name;

            var split = name.Split('_');
            if (split.Length == 3 && split[0] == networkName)
            {
                dict.Add(name);
            }
        }
        return dict;
    }

    public static IEnumerable<string> PeekAtLoadedGlyphs()
    {
        // Returns the live key collection, so changing the cache while a caller enumerates it
        // throws.
        return GlyphCache.Keys;
    }

}
