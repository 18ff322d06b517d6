/*
 * Forms the client end of a two-pipe link to a server, keyed by a connection Guid. It listens on
 * STEPBACK_TOCLIENT_ plus the Guid and connects to STEPBACK_TOSERVER_ plus the Guid. A background
 * thread first connects outward, then waits for the server to connect back, and from then on reads
 * one serialized Vision per line into a volatile field. Each GetVision call writes the current key
 * as a serialized EntityBag and returns the newest Vision received, which stays null until the
 * first line arrives. One shared client is created lazily under a lock.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using StepBack.WorldEmulator;
using StepBack.Helpers;

namespace StepBack.Nerve
{
    public class SynapseClient
    {
        public static Guid TestGuid = new("3F2504E0-4F89-11D3-9A0C-0305E82C3301");


        /// <summary>
        /// This is the shared instance; once created, it is reused for every later call, whatever
        /// Guid those calls pass.
        /// </summary>
        static SynapseClient? Client = null;
        public static object clientlock = new();
        NamedPipeServerStream pipeClientReceive;
        NamedPipeClientStream pipeClientSend;
        /// <summary>
        /// The lock covers only creation of the shared client; the call on the instance runs
        /// outside it.
        /// </summary>
        public static Vision GetVision(Guid connectionGuid, ConsoleKey? input) //Client
        {
            lock (clientlock)
            {
                if (Client == null)
                    Client = new SynapseClient(connectionGuid);
            }
            return Client.GetVision(input);
        }

        public bool Enabled = true;


        public bool Connected = false;
        private StreamWriter writer = null;
        private StreamReader reader = null;
        private EntityBag entityBag = new EntityBag();
        private volatile Vision vision = null;

        public SynapseClient(Guid connectionGuid) //Client
        {
            // The pipe names mirror the server's: this side listens on TOCLIENT and connects to
            // TOSERVER, which is the reverse of SynapseServer.
            pipeClientReceive = new NamedPipeServerStream("STEPBACK_TOCLIENT_" + connectionGuid.ToString(), PipeDirection.InOut);
            pipeClientSend = new NamedPipeClientStream(".", "STEPBACK_TOSERVER_" + connectionGuid.ToString(), PipeDirection.InOut);
            StartClient(connectionGuid);
        }

        public Vision GetVision(ConsoleKey? input) //Client
        {
            // A null input is sent as ConsoleKey.Execute, which the server treats as no new key.
            if (input is not null)
                entityBag.Input = input.Value;
            else
                entityBag.Input = ConsoleKey.Execute;
            // Until the background thread sets Connected, nothing is written and the key is
            // dropped. An IOException marks the link down, so later calls stop writing.
            if (Connected)
            {                
                string time = entityBag.BinSerializeText();
                try
                {
                    writer.WriteLine(time);
                    writer.Flush();
                }
                catch (IOException ex)
                {
                    Connected = false;
                    Globals.Logger.Message(ex.ToString());
                }
            }

            // Returns whatever Vision the reader thread stored last, which may come from an
            // earlier frame.
            return vision;
        }
        void StartClient(Guid connectionGuid) //Client
        {
            // The client connects to the server's receive pipe before waiting on its own. This
            // matches the server, which waits first and then connects back.
            new Thread(new ThreadStart(() =>
            {
                try
                {
                    pipeClientSend.Connect();
                    writer = new StreamWriter(pipeClientSend);
                    pipeClientReceive.WaitForConnection();
                    reader = new StreamReader(pipeClientReceive);
                    Connected = true;
                    entityBag.Connected = true;
                    while (Enabled)
                    {
                        var data = reader.ReadLine();
                        // Each line replaces the whole Vision; nothing is queued.
                        vision = data.BinDeserializeText<Vision>();
                        Thread.Sleep(6);

                        // The reader exits once GetVision has marked the link down after a write
                        // error.
                        if (!Connected)
                            return;
                    }
                }
                catch (Exception ex)
                {
                    Globals.Logger.Message(ex.ToString());
                }

            })).Start();
        }

    }

}
