using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace StepBack.Tests
{
    public class UpdatePullTests
    {
        [Fact]
        public void InstallsEveryPatchFromTheLocalVersionToTheLatest()
        {
            // Named by process id and wiped first, so nothing left by an earlier run with the same
            // id mixes in.
            string dir = Path.Combine(Path.GetTempPath(), "UpdatePullTests." + Process.GetCurrentProcess().Id);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            string game = Directory.CreateDirectory(Path.Combine(dir, "game")).FullName;
            string served = Directory.CreateDirectory(Path.Combine(dir, "served", "UPDATE")).FullName;
            // The game starts at version 5, and the two patches chain 5 to 6 to 7.
            File.WriteAllText(Path.Combine(game, "version.txt"), "5");
            MakePatch(dir, served, "EDv5to6.zip", ("version.txt", "6"), ("readme.txt", "patch one"));
            MakePatch(dir, served, "EDv6to7.zip", ("version.txt", "7"), (Path.Combine("DATA", "new.txt"), "patch two"));
            // version.php lists the patch names in install order, separated by '|'.
            File.WriteAllText(Path.Combine(served, "version.php"), "EDv5to6.zip|EDv6to7.zip");

            // With port 0 the server picks its port, which is read back from server.Port.
            var server = new UpdateServer.UpdateServer(Path.Combine(dir, "served"), 0);
            server.Start();
            try
            {
                var start = new ProcessStartInfo("mono", "\"" + typeof(UpdatePull.Program).Assembly.Location + "\"")
                {
                    WorkingDirectory = game,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                };
                // The setting that points update-server.example at the stand-in on this machine.
                start.EnvironmentVariables["http_proxy"] = "http://localhost:" + server.Port;
                // The tool's config folder is inside dir, which is deleted at the end.
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
                using (var tool = Process.Start(start))
                {
                    // The output is a few lines, well within the pipe's buffer, so it is read at the end.
                    if (!tool.WaitForExit(60000)) tool.Kill();
                    string output = tool.StandardOutput.ReadToEnd();
                    Assert.Contains("> 2 patches to install", output);
                    Assert.Contains("Installed all available patches", output);
                }
                // version.txt ends at 7 because the second patch's copy was written over the
                // first's.
                Assert.Equal("7", File.ReadAllText(Path.Combine(game, "version.txt")));
                // The first patch's readme.txt is still there after the second.
                Assert.Equal("patch one", File.ReadAllText(Path.Combine(game, "readme.txt")));
                Assert.Equal("patch two", File.ReadAllText(Path.Combine(game, "DATA", "new.txt")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The programs in bin/ start their siblings by name from the working folder (TOOL_UpdatePull
        /// with UseShellExecute = false, which under Mono needs the sibling's run bit). Up to date
        /// with the game's version.txt, the updater returns to the game on Enter by starting
        /// StepBack.exe, which then stops at the licence check.
        /// </summary>
        [Fact]
        public void AnUpToDateUpdaterInTheBuildFolderStartsTheGameOnEnter()
        {
            // The build folder of the test assembly, where the sibling programs sit.
            string bin = Path.GetDirectoryName(new Uri(typeof(UpdatePullTests).Assembly.CodeBase).LocalPath);
            string served = Path.Combine(Path.GetTempPath(), "UpdatePullTests.served." + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(Path.Combine(served, "UPDATE"));
            File.WriteAllText(Path.Combine(served, "UPDATE", "version.php"), "EDv" + StepBack.Game.GameEngine.Version + ".zip");

            var server = new UpdateServer.UpdateServer(served, 0);
            server.Start();
            try
            {
                var start = new ProcessStartInfo("mono", "TOOL_UpdatePull.exe")
                {
                    WorkingDirectory = bin,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                };
                start.EnvironmentVariables["http_proxy"] = "http://localhost:" + server.Port;
                using (var tool = Process.Start(start))
                {
                    string line;
                    // Reads until the Enter prompt. A null means the output ended without it, and
                    // the assert below fails.
                    while ((line = tool.StandardOutput.ReadLine()) != null && line != "-- PRESS ENTER TO RETURN TO GAME --") { }
                    Assert.NotNull(line);
                    tool.StandardInput.WriteLine();
                    if (!tool.WaitForExit(30000)) tool.Kill();
                    // The game it started keeps the output open, so the rest is not read.
                    Assert.Equal(0, tool.ExitCode);
                }
            }
            finally
            {
                server.Stop();
                Directory.Delete(served, true);
            }
        }

        private static void MakePatch(string dir, string served, string name, params (string path, string text)[] files)
        {
            // Each patch's files are laid out under dir in a folder named after the zip, then
            // zipped into served.
            string content = Path.Combine(dir, name);
            foreach (var (path, text) in files)
            {
                // Makes the parent folders for nested paths such as DATA/new.txt.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(content, path)));
                File.WriteAllText(Path.Combine(content, path), text);
            }
            ZipFile.CreateFromDirectory(content, Path.Combine(served, name));
        }
    }
}
