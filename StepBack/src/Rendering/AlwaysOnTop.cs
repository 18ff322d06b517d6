using System;
using System.Collections.Generic;
using StepBack.ActionFactories.Microprograms;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.Rendering
{
    /// <summary>
    /// What is drawn above every scene, on GameEngine.AlwaysOnTop_SubRaster: the header line, the
    /// options menus (a stack of console controls, the top one taking the keys) and the mouse
    /// cursor. It also holds the address of the online bank.
    /// </summary>
    public static class AlwaysOnTop
    {
        /// <summary>
        /// Host of the online bank (port 500). The BANK_ADDRESS param points it elsewhere; by
        /// default it is this machine. A name holding "disabled" turns the bank off.
        /// </summary>
        public static string CurrentBankAddress = Params.ReadParam("BANK_ADDRESS") ?? "localhost";
        /// <summary>
        /// Name of the online program running now, sent with bank payments.
        /// </summary>
        public static string CurrentlyRunningLua = "";
        /// <summary>
        /// Set by the Online layer entry of the options menu, for the online layer to run next.
        /// </summary>
        public static bool RunOnlineNext = false;
        /// <summary>
        /// Once allowed, the header flips between the game figures and the current quest.
        /// </summary>
        public static bool FlipFlopAllowed = false;
        /// <summary>
        /// The header as plain text, as the node console prints it.
        /// </summary>
        public static string NodeHeader { get; private set; } = "";

        public static bool OnlineAvailable => OnlineBackend.SerialKey != Guid.Empty && !CurrentBankAddress.Contains("disabled");

        static readonly Stack<IConsoleControl> controls = new Stack<IConsoleControl>();
        static readonly object topLock = new object();
        static CharLayer headerLayer, menuLayer, mouseLayer;
        static Raster layersOf = null;
        static WorldState lastState = null;
        static (string text, string title, DateTime until)? notice = null;
        static (int x, int y)? mouseAt = null;
        const int NoticeSeconds = 4;
        const int FlipSeconds = 5;

        /// <summary>
        /// True while a menu is open; keys then go to it.
        /// </summary>
        public static bool IsMenuOpen { get { lock (topLock) return controls.Count > 0; } }

        static bool EnsureLayers()
        {
            var raster = GameEngine.AlwaysOnTop_SubRaster;
            if (raster == null) return false;
            if (layersOf != raster)
            {
                layersOf = raster;
                headerLayer = raster.AddNewLayer<CharLayer>();
                headerLayer.SetTransparent();
                menuLayer = raster.AddNewLayer<CharLayer>();
                menuLayer.SetTransparent();
                mouseLayer = raster.AddNewLayer<CharLayer>();
                mouseLayer.SetTransparent();
            }
            return true;
        }

        /// <summary>
        /// Redraws the header from a WorldState or a Rationale; null takes the running simulation.
        /// </summary>
        public static void UpdateHeader(object context = null)
        {
            var state = context as WorldState ?? (context as Rationale)?.State ?? SimulationHost.Rationale?.State;
            lastState = state;
            string line;
            var n = notice;
            if (n != null && n.Value.until > DateTime.UtcNow)
                line = n.Value.title == null || n.Value.text.StartsWith(n.Value.title) ? n.Value.text : n.Value.title + " " + n.Value.text;
            else if (state == null)
                line = "StepBack Engine";
            else if (FlipFlopAllowed && FactsManager.CurrentMainQuest != null && DateTime.UtcNow.Second / FlipSeconds % 2 == 1)
                line = $"StepBack Engine │ {FactsManager.CurrentMainQuest} │ {FactsManager.CurrentSubQuest}";
            else
            {
                var f = state.Facts;
                line = $"StepBack Engine │ {state.Context} │ Steps {state.Steps} │ Materials {f.Materials} │ Clovers {f.Clovers}";
                if (f.ShowSeed) line += $" │ Seed {state.SEED}";
                if (f.ShowEpoch && state.OriginEpoch != null) line += $" │ Epoch {state.OriginEpoch}";
            }
            line = line.Replace('\n', ' ');
            NodeHeader = line;
            if (!EnsureLayers()) return;
            int width = GameEngine.AlwaysOnTop_SubRaster.Width;
            if (line.Length > width) line = line.Substring(0, width);
            lock (GameEngine.DrawCollisionLock)
                headerLayer.WriteLine(line.PadRight(width, '¶'), 0, 0);
        }

        /// <summary>
        /// Shows a text in the header for a few seconds, after its title unless it starts with it.
        /// </summary>
        internal static void ShowNotice(string text, string title)
        {
            notice = (text, title, DateTime.UtcNow.AddSeconds(NoticeSeconds));
            UpdateHeader(lastState);
        }

        /// <summary>
        /// Clears the top line of the overlay.
        /// </summary>
        public static void BlankTopLine()
        {
            if (!EnsureLayers()) return;
            lock (GameEngine.DrawCollisionLock)
                foreach (var layer in new[] { headerLayer, menuLayer, mouseLayer })
                    layer.WriteLine(AsciiHelpers.GetFilledLine('¶', GameEngine.AlwaysOnTop_SubRaster.Width), 0, 0);
        }

        /// <summary>
        /// Clears the left column of the overlay.
        /// </summary>
        public static void BlankLeftLine()
        {
            if (!EnsureLayers()) return;
            lock (GameEngine.DrawCollisionLock)
                for (int y = 0; y < GameEngine.AlwaysOnTop_SubRaster.Height; y++)
                    foreach (var layer in new[] { headerLayer, menuLayer, mouseLayer })
                        layer.WriteChar('¶', 0, y);
        }

        /// <summary>
        /// Opens a control above the others; it takes the keys until it goes back. Opening the
        /// first one remembers the track playing, for the music tests to return to.
        /// </summary>
        public static void PushControl(IConsoleControl control)
        {
            lock (topLock)
            {
                if (controls.Count == 0) MusicLogic.TempReturn = MusicLogic.CurrentMusic;
                controls.Push(control);
                control.SetFocus();
            }
            Repaint();
        }

        /// <summary>
        /// Closes the top control.
        /// </summary>
        public static void GoBack()
        {
            lock (topLock)
            {
                if (controls.Count > 0) controls.Pop();
                if (controls.Count > 0) controls.Peek().SetFocus();
            }
            Repaint();
        }

        /// <summary>
        /// Sends a key to the open menu, or opens the options with Escape. True when the key was
        /// taken.
        /// </summary>
        public static bool SendKey(ConsoleKey key)
        {
            IConsoleControl top;
            lock (topLock) top = controls.Count > 0 ? controls.Peek() : null;
            if (top == null)
            {
                if (key != ConsoleKey.Escape) return false;
                SfxLogic.FireSfx("Menu_Action");
                PushControl(ColorControlsTemplates.MainOptions);
                return true;
            }
            top.SendKey(key);
            Repaint();
            return true;
        }

        static void Repaint()
        {
            if (!EnsureLayers()) return;
            IConsoleControl[] open;
            lock (topLock) open = controls.ToArray();
            lock (GameEngine.DrawCollisionLock)
            {
                menuLayer.SetTransparent();
                // Drawn bottom first, so the newest control is on top.
                for (int i = open.Length - 1; i >= 0; i--)
                    open[i].Paint(menuLayer);
            }
        }

        /// <summary>
        /// Runs each frame: moves the mouse cursor and keeps the header's timed parts current.
        /// </summary>
        public static void ProcessMouse()
        {
            if (notice != null && notice.Value.until <= DateTime.UtcNow)
            {
                notice = null;
                UpdateHeader(lastState);
            }
            else if (FlipFlopAllowed && GameEngine.Frame % 24 == 0)
                UpdateHeader(lastState);

            if (!MouseHelper.MouseEnabled || MouseHelper.MouseX < 0 || MouseHelper.MouseY < 0)
            {
                HideMouse();
                return;
            }
            var at = (MouseHelper.MouseX, MouseHelper.MouseY);
            if (mouseAt == at || !EnsureLayers()) return;
            lock (GameEngine.DrawCollisionLock)
            {
                mouseLayer.SetTransparent();
                mouseLayer.WriteChar(MouseHelper.MouseLeft == true ? '▓' : '█', at.Item1, at.Item2);
            }
            mouseAt = at;
        }

        public static void HideMouse()
        {
            if (mouseAt == null || !EnsureLayers()) return;
            lock (GameEngine.DrawCollisionLock)
                mouseLayer.SetTransparent();
            mouseAt = null;
        }
    }
}
