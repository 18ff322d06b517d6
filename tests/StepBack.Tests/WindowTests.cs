using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace StepBack.Tests
{
    /// <summary>
    /// StepBack.exe's licence check: a start without DATA/serial.key runs in a child process.
    /// </summary>
    [Collection("Engine")]
    public class WindowTests
    {
        // The build folder (the test runner loads this assembly from a shadow copy).
        static readonly string bin = Path.GetDirectoryName(new Uri(typeof(WindowTests).Assembly.CodeBase).LocalPath);

        static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "WindowTests." + name + "." + Process.GetCurrentProcess().Id);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Starts mono (under xvfb-run when xvfb is set) in dir, collects what it prints, and
        /// returns once it exits or the seconds run out (then it is killed).
        /// </summary>
        static (Process process, StringBuilder output) Start(string dir, bool xvfb, string arguments, string proxy = null)
        {
            var psi = new ProcessStartInfo(xvfb ? "xvfb-run" : "mono", (xvfb ? "-a mono " : "") + arguments)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
            };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
            if (proxy != null) psi.EnvironmentVariables["http_proxy"] = proxy;
            var output = new StringBuilder();
            var process = new Process { StartInfo = psi };
            DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return (process, output);
        }

        static string Finish(Process process, StringBuilder output, int seconds)
        {
            if (!process.WaitForExit(seconds * 1000)) process.Kill();
            process.WaitForExit();
            lock (output) return output.ToString();
        }

        [Fact]
        public void WithoutAKeyTheStartRunsTheUnlockToolAndStops()
        {
            string dir = NewFolder("licence");
            try
            {
                // The unlock tool, which is not part of this source, is stood in for by a script
                // that leaves a mark.
                string unlock = Path.Combine(dir, "UnlockOnline.exe");
                File.WriteAllText(unlock, "#!/bin/sh\necho started > unlock_started.txt\n");
                Process.Start("chmod", "+x \"" + unlock + "\"").WaitForExit();

                var (process, output) = Start(dir, false, "\"" + Path.Combine(bin, "StepBack.exe") + "\" classic");
                string printed = Finish(process, output, 30);

                Assert.Equal(255, process.ExitCode);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(dir, "unlock_started.txt")), 5000));
                // The engine never started: it printed nothing and made none of its folders.
                Assert.DoesNotContain("[StepBack Engine]", printed);
                Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "DATA")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
