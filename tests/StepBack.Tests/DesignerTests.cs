using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GlyphDesign;
using RTCV.NetCore;
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class DesignerTests
    {
        [Fact]
        public void AGlyphSavedByTheEntityDesignerLoadsBackTheSame()
        {
            var file = Path.Combine(Globals.glyphDesignDir, "TESTER.gdm");
            var form = NewDrawnGlyph("TESTER");
            Call(form, "SaveGlyphAs", file);
            var raster = (string)Call(form, "RequestRaster");

            var loaded = new DesignFormEntity();
            // The form is never shown, so its Load handler is called directly.
            Call(loaded, "MainForm2_Load", null, EventArgs.Empty);
            loaded.LoadGlyph(file);

            Assert.Equal("TESTER", Field<TextBox>(loaded, "tbGlyphName").Text);
            Assert.Equal(raster, (string)Call(loaded, "RequestRaster"));
            // The character with id 1 drawn by NewDrawnGlyph is in the saved raster.
            Assert.Contains(AsciiMapper.ByteAsciiChar(1), raster);
        }

        [Fact]
        public void AGlyphPushedFromTheEntityDesignerIsHandledByTheGameServer()
        {
            int port = NetCoreConnector.DefaultPort;
            NetCoreConnector.DefaultPort = 0; // the game's Server takes a free loopback port
            new Server();
            var form = NewDrawnGlyph("tester");
            try
            {
                GlyphMachine.InitCache();
                ActionFactory.ClearTransactionQueue(true);
                // The designer's client is pointed at the port the Server actually took.
                NetCoreConnector.DefaultPort = Server.server.connector.Port;
                Call(form, "btnEnableServerEdit_Click", null, EventArgs.Empty);
                Call(form, "btnHotReload_Click", null, EventArgs.Empty);

                (string, Size)? glyph = null;
                // Polls for up to 100 × 50 ms = 5 s, because the push is handled off this thread.
                for (int i = 0; i < 100 && glyph == null; i++)
                {
                    Thread.Sleep(50);
                    // The name typed as "tester" comes through uppercased, as TESTER_SML.
                    glyph = GlyphMachine.QueryGlyph("TESTER_SML");
                }
                Assert.NotNull(glyph);
                // The small glyph is 5 wide and 3 high.
                Assert.Equal(new Size(5, 3), glyph.Value.Item2);
                Assert.Contains(AsciiMapper.ByteAsciiChar(1), glyph.Value.Item1);
                Assert.NotNull(GlyphMachine.QueryGlyph("TESTER_PROFILE"));
            }
            finally
            {
                Thread.Sleep(100); // the update notice the Server queues after the glyph goes too
                NetCoreConnector.DefaultPort = port;
                // The client is null if the designer never connected.
                form.client?.connector.Dispose();
                Server.server.connector.Dispose();
                ActionFactory.ClearTransactionQueue(true);
            }
        }

        [Fact]
        public void AMapNetworkSavedByTheMapDesignerLoadsBackTheSame()
        {
            var file = Path.Combine(Globals.dataDir, "TESTER.mma");
            var form = NewDrawnNetwork();
            Call(form, "SaveNetworkAs", file);

            var loaded = new DesignFormMap();
            Call(loaded, "MainForm_Load", null, EventArgs.Empty);
            loaded.LoadNetwork(file);

            var maps = Field<MapDesignModel>(loaded, "Model").Maps;
            Assert.Equal("TESTER", Field<TextBox>(loaded, "tbNetworkName").Text);
            Assert.Equal(Field<MapDesignModel>(form, "Model").Maps, maps);
            // The maps are indexed [row][column], so the click at (3, 2) lands in [2][3].
            Assert.Equal('.', maps["0_0"][2][3]);
            Assert.Equal('S', maps["1_0"][5][5]);
        }

        [Fact]
        public void AMapNetworkPushedFromTheMapDesignerStartsItsRunInTheGame()
        {
            int port = NetCoreConnector.DefaultPort;
            NetCoreConnector.DefaultPort = 0; // the game's Server takes a free loopback port
            new Server();
            var form = NewDrawnNetwork();
            try
            {
                GlyphMachine.InitCache();
                ActionFactory.ClearTransactionQueue(true);
                CavernWorkFlow.ResetWorkFlow();
                NetCoreConnector.DefaultPort = Server.server.connector.Port;
                Call(form, "btnEnableServerEdit_Click", null, EventArgs.Empty);
                Call(form, "btnLoadMap_Click", null, EventArgs.Empty);

                // Waits up to 5 s for the pushed network to reach a checkpoint.
                for (int i = 0; i < 100 && CavernWorkFlow.lastCheckpoint == null; i++) Thread.Sleep(50);
                // The network "tester" arrives as the entry point TESTTESTER.
                Assert.Equal("TESTTESTER", CavernWorkFlow.lastCheckpoint?.entryPoint);
                Assert.Equal("MP_CavernRun", CavernWorkFlow.lastCheckpoint.microprogram);
                Assert.True(CavernWorkFlow.hasDash && CavernWorkFlow.hasSword && CavernWorkFlow.hasBomb);
                var room = GlyphMachine.QueryGlyph("TESTTESTER_1_0");
                // Each room glyph is 48 × 14, with the stone from the click at (5, 5).
                Assert.Equal(new Size(48, 14), room.Value.Item2);
                Assert.Equal('S', room.Value.Item1.Get2DCharArray()[5][5]);
            }
            finally
            {
                NetCoreConnector.DefaultPort = port;
                form.client?.connector.Dispose();
                Server.server.connector.Dispose();
                ActionFactory.ClearTransactionQueue(true); // the run waits for a game loop that is not there
                CavernWorkFlow.ResetWorkFlow();
                // This is cleared so later tests do not start inside a cavern.
                CavernWorkFlow.IsInCavern = false;
                GlyphMachine.ClearTemp();
            }
        }

        /// <summary>
        /// An entity designer with one character (id 1) drawn in the middle row of its small glyph.
        /// </summary>
        static DesignFormEntity NewDrawnGlyph(string name)
        {
            // The designers need the console tileset image, and TextRender is built only when that
            // image is missing.
            if (!File.Exists(Path.Combine(Globals.tilesetsDir, "BaseTilesetConsole.png"))) new TextRender(true, null);
            var form = new DesignFormEntity();
            Call(form, "MainForm2_Load", null, EventArgs.Empty);
            Call(form, "btnSmall_Click", null, EventArgs.Empty);
            Call(form, "SelectCharacter", 1, 1, 0);
            // Row 1 is the middle row of the 3-high small glyph.
            form.HandlePanelClick(2, 1);
            Field<TextBox>(form, "tbGlyphName").Text = name;
            return form;
        }

        /// <summary>
        /// A map designer with a new network TESTER of two rooms: a coin painted in 0_0 and a stone
        /// in 1_0.
        /// </summary>
        static DesignFormMap NewDrawnNetwork()
        {
            if (!File.Exists(Path.Combine(Globals.tilesetsDir, "BaseTilesetConsole.png"))) new TextRender(true, null);
            var form = new DesignFormMap();
            Call(form, "MainForm_Load", null, EventArgs.Empty);
            Call(form, "btnNewMap_Click", null, EventArgs.Empty);
            Field<TextBox>(form, "tbNetworkName").Text = "tester";
            Call(form, "btnNewMapLocation_Click", null, EventArgs.Empty);
            Call(form, "BrushSelect", Field<Panel>(form, "pnCoin"), EventArgs.Empty);
            form.HandlePanelClick(3, 2);
            Call(form, "btnGotoRight_Click", null, EventArgs.Empty);
            Call(form, "btnNewMapLocation_Click", null, EventArgs.Empty);
            Call(form, "BrushSelect", Field<Panel>(form, "pnStone"), EventArgs.Empty);
            form.HandlePanelClick(5, 5);
            return form;
        }

        /// <summary>
        /// A renamed or missing method gives null here and fails with NullReferenceException at run
        /// time.
        /// </summary>
        static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>
        /// Only instance fields that are not public are found.
        /// </summary>
        static T Field<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }
}
