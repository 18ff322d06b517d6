// A stand-in for RTCV.NetCore, which the package registry does not serve. It holds only what the
// game and the designers call: IMessageReceiver, NetCoreMessage, NetCoreAdvancedMessage,
// NetCoreEventArgs, Logger (lines to DATA/rtcv.log), and a NetCoreConnector that carries messages
// over loopback TCP.
// One side listens (the running game's Server), the other connects (the designers); each message
// read is handed to the side's IMessageReceiver on the connection's thread. A message is its Type
// and an objectValue of null, a string or a string[] (what the designers send).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RTCV.NetCore
{
    public interface IMessageReceiver
    {
        void OnMessageReceived(NetCoreEventArgs e);
    }

    public class NetCoreMessage
    {
        public string Type;

        public NetCoreMessage(string type)
        {
            Type = type;
        }
    }

    public class NetCoreAdvancedMessage : NetCoreMessage
    {
        public object objectValue;

        public NetCoreAdvancedMessage(string type, object value) : base(type)
        {
            objectValue = value;
        }
    }

    public class NetCoreEventArgs : EventArgs
    {
        public NetCoreMessage message;

        public NetCoreEventArgs(NetCoreMessage message)
        {
            this.message = message;
        }
    }

    /// <summary>
    /// Appends each line to DATA/rtcv.log in the working folder (the game's data folder), not to
    /// the console, which classic mode draws on.
    /// </summary>
    public static class Logger
    {
        private static readonly object gate = new object();

        public static void log(string msg)
        {
            lock (gate)
            {
                Directory.CreateDirectory("DATA");
                using (var file = new FileStream(Path.Combine("DATA", "rtcv.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                using (var w = new StreamWriter(file))
                    w.WriteLine($"{DateTime.Now:O} {msg}");
            }
        }
    }

    /// <summary>
    /// One end of the loopback link. Listen takes any number of designers; Connect joins the game.
    /// SendMessage writes to every open connection.
    /// </summary>
    public class NetCoreConnector : IDisposable
    {
        /// <summary>The loopback port both sides use unless told otherwise (RTCV_PORT overrides it).</summary>
        public static int DefaultPort = int.TryParse(Environment.GetEnvironmentVariable("RTCV_PORT"), out int port) ? port : 42042;

        private readonly IMessageReceiver receiver;
        private readonly List<TcpClient> connections = new List<TcpClient>();
        private TcpListener listener;

        /// <summary>The port a listening side took (DefaultPort 0 lets the system pick one).</summary>
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        private NetCoreConnector(IMessageReceiver receiver)
        {
            this.receiver = receiver;
        }

        public static NetCoreConnector Listen(IMessageReceiver receiver, int port)
        {
            var connector = new NetCoreConnector(receiver);
            connector.listener = new TcpListener(IPAddress.Loopback, port);
            connector.listener.Start();
            new Thread(connector.Accept) { IsBackground = true }.Start();
            return connector;
        }

        public static NetCoreConnector Connect(IMessageReceiver receiver, int port)
        {
            var connector = new NetCoreConnector(receiver);
            connector.Add(new TcpClient("localhost", port));
            return connector;
        }

        public void SendMessage(string type, object value = null)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.UTF8);
            w.Write(type);
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case string s: w.Write((byte)1); w.Write(s); break;
                case string[] a:
                    w.Write((byte)2);
                    w.Write(a.Length);
                    foreach (var s in a) w.Write(s);
                    break;
                default: throw new NotSupportedException("NetCore message value " + value.GetType());
            }
            w.Flush();
            byte[] bytes = ms.ToArray();
            lock (connections)
                foreach (var c in connections)
                {
                    var stream = c.GetStream();
                    stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
                    stream.Write(bytes, 0, bytes.Length);
                }
        }

        public void Dispose()
        {
            listener?.Stop();
            lock (connections)
            {
                foreach (var c in connections) c.Close();
                connections.Clear();
            }
        }

        private void Accept()
        {
            try
            {
                while (true) Add(listener.AcceptTcpClient());
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Add(TcpClient client)
        {
            lock (connections) connections.Add(client);
            new Thread(() => Read(client)) { IsBackground = true }.Start();
        }

        private void Read(TcpClient client)
        {
            try
            {
                var r = new BinaryReader(client.GetStream(), Encoding.UTF8);
                while (true)
                {
                    var body = new BinaryReader(new MemoryStream(r.ReadBytes(r.ReadInt32())), Encoding.UTF8);
                    string type = body.ReadString();
                    NetCoreMessage message;
                    switch (body.ReadByte())
                    {
                        case 1: message = new NetCoreAdvancedMessage(type, body.ReadString()); break;
                        case 2:
                            var a = new string[body.ReadInt32()];
                            for (int i = 0; i < a.Length; i++) a[i] = body.ReadString();
                            message = new NetCoreAdvancedMessage(type, a);
                            break;
                        default: message = new NetCoreAdvancedMessage(type, null); break;
                    }
                    receiver.OnMessageReceived(new NetCoreEventArgs(message));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                lock (connections) connections.Remove(client);
                client.Close();
            }
        }
    }
}
