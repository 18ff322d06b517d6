// A stand-in for the update server that StepBack and TOOL_UpdatePull ask (update-server.example,
// updates.example), which can't be had. It serves files from a folder on loopback:
//   <folder>/UPDATE/version.php, <folder>/UPDATE/EDv128to129.zip, ... (and the same under STAGING/).
// The programs reach it through a proxy setting that Mono's WebClient reads, e.g.
//   http_proxy=http://localhost:<port>
// so requests come either as "GET http://update-server.example/UPDATE/version.php" (proxy form)
// or as "GET /UPDATE/version.php"; only the path is used.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public class UpdateServer : Stubs.LoopbackServer
    {
        public UpdateServer(string root, int port) : base(root, port) { }

        protected override void Answer(string requestLine, Stream stream)
        {
            string target = requestLine.Split(' ')[1];
            string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : target;
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));

            byte[] body;
            string status;
            if (file.StartsWith(root) && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
                status = "200 OK";
            }
            else
            {
                body = Encoding.ASCII.GetBytes("Not found");
                status = "404 Not Found";
            }
            Console.WriteLine(requestLine + " -> " + status);

            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        // STUB_UpdateServer.exe <folder> [port]
        static void Main(string[] args)
        {
            var server = new UpdateServer(args.Length > 0 ? args[0] : ".", args.Length > 1 ? int.Parse(args[1]) : 8080);
            server.Start();
            Console.WriteLine("Serving " + server.root + " on loopback port " + server.Port);
            Console.WriteLine("Point the programs here with: http_proxy=http://localhost:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
