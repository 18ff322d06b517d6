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
            Call(loaded, "MainForm2_Load", null, EventArgs.Empty);
            loaded.LoadGlyph(file);

            Assert.Equal("TESTER", Field<TextBox>(loaded, "tbGlyphName").Text);
            Assert.Equal(raster, (string)Call(loaded, "RequestRaster"));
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
                NetCoreConnector.DefaultPort = Server.server.connector.Port;
                Call(form, "btnEnableServerEdit_Click", null, EventArgs.Empty);
                Call(form, "btnHotReload_Click", null, EventArgs.Empty);

                (string, Size)? glyph = null;
                for (int i = 0; i < 100 && glyph == null; i++)
                {
                    Thread.Sleep(50);
                    glyph = GlyphMachine.QueryGlyph("TESTER_SML");
                }
                Assert.NotNull(glyph);
                Assert.Equal(new Size(5, 3), glyph.Value.Item2);
                Assert.Contains(AsciiMapper.ByteAsciiChar(1), glyph.Value.Item1);
                Assert.NotNull(GlyphMachine.QueryGlyph("TESTER_PROFILE"));
            }
            finally
            {
                Thread.Sleep(100); // the update notice the Server queues after the glyph goes too
                NetCoreConnector.DefaultPort = port;
                form.client?.connector.Dispose();
                Server.server.connector.Dispose();
                ActionFactory.ClearTransactionQueue(true);
            }
        }

        /// <summary>
        /// An entity designer with one character (id 1) drawn in the middle row of its small glyph.
        /// </summary>
        static DesignFormEntity NewDrawnGlyph(string name)
        {
            if (!File.Exists(Path.Combine(Globals.tilesetsDir, "BaseTilesetConsole.png"))) new TextRender(true, null);
            var form = new DesignFormEntity();
            Call(form, "MainForm2_Load", null, EventArgs.Empty);
            Call(form, "btnSmall_Click", null, EventArgs.Empty);
            Call(form, "SelectCharacter", 1, 1, 0);
            form.HandlePanelClick(2, 1);
            Field<TextBox>(form, "tbGlyphName").Text = name;
            return form;
        }

        static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        static T Field<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }
}
