/*
 * Launches a set of node processes and shows a status table built from their status files. Run
 * starts up to maxNodes child processes with redirected standard streams. Then, every four
 * seconds, it rereads the *.out files in Globals.nodeStatusDir and redraws the table from the
 * console's top-left corner. Up to 20 files are printed one row each; with more, AggregateNodes
 * folds them all into a HIGH and a LOW summary line.
 */
using System.Diagnostics;
using System.Linq;
using StepBack;
using StepBack.Helpers;

namespace StepBackNerveLib;

public static class Nerve
{
    /// <summary>
    /// Holds only the processes whose Start returned true; MinimizeWindow is applied to each of
    /// them once, right after launch.
    /// </summary>
    public static volatile List<Process> processes = new List<Process>();

    public static void Run(string[] args, bool isWindows)
    {
        Console.Clear();
        int maxNodes = 20;
        // The first argument replaces the default of 20 nodes; int.Parse throws if it is not a
        // whole number.
        if (args!=null && args.Length > 0) maxNodes = int.Parse(args[0]);
        // Old status files are removed first, so the table shows only files written after this
        // start.
        var files = Directory.GetFiles(Globals.nodeStatusDir, "*.out");
        foreach (var file in files) File.Delete(file);

        for (int i = 0; i < maxNodes; i++)
        {
            var process = new Process();
            process.StartInfo = new ProcessStartInfo();
            if (isWindows)
            {
                process.StartInfo.FileName = "SERVER_Node.exe";
                // The words new and start are passed to each child, matching the NEW and START
                // commands of the node command loop.
                process.StartInfo.Arguments = $"new start";
                process.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
            }
		    else
            {
                process.StartInfo.FileName = "dotnet";
                process.StartInfo.Arguments = $"LINUX_Node.dll new start";
            }
            // net48 starts through the shell unless told otherwise, and the shell cannot redirect.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = true;
            process.OutputDataReceived += Process_OutputDataReceived;
            var started = process.Start();
            if (started)
            {
                processes.Add(process);
            }
        }

        foreach (var process in processes)
        {
            MinimizeWindow(process.MainWindowHandle);
        }
            
        // Remembers the last text read from each status file, so a read that throws keeps showing
        // the previous text, or an empty row if no read has succeeded yet.
        var fileLast = new Dictionary<string, string>();
        while (true)
        {
            // The screen is redrawn in place rather than cleared, so the blank padding rows
            // overwrite whatever a longer previous frame left below.
            Console.SetCursorPosition(0,0);
            Console.WriteLine($"StepBack Nerve : [max {maxNodes} nodes]");
            Console.WriteLine("------------------------------------------------------------------------------------------------------");
            var files2 = Directory.GetFiles(Globals.nodeStatusDir, "*.out");
            
            var files3 = new List<string>();
            foreach (var f in files2)
            {
                try
                {
                    if (!fileLast.ContainsKey(f)) fileLast[f] = "";
                    string txt = File.ReadAllText(f);
                    fileLast[f] = txt;
                }
                catch (Exception)
                {

                }
                files3.Add(fileLast[f]);
            }
            
            // With up to 20 files, each gets one row, followed by 20 minus that count blank rows
            // so the area stays 20 rows tall; for example, 17 files give 3 blank rows.
            if ((files3).Count < 21)
            {
                foreach (var f in files3) Console.WriteLine(f);
                for (int i = 0; i < 20 - files2.Length; i++)
                    {
                        Console.WriteLine("                                                                                                      ");
                    }
                Console.WriteLine("------------------------------------------------------------------------------------------------------");
            
            }
            else
            {
                // Past 20 files, the rows are replaced by the two aggregate lines plus 18 blank
                // rows.
                var filesShown = files3.ToArray();

                Console.WriteLine(" HIGH \u00AD> " + AggregateNodes(filesShown));
                Console.WriteLine(" LOW  \u00AD> " + AggregateNodes(filesShown, false));

                Console.WriteLine("------------------------------------------------------------------------------------------------------");

                for (int i = 0; i < 18; i++)
                {
                    Console.WriteLine("                                                                                                      ");
                }

            }

            Thread.Sleep(4000); 
        }
    }

    public static void MinimizeWindow(IntPtr hwnd)
    {
        if (WindowsHandler.UseWindows)
            WindowsHandler.ShowWindow(hwnd, 6);
    }

    /// <summary>
    /// Each status text is split on '|', and texts with fewer than six fields are skipped. Field 0
    /// becomes a count of worlds, field 1 is dropped, and fields 2 to 5 each show the greatest or
    /// least value among all nodes. Values are ordered as strings, not numbers, so "9" ranks above
    /// "10". For example, three nodes give " 3 Worlds |a|b|c|d".
    /// </summary>
    private static string AggregateNodes(string[] lines, bool high = true)
    {
        string safeLine = "";
        int linesPerNode = 6;
        List<string>[] aggregateLines = new List<string>[linesPerNode]; //Create new stack of Lines
        for (int j = 0; j < linesPerNode; j++)
        {
            aggregateLines[j] = new List<string>();
        }
	
        foreach (var file in lines)
        {
            if (string.IsNullOrEmpty(file)) continue;
            var st = file.Split('|');
            if (st.Length<linesPerNode) continue;
            for (int j = 0; j < linesPerNode; j++)
            {
                aggregateLines[j].Add(st[j]); //Add the Lines to the Stack
            }
        }

        // No text had six fields, for example while every node is still starting, so a placeholder
        // is returned.
        if (aggregateLines[0].Count == 0) return "Loading Aggregate...";
        for (int j = 0; j < linesPerNode; j++)
        {
            // The separator after field 0 is appended before field 1 is skipped, so no empty field
            // appears between them.
            if (j == 1)
                continue; //Skip the nerve amount

            if (j == 0)
                safeLine += $" {aggregateLines[0].Count} Worlds ";
            else
            {
                if (high)
                    safeLine += aggregateLines[j].OrderBy(x => x).LastOrDefault();
                else safeLine += aggregateLines[j].OrderBy(x => x).FirstOrDefault();
            }

            if (j < linesPerNode - 1)
                safeLine += "|";
        }
	
        return safeLine;
    }

    private static void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
    }
}
