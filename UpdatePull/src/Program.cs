/*
 * Updates a StepBack install in place by replaying numbered single-step patch archives. Main waits
 * until every StepBack.exe process has exited, then reads the local version from version.txt and
 * fetches a pipe-separated build list from the server's STAGING or UPDATE folder. It takes the
 * last entry's target version and builds one "EDv{n}to{n+1}.zip" name per missing step. UpdatePick
 * handles each name in order: it resets an app-data work folder, downloads and extracts the
 * archive there, and copies the result over the current directory through CopyDirectory. The
 * ToolConfig filled in by Main carries the work paths and server folder to every UpdatePick call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.IO.Compression;

namespace UpdatePull
{
    public class Program
    {
        /// <summary>
        /// Holds the paths Main computes once and UpdatePick reuses for every patch; appDataWork is
        /// the parent of both Temp_Dir and Download_Dir.
        /// </summary>
        private struct ToolConfig
        {
            public string appDataWork;
            public string Temp_Dir;
            public string Download_Dir;
            public string webserverUpdateFolder;
        };

        static void Main(string[] args)
        {
            Console.WriteLine("======================================");
            Console.WriteLine("StepBack Engine Updater");
            Console.WriteLine("======================================");
            Console.WriteLine("");

            // wait for SB to close
            WaitForAppClose("StepBack.exe");
            Console.WriteLine("All instances of StepBack.exe are closed");
            Console.WriteLine("");

            ToolConfig workConfig = new ToolConfig();
            string registry_AppDataFolder = @"ED_Temp";
            string webUpdateAddress = @"http://update-server.example";
            
            string path = Directory.GetCurrentDirectory();
            string flagPath = Path.Combine(path, "DATA", "FLAGS", "STAGING");
            // The mere presence of the DATA/FLAGS/STAGING file switches both the build list and
            // the patch downloads to the STAGING server folder.
            string updatetype = File.Exists(flagPath) ? "STAGING" : "UPDATE";

            workConfig.webserverUpdateFolder = webUpdateAddress + "/" + updatetype + "/";
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var appDataFolder = Path.Combine(appData, registry_AppDataFolder);
            workConfig.appDataWork = Path.Combine(appDataFolder);
            workConfig.Download_Dir = Path.Combine(appDataFolder, "Download_Dir");
            workConfig.Temp_Dir = Path.Combine(appDataFolder, "Temp_Dir");
            string versionText = File.ReadAllText(Path.Combine(path, "version.txt"));

            Console.WriteLine("Fetching available update files");
            // Only the last entry of the split list is used to find the newest version.
            List<string> build_ids = new WebClient().DownloadString(webUpdateAddress + "/" + updatetype + "/version.php").Split("|", StringSplitOptions.None).ToList();
            string latestBuild = build_ids.LastOrDefault();

            if (latestBuild == null)
            {
                Console.WriteLine("> No latest version found");
                Console.WriteLine("");
                Console.WriteLine("-- PRESS ENTER TO RETURN TO GAME --");
                Console.ReadLine();
                Process.Start(new ProcessStartInfo() { FileName = "StepBack.exe", WorkingDirectory = Directory.GetCurrentDirectory(), UseShellExecute = false });
            }
            else
            {
                // Convert.ToInt32 throws a FormatException if version.txt does not hold an
                // integer, which ends the updater before anything is downloaded.
                int currentVersion = Convert.ToInt32(versionText);
                int latestVersion;
                if (latestBuild.Contains("to"))
                {
                    // Example: "EDv5to7.zip" loses "EDv" and ".zip" to give "5to7", which splits
                    // on "to" into ["5","7"], so latestVersion is 7.
                    string[] versions = latestBuild.Replace("EDv", "").Replace(".zip", "").Split("to", StringSplitOptions.None);
                    latestVersion = Convert.ToInt32(versions[1]);
                }
                else
                {
                    latestVersion = Convert.ToInt32(latestBuild.Replace("EDv", "").Replace(".zip", ""));
                }

                // Only exact equality counts as up to date; a local version above the latest
                // yields zero patches below, and the cleanup tool is still launched.
                if (currentVersion == latestVersion)
                {
                    Console.WriteLine("> Already up to date");
                    Console.WriteLine("");
                    Console.WriteLine("-- PRESS ENTER TO RETURN TO GAME --");
                    Console.ReadLine();
                    Process.Start(new ProcessStartInfo() { FileName = "StepBack.exe", WorkingDirectory = Directory.GetCurrentDirectory(), UseShellExecute = false });
                }
                else
                {
                    List<string> patches = new List<string>();
                    // Example: current 5 and latest 7 give EDv5to6.zip then EDv6to7.zip, so each
                    // patch assumes the previous one is already applied.
                    for (int version = currentVersion; version < latestVersion; version++)
                    {
                        patches.Add("EDv" + version + "to" + (version + 1) + ".zip");
                    }
                    Console.WriteLine("> " + patches.Count + " patches to install");
                    Console.WriteLine("");

                    for (int i = 0; i < patches.Count; i++)
                    {
                        Console.WriteLine("Installing Patch " + (i + 1) + " or " + patches.Count);
                        // Patches must be applied in list order, since each one is built against
                        // the version the previous one produced.
                        UpdatePick(patches[i], ref workConfig);
                    }

                    Console.WriteLine("Installed all available patches");
                    Process.Start(new ProcessStartInfo() { FileName = "TOOL_UpdateCleanRun.exe", WorkingDirectory = Directory.GetCurrentDirectory() });
                }
            }
        }

        static void UpdatePick (string updateID, ref ToolConfig workConfig)
        {
            // Wiping the whole work folder first leaves Temp_Dir empty, so the extraction below
            // does not fail on files left by the previous patch, and files from one patch are
            // never copied again with the next.
            if (Directory.Exists(workConfig.appDataWork))
                Directory.Delete(workConfig.appDataWork, true);

            Directory.CreateDirectory(workConfig.appDataWork);
            Directory.CreateDirectory(workConfig.Temp_Dir);
            Directory.CreateDirectory(workConfig.Download_Dir);

            Console.WriteLine("> Downloading " + updateID);
            string downloadFilePath = Path.Combine(workConfig.Download_Dir, "update.zip");
            WebClient client = new WebClient();
            client.DownloadFile(workConfig.webserverUpdateFolder + updateID, downloadFilePath);

            Console.WriteLine("> Extracting " + updateID);
            // The archive is extracted as a whole before any copying, so a corrupt archive stops
            // the run before the install folder is touched.
            ZipFile.ExtractToDirectory(downloadFilePath, workConfig.Temp_Dir);

            Console.WriteLine("> Installing " + updateID);
            string installDir = Directory.GetCurrentDirectory();
            // Patch contents overwrite files in the current working directory, so the updater must
            // be started from the install folder.
            CopyDirectory(workConfig.Temp_Dir, installDir);
            Console.WriteLine("> Done");
            Console.WriteLine("");
        }

        /// <summary>
        /// Recursively mirrors the source tree into the destination, creating missing folders and
        /// overwriting existing files.
        /// </summary>
        private static void CopyDirectory(string sourceDirName, string destDirName)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                try
                {
                    file.CopyTo(tempPath, true);
                    Console.WriteLine("> Copied " + file.Name);
                }
                catch
                {
                    // If the overwrite throws for any reason, such as the target file being in
                    // use, the file is written next to it with a ".new" suffix instead.
                    file.CopyTo(tempPath + ".new", true);
                    Console.WriteLine("> Copied " + file.Name + " with .new");
                }
            }

            foreach (DirectoryInfo subdir in dirs)
            {
                string temppath = Path.Combine(destDirName, subdir.Name);
                // Recursion repeats the same overwrite-or-".new" rule at every depth of the tree.
                CopyDirectory(subdir.FullName, temppath);
            }
        }

        /// <summary>
        /// Blocks until no process with the given executable name is running.
        /// </summary>
        internal static void WaitForAppClose(string name)
        {
            // Process lookup matches names without the ".exe" extension, so it is stripped first.
            string processName = Path.GetFileNameWithoutExtension(name);
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length == 0)
                return;
            while (processes.Length != 0)
            {
                Process process = processes[0];
                Console.WriteLine(string.Format("Waiting for {0} PID {1} to close", name, process.Id));
                process.WaitForExit();
                // The process list is queried again after each exit, so instances started while
                // waiting are also waited for.
                processes = Process.GetProcessesByName(processName);
            }
            Console.WriteLine("> Done");
            Console.WriteLine("");
        }
    }
}
