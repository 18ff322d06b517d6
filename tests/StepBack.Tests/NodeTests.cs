using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace StepBack.Tests
{
    public class NodeTests
    {
        [Fact]
        public void NodeStepsSavesLoadsAndExits()
        {
            // A temp working folder: the node keeps its DATA (session, status) beside where it runs.
            string work = Path.Combine(Path.GetTempPath(), "nodetest-" + Guid.NewGuid());
            Directory.CreateDirectory(work);
            // The path is quoted so a build folder with spaces stays one argument.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SERVER_Node.exe") + "\"")
            {
                WorkingDirectory = work,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            // The read callback queues output lines and WaitFor takes them in order, dropping
            // lines before the match.
            var lines = new BlockingCollection<string>();
            var node = Process.Start(start);
            // The handler is attached before BeginOutputReadLine so no line is missed.
            node.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            node.BeginOutputReadLine();
            try
            {
                string WaitFor(string text)
                {
                    // The 30 s limit is per line, not for the whole search.
                    while (lines.TryTake(out var line, TimeSpan.FromSeconds(30)))
                        if (line.Contains(text)) return line;
                    throw new Xunit.Sdk.XunitException("no " + text);
                }
                // STOP is answered by STOPPED, then the header with the steps of the simulation.
                int Steps()
                {
                    node.StandardInput.WriteLine("STOP");
                    WaitFor("STOPPED");
                    return int.Parse(Regex.Match(WaitFor("Steps"), @"Steps (\d+)").Groups[1].Value);
                }
                void Run(int steps)
                {
                    node.StandardInput.WriteLine(steps);
                    WaitFor("TARGET EPOCH REACHED");
                }

                node.StandardInput.WriteLine("NEW");
                WaitFor("NEW SIM GENERATED");
                Run(20);
                int saved = Steps();
                node.StandardInput.WriteLine("SAVE");
                WaitFor("SAVED");
                Run(20);
                Assert.Equal(saved + 20, Steps());
                // With s saved after the first 20 steps, 20 more give s + 20. LOAD goes back to s,
                // and one more step gives s + 1.
                node.StandardInput.WriteLine("LOAD");
                WaitFor("LOADED");
                Run(1);
                node.StandardInput.WriteLine("FOO"); // an unknown word is passed over
                Assert.Equal(saved + 1, Steps());

                // The status line for Nerve: world|state|epoch|transactions|actions|seed.
                var status = File.ReadAllText(Path.Combine(work, "DATA", "NODE", "STATUS", node.Id + ".out")).Split('|');
                Assert.Equal(6, status.Length);

                node.StandardInput.WriteLine("EXIT");
                // EXIT must end the process within 10 s.
                Assert.True(node.WaitForExit(10000));
            }
            finally
            {
                if (!node.HasExited) node.Kill();
                node.Dispose();
                Directory.Delete(work, true);
            }
        }
    }
}
