// The loopback HTTP listener that the server stand-ins (UpdateServer, OnlineBank) share: one
// thread a connection, the request line read and the headers skipped, then the stand-in answers.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public abstract class LoopbackServer
    {
        protected readonly string root;
        private readonly TcpListener listener;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        protected LoopbackServer(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Stop();

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Answers one connection; its failure (a client that hung up, a malformed request) ends
        /// only that connection.
        /// </summary>
        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine();
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    if (requestLine != null) Answer(requestLine, stream);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Writes the whole response for the request line to the stream.
        /// </summary>
        protected abstract void Answer(string requestLine, Stream stream);
    }
}
