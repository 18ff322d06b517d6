using StepBack.Models;
using StepBack.WorldEmulator;
using System.Drawing;

namespace StepBack.Rendering
{
    /// <summary>
    /// The picture of a world entity at each display level: the glyph named after the entity and
    /// the level, e.g. "CITYGUARD_SML", with Glyph's own fallbacks when there is none.
    /// </summary>
    public static class EntityAvatar
    {
        /// <summary>
        /// The size of the glyphs of a level.
        /// </summary>
        public static Size GetGlyphSize(DisplayLevel dl) => dl switch
        {
            DisplayLevel.SML => new Size(5, 3),
            DisplayLevel.MID => new Size(7, 4),
            DisplayLevel.BIG => new Size(9, 5),
            _ => new Size(20, 11),
        };

        /// <summary>
        /// _useOverride is the expression laid over a profile portrait; null keeps the entity's
        /// own.
        /// </summary>
        public static Glyph GetGlyph(WorldEntity entity, DisplayLevel dl, string _useOverride = null)
            => new Glyph($"{entity.GetName().ToUpper()}_{dl}", null, _useOverride);
    }
}
