/*
 * Picks an animated background name for the current game state and applies it. UpdateBackground
 * acts only in battle: if a specific named enemy is in the party, that enemy picks a dedicated
 * background; otherwise GetElementBackground maps the terrain element to a background name. The
 * chosen name is passed to ActionFactory only when it differs from
 * ActionFactory.CurrentBackground.
 */
using System;
using System.Linq;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Models;
using StepBack.WorldEmulator;

namespace StepBack.Rendering
{
    public static class BackgroundsLogic
    {
        public static void UpdateBackground(Rationale rat)
        {
            var bg = "BG_Empty";

            var terrainElement = ElementLogic.GetTerrainElement(rat);
            switch (rat.State.Context)
            {
                case GameContext.BATTLE:
                    switch (rat.GameCtx.EnemyParty)
                    {
                        // Cases are tested in order and the first match wins, so a party holding
                        // both Nazul and Tulis gets BG_JsPort_PlasmaWall. Null party slots are
                        // skipped.
                        case var _ when rat.GameCtx.EnemyParty.Any(it => it != null && it.GetName(false) == "Nazul"):
                            bg = "BG_JsPort_PlasmaWall";
                            break;
                        case var _ when rat.GameCtx.EnemyParty.Any(it => it != null && it.GetName(false) == "Tulis"):
                            bg = "BG_JsPort_HyperTile";
                            break;
                        case var _ when rat.GameCtx.EnemyParty.Any(it => it != null && it.GetName(false) == "Ander"):
                            bg = "BG_JsPort_EtherealSpirals";
                            break;
                        case var _ when rat.GameCtx.EnemyParty.Any(it => it != null && it.GetName(false) == "Treeser"):
                            bg = "BG_JsPort_SunBurnParticles";
                            break;
                        default:
                            // With no listed enemy present, the terrain element decides the
                            // background.
                            bg = GetElementBackground(terrainElement, rat);
                            break;
                    }
                    break;
                // Outside battle the method returns here, leaving the current background
                // untouched.
                default:
                    return;
            }

            // Repeated updates that yield the same name make no call.
            if (ActionFactory.CurrentBackground != bg)
            {
                ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = bg });
            }
        }

        public static string GetElementBackground(Element terrainElement, Rationale rat = null)
        {
            // A null argument falls back to SB.Rationale.
            rat ??= SB.Rationale;
            switch (terrainElement)
            {
                case Element.Neutral:
                    // For example, Element.Silly in a dungeon returns BG_Battle_FirmwareSilly, and
                    // outside one returns BG_Battle_Silly.
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareNeutral" : "BG_Battle_Neutral";
                case Element.Silly:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareSilly" : "BG_Battle_Silly";
                case Element.Talkative:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareTalkative" : "BG_Battle_Talkative";
                case Element.Careless:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareCareless" : "BG_Battle_Careless";
                case Element.Wishful:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareWishful" : "BG_Battle_Wishful";
                case Element.Unlucky:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareUnlucky" : "BG_Battle_Unlucky";
                case Element.Reasonable:
                    return rat.State.Facts.InDungeon ? "BG_Battle_FirmwareReasonable" : "BG_Battle_Reasonable";
                // Prism, Void and any unlisted element return the clouds background whether or not
                // the player is in a dungeon.
                case Element.Prism:
                case Element.Void:
                default:
                    return "BG_JsPort_Clouds";
            }
        }
    }
}
