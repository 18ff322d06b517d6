using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace StepBack.Tests
{
    public class NerveTests
    {
        [Fact]
        public void NerveStartsTheNodesBesideIt()
        {
            // Nerve and its nodes are run from the folder that holds them, as the README says.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The 2 on the command line matches the two node processes waited for below.
            var start = new ProcessStartInfo("mono", "SERVER_Nerve.exe 2")
            {
                WorkingDirectory = bin,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                RedirectStandardError = true,
            };
            using (var nerve = Process.Start(start))
            {
                int[] nodes = new int[0];
                try
                {
                    var clock = Stopwatch.StartNew();
                    // Polls every 100 ms for up to 20 s until both children show.
                    while (nodes.Length < 2 && clock.ElapsedMilliseconds < 20000)
                    {
                        Thread.Sleep(100);
                        nodes = ToolTests.ChildrenOf(nerve.Id);
                    }
                    // If Nerve has died, its stderr becomes the failure message; otherwise the
                    // message is the count found.
                    Assert.True(nodes.Length == 2, nerve.HasExited ? nerve.StandardError.ReadToEnd() : "nodes: " + nodes.Length);
                    Assert.All(nodes, id => Assert.Contains("SERVER_Node.exe", File.ReadAllText($"/proc/{id}/cmdline")));
                }
                finally
                {
                    // The children are killed first, while Nerve still lives as their parent. Once
                    // it is gone they are reparented and ChildrenOf no longer finds them.
                    foreach (var id in ToolTests.ChildrenOf(nerve.Id)) Process.GetProcessById(id).Kill();
                    if (!nerve.HasExited) nerve.Kill();
                }
            }
        }
    }
}
