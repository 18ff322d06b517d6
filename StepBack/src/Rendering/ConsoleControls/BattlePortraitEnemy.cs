/*
 * Draws one enemy's battle portrait into a private 22x15 raster, with the name on the top row, the
 * profile glyph from row 2 and a turn counter on the bottom row. The finished grid is cached in
 * rasterBuffer and returned unchanged until UpdatePortrait or InvalidateBuffer clears it. Callers
 * must invalidate after the entity's state changes for the picture to follow.
 */
using StepBack.Helpers;
using StepBack.Models;
using StepBack.WorldEmulator;
using System.Drawing;
using System.Linq;

namespace StepBack.Rendering.ConsoleControls
{
    public class BattlePortraitEnemy
    {
        public WorldEntity entity;
        Raster localRaster;
        CharLayer writePanel;

        int width = 22;
        int height = 15;

        char[][] rasterBuffer = null;

        public BattlePortraitEnemy(WorldEntity we)
        {
            localRaster = new Raster(width, height);
            localRaster.SetTransparent();
            writePanel = localRaster.AddNewLayer<CharLayer>();
            writePanel.SetTransparent();

            entity = we;
            UpdatePortrait(entity);
        }

        public void UpdatePortrait(WorldEntity we)
        {
            entity = we;
            InvalidateBuffer();
        }

        public void InvalidateBuffer()
        {
            rasterBuffer = null;
        }

        /// <summary>
        /// The cache ignores useContext, so once a raster is stored, later calls return it whatever
        /// flag they pass. With useContext, an entity whose GetValue(false) is zero or negative
        /// gets the same '¶' grid as a missing entity.
        /// </summary>
        public char[][] GetContextRaster(bool useContext = true)
        {
            if (rasterBuffer != null)
                return rasterBuffer;

            if (entity == null || 
                (useContext && !(entity.GetValue(false) > 0)))
            {
                rasterBuffer = AsciiHelpers.GetFilled2dCharArray(width, height, '¶');
                return rasterBuffer;
            }

            var state = TimeFlow.getCurrentState();
            var turnCount = state.GameState.GetEntityWait(entity);
            Point p = new Point(1, height - 1);
            char[] wait = OneLiners.GetTurnCounter(17, turnCount, false);

            var name = entity.GetNaturalName() ?? "";

            // The same writePanel is reused for every redraw, so it is set transparent again
            // before anything is written.
            writePanel.SetTransparent();
            writePanel.WriteText(name, new Point(1, 0), false);

            var glyph = EntityAvatar.GetGlyph(entity, DisplayLevel.PROFILE, null);
            // FRIENDLY-side characters whose exact runtime type is one of these three have their glyph
            // mirrored. Subclasses do not match, because the check is on the exact type, not
            // assignability.
            var typesToFlip = new[] { typeof(CharacterCitizen), typeof(CharacterGuard), typeof(CharacterParty) };
            if (entity.CharacterIdentity != null
                && entity.CharacterIdentity.Side == CharacterSide.FRIENDLY
                && typesToFlip.Any(it => entity.CharacterIdentity.GetType() == it))
                glyph.FlipHorizontally();


            Point glyphPos = new Point(1, 2);
            writePanel.DrawGlyph(glyph, glyphPos, false);


            // A set blind fact hides only the turn counter; the name and the glyph are still
            // drawn.
            bool blind = FactsManager.IsSet(FactsManager.VALOR + "_Blind", null);

            if (!blind)
                writePanel.WriteLine(wait, p);

            rasterBuffer = localRaster.GetRaster();
            return rasterBuffer;
        }

        public char[][] GetRaster()
        {
            return GetContextRaster();
        }
    }
}
