/*
 * Runs a headless simulation node and drives it from a text command loop. It sets Program and
 * audio flags that turn off rendering, key repeat and sound, calls Program.Run, then loops forever
 * printing AlwaysOnTop.NodeHeader and a prompt. Each pass takes one command, first from the
 * remaining args and then from standard input. Most commands only flip shared Program fields such
 * as nodeRunning, unlockNodeLimiter and targetEpoch. LOAD, SAVE and HOOK clear nodeRunning and
 * sleep before touching the state. The method returns only on EXIT, QUIT or a failed HOOK.
 */
using StepBack;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Management;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack;

public static class Node
{
    public static void Run(string[] args, bool isWindows)
    {
        Program.headless = true;
        Program.minimalRender = true;
        Program.legacyRender = true;
        Program.neverRepeatKeys = true;
        Program.outputStatusToNerve = true;
        Program.enhanceConsole = false;
        Globals.Flags.EvaluateRepeatingKeys = false;
        MusicLogic.MusicEnabled = false;
        SfxLogic.SfxEnabled = false;
        Program.Run();

        Console.WriteLine("StepBack Node v127 running");
        Console.WriteLine("-------------------------------------------");

        while (true)
        {
            Console.WriteLine(AlwaysOnTop.NodeHeader);
            Console.Write("> ");

            string line = "";

            // Arguments are used one per pass, front first, as if typed at the prompt; for
            // example, args {"new", "start"} run NEW and then START before the first ReadLine.
            if (args.Length > 0)
            {
                line = args[0];
                var copy = args.ToList();
                copy.RemoveAt(0);
                args = copy.ToArray();
            }
            else
            {
                line = Console.ReadLine();
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);
            }

            // ReadLine returns null at end of input. The loop then waits without prompting again and
            // never exits on its own.
            if (line != null)
            {
                // Input is upper-cased and trimmed, so commands are case-insensitive, and only the
                // first space-separated word picks the case. An empty line gives an empty first
                // word, which falls to default and does nothing.
                var text = line.ToUpper().Trim();
                var words = text.Split(' ');

                switch (words[0])
                {
                    case "HELP":
                        Console.WriteLine("\r\nStepBack Node Commands\r\n------------------------\r\nSTOP ...... Stops the simulation\r\nSTART ..... Starts the simulation\r\nLOAD ...... Loads the simulation\r\nSAVE ...... Saves the simulation\r\n[int] ..... Runs the simulation for X Steps\r\nUNLOCK .... Removes the speed cap\r\nLOCK ...... Enables the speed cap (apx. 90WT/s)\r\nCLEAR ..... Clears the terminal screen\r\nEXIT ...... Exits the node process\r\n");
                        break;

                    case "START":
                        Program.nodeRunning = true;
                        Console.WriteLine("STARTED");
                        break;

                    case "STOP":
                        Program.nodeRunning = false;
                        Console.WriteLine("STOPPED");
                        break;
                        
                    // HOOK pauses the node and empties the tokens directory. It then, 32 times,
                    // picks an entity that has a CharacterIdentity, writes a token file named by a
                    // fresh GUID that holds the current UTC time, and registers that entity and
                    // GUID with SynapseServer.SetDroneEntity.
                    case "HOOK":
                        {
                            Program.nodeRunning = false;
                            Thread.Sleep(200);
                            var files = Directory.GetFiles(Globals.tokensDir);
                            foreach (var file in files) File.Delete(file);

                            var rat = SimulationHost.Rationale;

                            for (int i = 0; i < 32; i++)
                            {
                                var ent = rat.State.GetAllEntities().Where(it => it.CharacterIdentity != null).PickOne(null);
                                // If no entity is found, the return leaves Run itself, which ends
                                // the node's command loop, and nodeRunning stays false.
                                if (ent == null)
                                {
                                    Console.WriteLine("ERROR HOOKING");
                                    return;
                                }

                                var guid = Guid.NewGuid();
                                File.WriteAllText(Path.Combine(Globals.tokensDir, guid.ToString()), DateTime.UtcNow.ToString());
                                StepBack.Nerve.SynapseServer.SetDroneEntity(ent, guid);
                                Console.WriteLine($">> {guid}");
                                Console.WriteLine($"Hooked to {ent.GetName(false)} {ent.Serial}");
                            }
                            
                            // One step is performed, and the node is then set running whatever its
                            // state was before HOOK, unlike LOAD and SAVE, which restore the
                            // earlier state.
                            TimeFlow.PerformStep(false);
                            Thread.Sleep(200);
                            Program.nodeRunning = true;
                        }
                        break;
                    case "LOAD":
                        {
                            // The running flag is saved, cleared and restored around the load, so
                            // a stopped node stays stopped. The 420 ms sleep comes between the
                            // pause and the state change.
                            var start = Program.nodeRunning;

                            Program.nodeRunning = false;
                            Thread.Sleep(420);

                            // The epoch returned by loading the "ram" state is passed to
                            // TimeFlow.JumpToState, so time moves to the loaded point.
                            var epoch = TransactionManager.LoadState(false, "ram");
                            TimeFlow.JumpToState(epoch);
                            Console.WriteLine("LOADED");

                            Program.nodeRunning = start;
                            break;
                        }
                    case "NEW":
                        // Starts a new simulation with argument 0 and turns ghost mode on.
                        // nodeRunning is left unchanged, so START is still needed to run it.
                        GameEngine.InitializeNewSimulation(0);
                        DebugMenu.SetGhostON();
                        Console.WriteLine("NEW SIM GENERATED");
                        break;
                    case "SAVE":
                        {
                            // Same pause, wait and restore pattern as LOAD, around saving to
                            // "ram".
                            var wasrunning = Program.nodeRunning;

                            Program.nodeRunning = false;
                            Thread.Sleep(420);
                            TransactionManager.SaveState("ram");

                            Console.WriteLine("SAVED"); 
                            Program.nodeRunning = wasrunning;
                            break;
                        }
                    case "UNLOCK":
                        Program.unlockNodeLimiter = true;
                        Console.WriteLine("UNLOCKED STEP LIMITER");
                        break;
                    case "LOCK":
                        Program.unlockNodeLimiter = false;
                        Console.WriteLine("LOCKED STEP LIMITER");
                        break;
                    case "CLEAR":
                        Console.Clear();
                        Console.SetCursorPosition(0,0);
                        break;
                    case "EXIT":
                    case "QUIT":
                        return;
                    default:
                        // A bare integer sets a run target relative to transactionsCalculated; for
                        // example, with 1000 transactions calculated and input 50, targetEpoch
                        // becomes 1050. Any words after the number are ignored. The control
                        // entity's name is stored in nodeReturnControl and replaced by "Ghost"
                        // before running starts.
                        if (int.TryParse(words[0].Trim(), out var epochs))
                        {
                            Console.WriteLine($"Target Epoch Set to +{epochs}");
                            var rat = SimulationHost.Rationale;
                            Program.nodeReturnControl = rat.GameCtx.GetControlEntity().CharacterIdentity.Name;
                            rat.GameCtx.GetControlEntity().CharacterIdentity.Name = "Ghost";
                            Program.targetEpoch = Program.transactionsCalculated + epochs;
                            Program.nodeRunning = true;
                            Console.WriteLine("STARTED");
                        }

                        break;
                }

            }
        }       
    }
}
