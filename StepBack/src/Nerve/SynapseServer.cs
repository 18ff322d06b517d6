/*
 * Forms the server end of the pipe link and defines EntityBag, the message the client sends. A
 * SynapseServer is created per connection Guid on first use and kept in a static dictionary. Its
 * background thread waits for the client on STEPBACK_TOSERVER_, connects back to
 * STEPBACK_TOCLIENT_, then reads EntityBag lines and keeps the latest. GetInput sends the current
 * Vision and hands out the stored key once, resetting it to Execute so that one press drives one
 * step. SetDroneEntity rewires a character so it is steered through this link.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using StepBack.WorldEmulator;
using StepBack.Helpers;

namespace StepBack.Nerve
{

    /// <summary>
    /// Carries the client's connection flag and pressed key; an Input of Execute means no key.
    /// </summary>
    [Serializable]
    public class EntityBag
    {
        public bool Connected { get; set; } = false;
        public ConsoleKey Input { get; set; } = ConsoleKey.Add;
    }

    public class SynapseServer
    {
        public static Guid TestGuid = new("3F2504E0-4F89-11D3-9A0C-0305E82C3301");

        NamedPipeServerStream pipeServerReceive;
        NamedPipeClientStream pipeServerSend;

        static ConcurrentDictionary<Guid, SynapseServer> RunningServers = new();


        /// <summary>
        /// The first call for a Guid starts the server thread and returns Add, the EntityBag
        /// default, because nothing has been read yet and the stored key is then reset to Execute.
        /// </summary>
        public static ConsoleKey GetInput(Guid connectionGuid, Vision vision) //Server
        {
            ConsoleKey res;
            if (RunningServers.TryGetValue(connectionGuid, out var server))
            {
                res = server.GetInput(vision);
            }
            else
            {
                server = new SynapseServer(connectionGuid);
                RunningServers[connectionGuid] = server;
                res = server.GetInput(vision);
            }
            return res;
        }
        private StreamWriter writer = null;
        private StreamReader reader = null;
        public bool Enabled = true;
        private volatile EntityBag entityBag = new EntityBag();
        private readonly object inputLock = new object();
        public bool Connected = false;

        public SynapseServer(Guid connectionGuid) //Server
        {
            pipeServerReceive = new NamedPipeServerStream("STEPBACK_TOSERVER_" + connectionGuid.ToString(), PipeDirection.InOut);
            pipeServerSend = new NamedPipeClientStream("STEPBACK_TOCLIENT_" + connectionGuid.ToString());
            StartServer();
        }

      

        /// <summary>
        /// Example: the client sent D. The first call returns D and stores Execute, and later calls
        /// return Execute until another key arrives.
        /// </summary>
        public ConsoleKey GetInput(Vision vision) //Server
        {
            if (Connected)
            {
                try
                {
                    
                    string serializedVision = vision.BinSerializeText();
                    writer.WriteLine(serializedVision);
                    writer.Flush();

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    Connected = false;
                }
            }

            ConsoleKey res;
            lock (inputLock)
            {
                res = entityBag.Input;

                if (entityBag.Input != ConsoleKey.Execute)
                    entityBag.Input = ConsoleKey.Execute;
            }
            return res;
        }
       
        /// <summary>
        /// The thread waits for the client before connecting back, the opposite order to the
        /// client's thread, so each side's listener meets the other's connect.
        /// </summary>
        void StartServer()
        {
            new Thread(new ThreadStart(() =>
            {
                try
                {

                    pipeServerReceive.WaitForConnection();
                    reader = new StreamReader(pipeServerReceive);
                    pipeServerSend.Connect(); //CONNECT CLIENT
                    writer = new StreamWriter(pipeServerSend);
                    Connected = true;
                    
                    while (Enabled)
                    {
                        var data = reader.ReadLine();
                        lock (inputLock)
                        {
                            var lastInput = entityBag.Input;
                            // Blank lines leave the stored bag as it is.
                            if (!string.IsNullOrWhiteSpace(data))
                                this.entityBag = data.BinDeserializeText<EntityBag>();
                            // If an Execute arrives while an unread key is pending, the key is
                            // kept, so a press is not lost between two GetInput calls. Example:
                            // the stored key is W, the next line carries Execute, and W remains.
                            if (entityBag.Input == ConsoleKey.Execute && lastInput != ConsoleKey.Execute)
                                entityBag.Input = lastInput;
                        }
                        Thread.Sleep(7);
                    }
                }
                catch (Exception ex)
                {
                    Globals.Logger.Message(ex.ToString());
                }
            })).Start();
        }
       


        /// <summary>
        /// Marks the character as remote-driven. The Guid goes into its brain under REMOTE, its
        /// wishes are replaced by the single remote-action wish, and its missions are cleared.
        /// </summary>
        public static void SetDroneEntity(WorldEntity character, Guid remoteGuid)
        {
            character.CharacterIdentity.Brain["REMOTE"] = remoteGuid;
            character.GetWishes().Clear();
            character.GetWishes().Add("WISH_EvalRemoteActions");
            character.CharacterIdentity.Missions.Clear();
        }

        
    }

}
