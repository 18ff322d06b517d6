using System.Diagnostics;
using System.Threading;
using RTCV.NetCore;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class ServerTests
    {
        private class Designer : IMessageReceiver
        {
            public void OnMessageReceived(NetCoreEventArgs e) { }
        }

        [Fact]
        public void AMessageFromADesignerReachesTheGame()
        {
            // Port 0 lets the system pick a free port; the designer connects to the port the
            // server actually got.
            NetCoreConnector.DefaultPort = 0;
            Server.Run();
            // hasDash is static, so its value is kept here and restored in finally.
            bool before = CavernWorkFlow.hasDash;
            CavernWorkFlow.hasDash = false;
            try
            {
                using (var designer = NetCoreConnector.Connect(new Designer(), Server.server.connector.Port))
                {
                    designer.SendMessage("StepBack_SetCavernFlag", "DASH");
                    var clock = Stopwatch.StartNew();
                    while (!CavernWorkFlow.hasDash && clock.ElapsedMilliseconds < 5000) Thread.Sleep(20);
                }
                Assert.True(CavernWorkFlow.hasDash);
            }
            finally
            {
                CavernWorkFlow.hasDash = before;
            }
        }
    }
}
