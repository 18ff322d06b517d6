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
            string dir = Path.Combine(Path.GetTempPath(), "UpdatePullTests." + Process.GetCurrentProcess().Id);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            string game = Directory.CreateDirectory(Path.Combine(dir, "game")).FullName;
            string served = Directory.CreateDirectory(Path.Combine(dir, "served", "UPDATE")).FullName;
            File.WriteAllText(Path.Combine(game, "version.txt"), "5");
            MakePatch(dir, served, "EDv5to6.zip", ("version.txt", "6"), ("readme.txt", "patch one"));
            MakePatch(dir, served, "EDv6to7.zip", ("version.txt", "7"), (Path.Combine("DATA", "new.txt"), "patch two"));
            File.WriteAllText(Path.Combine(served, "version.php"), "EDv5to6.zip|EDv6to7.zip");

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
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
                using (var tool = Process.Start(start))
                {
                    // The output is a few lines, well within the pipe's buffer, so it is read at the end.
                    if (!tool.WaitForExit(60000)) tool.Kill();
                    string output = tool.StandardOutput.ReadToEnd();
                    Assert.Contains("> 2 patches to install", output);
                    Assert.Contains("Installed all available patches", output);
                }
                Assert.Equal("7", File.ReadAllText(Path.Combine(game, "version.txt")));
                Assert.Equal("patch one", File.ReadAllText(Path.Combine(game, "readme.txt")));
                Assert.Equal("patch two", File.ReadAllText(Path.Combine(game, "DATA", "new.txt")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(dir, true);
            }
        }

        private static void MakePatch(string dir, string served, string name, params (string path, string text)[] files)
        {
            string content = Path.Combine(dir, name);
            foreach (var (path, text) in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(content, path)));
                File.WriteAllText(Path.Combine(content, path), text);
            }
            ZipFile.CreateFromDirectory(content, Path.Combine(served, name));
        }
    }
}
