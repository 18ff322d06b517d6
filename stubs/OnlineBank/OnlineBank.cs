// A stand-in for the online bank that OnlineBackend asks at http://{AlwaysOnTop.CurrentBankAddress}:500/
// (a game server that can't be had). It answers the controllers OnlineBackend calls, on loopback,
// from the files of a folder:
//   <folder>/tokens.json  the account's tokens: [{"type":2,"token_value":"40"}, {"type":1,"token_value":"APP_FLAG"}, ...]
//                         (type: 0 MESSAGE, 1 FLAG, 2 EXOTIC, 3 GRANULAR)
//   <folder>/prices.json  flag prices: {"APP_FLAG": 10, ...}
// Controllers (GET, query string): Session(private_id, serial_id), Token(session_id),
// RequestPay(session_id, amount, exec_name), RequestTransaction(session_id, type, amount,
// receiver_id, reason), InteractTransaction(session_id, transaction_id, key), FlagPrice(session_id, flag_name).
// Payments and transactions take EXOTIC tokens off the account and write tokens.json back.
// The game is pointed at it with the BANK_ADDRESS parameter (DATA/FLAGS/BANK_ADDRESS, default localhost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnlineBank
{
    public class OnlineBank : Stubs.LoopbackServer
    {
        const int EXOTIC = 2;
        const int Enter = 13, Backspace = 8;

        private readonly object gate = new object();
        private readonly Dictionary<Guid, (Guid session, int type, int amount)> transactions = new Dictionary<Guid, (Guid, int, int)>();
        private readonly HashSet<Guid> sessions = new HashSet<Guid>();

        public OnlineBank(string root, int port) : base(root, port) { }

        protected override void Answer(string requestLine, Stream stream)
        {
            var target = new Uri(new Uri("http://localhost/"), requestLine.Split(' ')[1]);
            var query = target.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(it => it.Split(new[] { '=' }, 2))
                .ToDictionary(it => Uri.UnescapeDataString(it[0]), it => it.Length > 1 ? Uri.UnescapeDataString(it[1]) : "");
            string body;
            int status = 200;
            lock (gate)
            {
                try { body = Reply(target.AbsolutePath.Trim('/'), query); }
                catch (Exception ex) { status = 400; body = ex.Message; }
                if (body == null) { status = 404; body = "unknown controller"; }
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Error")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        private string Reply(string controller, Dictionary<string, string> q)
        {
            if (controller == "Session") return Session(q["private_id"], q["serial_id"]);
            if (!sessions.Contains(Guid.Parse(q["session_id"]))) return controller == "InteractTransaction" ? "$UNAUTHORIZED" : "[]";
            switch (controller)
            {
                case "Token":
                    return Tokens().ToString(Formatting.None);
                case "RequestPay":
                    return Pay(int.Parse(q["amount"])) ? q["amount"] : "0";
                case "RequestTransaction":
                    var id = Guid.NewGuid();
                    transactions[id] = (Guid.Parse(q["session_id"]), int.Parse(q["type"]), int.Parse(q["amount"]));
                    return JsonConvert.SerializeObject(new { id, status = 0, receiver_id = q["receiver_id"], reason = q["reason"] });
                case "InteractTransaction":
                    var tid = Guid.Parse(q["transaction_id"]);
                    if (!transactions.TryGetValue(tid, out var tr) || tr.session != Guid.Parse(q["session_id"])) return "$UNAUTHORIZED";
                    int key = int.Parse(q["key"]);
                    if (key == Backspace) { transactions.Remove(tid); return "$ABORTED"; }
                    if (key != Enter) return "$PENDING";
                    transactions.Remove(tid);
                    return Pay(tr.amount) ? "$COMPLETED" : "$INSUFFICENT";
                case "FlagPrice":
                    var prices = File.Exists(Path.Combine(root, "prices.json")) ? JObject.Parse(File.ReadAllText(Path.Combine(root, "prices.json"))) : new JObject();
                    return prices.TryGetValue(q["flag_name"], out var price) ? price.ToString() : "-1";
            }
            return null;
        }

        /// <summary>
        /// A session for the world key and serial asked with: short_id comes from the serial, so
        /// one player keeps one id.
        /// </summary>
        private string Session(string privateId, string serialId)
        {
            var id = Guid.NewGuid();
            sessions.Add(id);
            long shortId = BitConverter.ToUInt32(Guid.Parse(serialId).ToByteArray(), 0);
            return JsonConvert.SerializeObject(new
            {
                session_id = id,
                private_id = privateId,
                short_id = shortId,
                session_expire_date = DateTime.UtcNow.AddHours(1),
                world_date = File.GetCreationTimeUtc(Path.Combine(root, "tokens.json")),
            });
        }

        private JArray Tokens()
        {
            var path = Path.Combine(root, "tokens.json");
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        /// <summary>
        /// Takes amount EXOTIC tokens off the account (as a negative row) when it holds enough.
        /// </summary>
        private bool Pay(int amount)
        {
            var tokens = Tokens();
            int held = tokens.Where(it => (int)it["type"] == EXOTIC).Sum(it => (int)it["token_value"]);
            if (amount <= 0 || held < amount) return false;
            tokens.Add(new JObject { ["type"] = EXOTIC, ["token_value"] = (-amount).ToString() });
            File.WriteAllText(Path.Combine(root, "tokens.json"), tokens.ToString());
            return true;
        }

        /// <summary>
        /// STUB_OnlineBank.exe [folder] [port]: serves until it is ended (Ctrl+C or kill; default
        /// folder "bank", port 500).
        /// </summary>
        public static void Main(string[] args)
        {
            var bank = new OnlineBank(args.Length > 0 ? args[0] : "bank", args.Length > 1 ? int.Parse(args[1]) : 500);
            bank.Start();
            Console.WriteLine($"Online bank stand-in on http://localhost:{bank.Port}/ serving {bank.root}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
