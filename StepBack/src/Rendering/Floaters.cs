using System.Collections.Generic;
using StepBack.ActionFactories;
using StepBack.Assets;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.Rendering
{
    /// <summary>
    /// Texts floating over the scene: notifications, banners, big text boxes and portrait boxes
    /// are queued as message transitions, the quest banner as the MP_Banner microprogram, and
    /// header notices go to the AlwaysOnTop header. Each call queues and returns at once.
    /// </summary>
    public static class Floaters
    {
        static void Request(string transition, object payload, bool insertFirst = false)
        {
            ActionFactory.RequestTransition(new ScenePackage()
            {
                Raster = GameEngine.Transition_SubRaster,
                Name = transition,
                ctx_payload = payload,
                ctx_rationale = SimulationHost.Rationale,
            }, insertFirst);
        }

        /// <summary>
        /// A boxed notification; a null sound plays Text_Notify.
        /// </summary>
        public static void DisplayNotify(string text, string sfx = null) => Request("TR_MessageNotification", (text, sfx));

        /// <summary>
        /// A band across the screen. A priority banner goes ahead of everything queued.
        /// </summary>
        public static void DisplayBanner(string text, string playSFX = null, bool priority = false) => Request("TR_MessageBanner", (text, playSFX, false), priority);

        /// <summary>
        /// A band shown at once, with no opening or closing.
        /// </summary>
        public static void DisplayFastBanner(string text) => Request("TR_MessageFastBanner", (text, (string)null));

        /// <summary>
        /// A big text box, typed out; each '&gt;' waits for Enter.
        /// </summary>
        public static void DisplayBigText(string text) => Request("TR_MessageBig", text);

        /// <summary>
        /// A big text box beside the portrait of the entity.
        /// </summary>
        public static void DisplayBigTextPortrait(string text, WorldEntity entity) => Request("TR_MessageProfile", (text, entity));

        /// <summary>
        /// A short notification that an engine part failed.
        /// </summary>
        public static void DisplaySystemError(string text) => Request("TR_MessageFastNotification", (text, "SimulationError"));

        /// <summary>
        /// Shows the text in the header for a few seconds, after the title; a null sound plays
        /// nothing.
        /// </summary>
        public static void HeaderNotify(string text, string sfx = "Text_Notify", string title = null)
        {
            if (sfx != null) SfxLogic.FireSfx(sfx);
            AlwaysOnTop.ShowNotice(text, title);
        }

        /// <summary>
        /// The quest banner: the quest line with a subtitle (the current subquest when none is
        /// given). Immediately puts it ahead of everything queued.
        /// </summary>
        public static void DisplayQuestBanner(string quest, string text = null, bool fast = false, bool immediately = false)
        {
            var rat = SimulationHost.Rationale;
            var ocx = new OperationContext(rat, null, null, (quest, text ?? FactsManager.CurrentSubQuest ?? "", fast))
            {
                ctx_ExecutionContext = new OperationExecutionContext() { microprogram = "MP_Banner" },
            };
            ActionFactory.ExecuteMicroprogram(ocx, waitQueue: false, immediately: immediately);
        }

        /// <summary>
        /// Lines of text by RNDSTR key, shown one after the other in a big text box. "LITERALLY"
        /// takes the next argument as the text itself, "WAIT" waits for Enter and "NEWLINE" starts
        /// a new line; the box waits for Enter at the end.
        /// </summary>
        public static void DisplayLines(params string[] keys)
        {
            var text = new List<string>();
            for (int i = 0; i < keys.Length; i++)
            {
                switch (keys[i])
                {
                    case "LITERALLY":
                        if (++i < keys.Length) text.Add(keys[i]);
                        break;
                    case "WAIT":
                        text.Add(">");
                        break;
                    case "NEWLINE":
                        text.Add("");
                        break;
                    default:
                        text.Add(RNDSTR.GET(keys[i]));
                        break;
                }
            }
            text.Add(">");
            DisplayBigText(string.Join("\n\n", text));
        }
    }
}
