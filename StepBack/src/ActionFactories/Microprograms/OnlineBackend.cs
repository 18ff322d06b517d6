/*
 * Talks to an HTTP backend at the current bank address to fetch a session, token balances, flags
 * and transactions, and keeps a local, checksum-based record of flags in LuaParams. Every server
 * call goes through GetResponse, which retries, honours a shared timeout and returns raw text that
 * callers parse as JSON or integers. The cached session supplies the session_id and short_id that
 * most calls need. The wrappers mostly catch failures and return placeholder values such as 0, -1,
 * Guid.Empty or hash-mark strings. TokenContextBuilder must be called with step 0 before steps 1
 * to 3, because those steps read the token list that step 0 caches.
 */
using StepBack.Helpers;
using Newtonsoft.Json;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System.IO.Hashing;
using System.Net;
using System.Text;

namespace StepBack.ActionFactories.Microprograms;

public class OnlineBackend
{
    /// <summary>
    /// Request timeout in milliseconds, shared by every call. GetResponse sets it to 0 after a
    /// final failed attempt. From then on, each later request returns an empty string without
    /// contacting the server for the rest of the process, unless something resets this field.
    /// </summary>
    public static int timeout = 1000;
    public static Guid? CurrentTransaction = null;
    private static Guid? _SerialKey = null;
    /// <summary>
    /// On the first successful read, loads and caches the key from serial.key in the data
    /// directory. A missing file, or text that does not parse as a Guid, yields Guid.Empty without
    /// caching anything, so the file is checked again on the next read.
    /// </summary>
    public static Guid? SerialKey
    {
        get
        {
            if (!_SerialKey.HasValue)
            {
                var serialPath = Path.Combine(Globals.dataDir, "serial.key");
                if (File.Exists(serialPath))
                {
                    var content = File.ReadAllText(serialPath);
                    if (Guid.TryParse(content, out Guid converted))
                    {
                        _SerialKey = converted;
                    }
                    else
                    {
                        return Guid.Empty;
                    }
                }
                else
                {
                    return Guid.Empty;
                }
            }
            return _SerialKey;
        }
    }
    private static bool forceRefreshSession = false;
    private static dynamic _session = null;
    /// <summary>
    /// Returns the cached session and fetches a new one when none is cached, when
    /// forceRefreshSession is set, or when the session expires soon. Any exception here returns
    /// null: a missing or non-date expiry field, or a failed fetch. Callers then fail on member
    /// access such as session.session_id and fall into their own catch blocks.
    /// </summary>
    public static dynamic session
    {
        get
        {
            try
            {
                if (forceRefreshSession) _session = null;
                // The cache is refreshed when fewer than five minutes remain before expiry.
                // Example: session_expire_date 12:00 UTC at 11:56 UTC gives 11:55 < 11:56, so a
                // new session is fetched. At 11:54, 11:55 is not earlier, so the cached one is
                // kept.
                if (_session == null || ((DateTime)_session.session_expire_date - TimeSpan.FromMinutes(5) < DateTime.UtcNow))
                {
                    _session = GetSession();
                }
                return _session;
            }
            catch
            {
                return null;
            }
        }
    }
    /// <summary>
    /// Sends the world key value read through SB.Rationale.State and the serial key to the Session
    /// controller. The text is deserialized as dynamic JSON. An empty response deserializes to
    /// null, so the session getter stores null and tries again on its next read.
    /// </summary>
    private static dynamic GetSession()
    {
        var privateId = SB.Rationale.State.WorldKey.Value;
        var resp = GetResponse("Session",
            ("private_id", privateId.ToString()),
            ("serial_id", SerialKey.ToString())
        );
        dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp);
        return obj;

    }
    public static int DefaultTries = 3;
    private static object cachedGetTokens = null;

    /// <summary>
    /// Issues a GET to port 500 of AlwaysOnTop.CurrentBankAddress and returns the body text. It
    /// makes up to DefaultTries attempts, and a WebException on any earlier attempt is swallowed
    /// and retried. The result is an empty string when timeout is already 0, when the address
    /// contains "disabled", or when DefaultTries is 0 or less. Exceptions other than WebException
    /// propagate at once.
    /// </summary>
    private static string GetResponse(string ControllerName, params (string key, string value)[] args)
    {
        if (timeout == 0) return string.Empty;
        var tries = DefaultTries;
        for (int i = 0; i < tries; i++)
        {
            if (AlwaysOnTop.CurrentBankAddress.Contains("disabled"))
            {
                break;
            }

            string url = $"http://{AlwaysOnTop.CurrentBankAddress}:500/{ControllerName}?" + GetQueryString(args);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.ContentType = "application/json";
            request.Timeout = timeout;

            try
            {
                using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string responseFromServer = streamReader.ReadToEnd();

                return responseFromServer;
            }
            catch (WebException ex)
            {
                // Only the last attempt disables further requests by zeroing timeout. After that,
                // a timeout is reported as an empty string, while other failures such as refused
                // connections or HTTP error statuses are rethrown to the caller's catch.
                if (i == tries - 1)
                {
                    timeout = 0;
                    if (ex.Status == WebExceptionStatus.Timeout)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        throw;
                    }
                }
                continue;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Joins the pairs as key=value with each side percent-escaped, turns null into empty, and
    /// trims the trailing ampersand. Example: ("a", "x y"), ("b", null) gives "a=x%20y&amp;b=". No
    /// pairs gives an empty string, leaving the URL ending in "?".
    /// </summary>
    private static string GetQueryString((string key, string value)[] parameters)
    {
        StringBuilder queryStringBuilder = new StringBuilder();

        foreach (var param in parameters)
        {
            queryStringBuilder.Append($"{Uri.EscapeDataString(param.key ?? string.Empty)}={Uri.EscapeDataString(param.value ?? string.Empty)}&");
        }
        return queryStringBuilder.ToString().TrimEnd('&');
    }

    /// <summary>
    /// Fetches all tokens for the session and sums token_value over rows whose type equals the
    /// enum's integer value. Example: rows (type 2, value 5) and (type 2, value 7) give 12 for a
    /// type whose value is 2. Any failure returns 0: no session, an empty or non-array response, or
    /// a non-numeric value.
    /// </summary>
    internal static int GetMaterials(TokenType type)
    {
        try
        {

            var resp = GetResponse("Token", ("session_id", session.session_id.ToString()));
            var ret = 0;
            dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp);
            foreach (dynamic row in obj)
            {
                if (row.type == Convert.ToInt32(type))
                {
                    ret += Convert.ToInt32(row.token_value);
                }
            }
            return ret;
        }
        catch
        {
            return 0;
        }
    }

    internal static string GetShortId()
    {
        try
        {
            long short_id = session.short_id;
            var ret = GetShortId(short_id);
            return ret;
        }
        catch
        {
            return "########";
        }
    }
    /// <summary>
    /// A W16 entry in LuaParams overrides the session value and is parsed as Int64, so non-integer
    /// text throws rather than falling back. Without it, the session's short_id is used. 42069 is
    /// returned only when reading the session fails.
    /// </summary>
    internal static decimal GetW16()
    {
        if (LuaParams.IsParamSet("W16")) return Convert.ToInt64(LuaParams.ReadParam("W16"));
        try
        {
            decimal ret = session.short_id;
            return ret;
        }
        catch
        {
            return 42069;
        }
    }

    /// <summary>
    /// -1, -2 and -3 map to fixed labels. Other values go through Convert.ToUInt32, so other
    /// negative values or values above uint.MaxValue throw OverflowException and return "########".
    /// Bytes come in BitConverter order, which is least significant first on little-endian
    /// machines. There, 1 gives "01000000" and 0x12345678 gives "78563412", as uppercase hex.
    /// </summary>
    public static string GetShortId(long short_id)
    {
        try
        {
            if (short_id == -1) return "SERIAL";
            if (short_id == -2) return "WORLD";
            if (short_id == -3) return "NOKEY";
            var converted = Convert.ToUInt32(short_id);
            var bytes = BitConverter.GetBytes(converted);
            var hex = BitConverter.ToString(bytes).Replace("-", "");
            return hex;
        }
        catch
        {
            return "########";
        }
    }

    internal static string GetLongId()
    {
        try
        {
            long short_id = session.short_id;
            var ret = GetLongId(short_id);
            return ret;
        }
        catch
        {
            return "#### #### #### ####";
        }
    }

    /// <summary>
    /// Uses the same byte order as GetShortId but turns each byte into a word and joins them with
    /// spaces. On little-endian machines, 1 gives "Anchor Air Air Air". The negative labels are not
    /// handled here, so -1 overflows and returns the hash-mark placeholder.
    /// </summary>
    public static string GetLongId(long short_id)
    {
        try
        {
            var converted = Convert.ToUInt32(short_id);
            var bytes = BitConverter.GetBytes(converted);
            var ret = String.Join(' ', bytes.Select(it => GetWord(it)));
            return ret;
        }
        catch
        {
            return "#### #### #### ####";
        }
    }

    /// <summary>
    /// Maps each byte value from 0 through 254 to a distinct word. Only 255 reaches the default
    /// branch, so an all-0xFF id renders as four "Ohno" words.
    /// </summary>
    private static string GetWord(byte b)
    {
        switch (b)
        {
            case 0:
                return "Air";
            case 1:
                return "Anchor";
            case 2:
                return "Ant";
            case 3:
                return "Apple";
            case 4:
                return "Ash";
            case 5:
                return "Ball";
            case 6:
                return "Banana";
            case 7:
                return "Basket";
            case 8:
                return "Bat";
            case 9:
                return "Bicycle";
            case 10:
                return "Boxy";
            case 11:
                return "Bra";
            case 12:
                return "Butter";
            case 13:
                return "Cactus";
            case 14:
                return "Cat";
            case 15:
                return "Clam";
            case 16:
                return "Coin";
            case 17:
                return "Cold";
            case 18:
                return "Cop";
            case 19:
                return "Cow";
            case 20:
                return "Cozy";
            case 21:
                return "Cricket";
            case 22:
                return "Curtain";
            case 23:
                return "Danger";
            case 24:
                return "Deus";
            case 25:
                return "Dew";
            case 26:
                return "Diamond";
            case 27:
                return "Ding";
            case 28:
                return "Dire";
            case 29:
                return "Dog";
            case 30:
                return "Dolphin";
            case 31:
                return "Dot";
            case 32:
                return "Duck";
            case 33:
                return "Duff";
            case 34:
                return "Eclipse";
            case 35:
                return "Eel";
            case 36:
                return "Egg";
            case 37:
                return "Ego";
            case 38:
                return "Elephant";
            case 39:
                return "Elf";
            case 40:
                return "Else";
            case 41:
                return "Ends";
            case 42:
                return "Engine";
            case 43:
                return "Eons";
            case 44:
                return "Fact";
            case 45:
                return "Fan";
            case 46:
                return "Feather";
            case 47:
                return "Fizz";
            case 48:
                return "Flair";
            case 49:
                return "Flex";
            case 50:
                return "Fly";
            case 51:
                return "Food";
            case 52:
                return "Forest";
            case 53:
                return "Fox";
            case 54:
                return "Frame";
            case 55:
                return "Freedom";
            case 56:
                return "Galaxy";
            case 57:
                return "Gap";
            case 58:
                return "Gas";
            case 59:
                return "Gene";
            case 60:
                return "Genius";
            case 61:
                return "Giraffe";
            case 62:
                return "Glam";
            case 63:
                return "Glasses";
            case 64:
                return "Golf";
            case 65:
                return "Grow";
            case 66:
                return "Guitar";
            case 67:
                return "Gum";
            case 68:
                return "Ham";
            case 69:
                return "Hammock";
            case 70:
                return "Hard";
            case 71:
                return "Hat";
            case 72:
                return "Haze";
            case 73:
                return "Helmet";
            case 74:
                return "Hen";
            case 75:
                return "History";
            case 76:
                return "Hoot";
            case 77:
                return "House";
            case 78:
                return "Hunter";
            case 79:
                return "Ice";
            case 80:
                return "Igloo";
            case 81:
                return "Indigo";
            case 82:
                return "Ink";
            case 83:
                return "Insect";
            case 84:
                return "Ion";
            case 85:
                return "Iris";
            case 86:
                return "Isle";
            case 87:
                return "Ivy";
            case 88:
                return "Jacket";
            case 89:
                return "Jaguar";
            case 90:
                return "Jail";
            case 91:
                return "Jam";
            case 92:
                return "Jape";
            case 93:
                return "Jaw";
            case 94:
                return "Jazz";
            case 95:
                return "Jelly";
            case 96:
                return "Jock";
            case 97:
                return "Jug";
            case 98:
                return "Jury";
            case 99:
                return "Kayak";
            case 100:
                return "Kelp";
            case 101:
                return "Key";
            case 102:
                return "Kick";
            case 103:
                return "Kin";
            case 104:
                return "Kino";
            case 105:
                return "Kit";
            case 106:
                return "Kitchen";
            case 107:
                return "Kite";
            case 108:
                return "Koala";
            case 109:
                return "Lantern";
            case 110:
                return "Lava";
            case 111:
                return "Leaf";
            case 112:
                return "Lemon";
            case 113:
                return "Lich";
            case 114:
                return "Lime";
            case 115:
                return "Lip";
            case 116:
                return "Lizard";
            case 117:
                return "Lob";
            case 118:
                return "Log";
            case 119:
                return "Mach";
            case 120:
                return "Magnet";
            case 121:
                return "Mane";
            case 122:
                return "Mare";
            case 123:
                return "Mat";
            case 124:
                return "Men";
            case 125:
                return "Milk";
            case 126:
                return "Monkey";
            case 127:
                return "Monster";
            case 128:
                return "Mum";
            case 129:
                return "Nap";
            case 130:
                return "Near";
            case 131:
                return "Necklace";
            case 132:
                return "Need";
            case 133:
                return "Net";
            case 134:
                return "Nice";
            case 135:
                return "Node";
            case 136:
                return "Noob";
            case 137:
                return "Nugget";
            case 138:
                return "Nuts";
            case 139:
                return "Oak";
            case 140:
                return "Oakley";
            case 141:
                return "Octopus";
            case 142:
                return "Old";
            case 143:
                return "Once";
            case 144:
                return "Oozy";
            case 145:
                return "Orange";
            case 146:
                return "Ostrich";
            case 147:
                return "Out";
            case 148:
                return "Oven";
            case 149:
                return "Owl";
            case 150:
                return "Pan";
            case 151:
                return "Panda";
            case 152:
                return "Pant";
            case 153:
                return "Parrot";
            case 154:
                return "Pats";
            case 155:
                return "Pen";
            case 156:
                return "Pig";
            case 157:
                return "Plum";
            case 158:
                return "Prog";
            case 159:
                return "Punk";
            case 160:
                return "Qua";
            case 161:
                return "Quad";
            case 162:
                return "Quantum";
            case 163:
                return "Quasi";
            case 164:
                return "Quilt";
            case 165:
                return "Quint";
            case 166:
                return "Quip";
            case 167:
                return "Quiver";
            case 168:
                return "Quo";
            case 169:
                return "Quota";
            case 170:
                return "Rags";
            case 171:
                return "Rainbow";
            case 172:
                return "Rat";
            case 173:
                return "Rave";
            case 174:
                return "Rhino";
            case 175:
                return "Rhythm";
            case 176:
                return "Rib";
            case 177:
                return "Rich";
            case 178:
                return "Rocket";
            case 179:
                return "Rope";
            case 180:
                return "Rug";
            case 181:
                return "Sad";
            case 182:
                return "Saga";
            case 183:
                return "Same";
            case 184:
                return "Scoot";
            case 185:
                return "Sea";
            case 186:
                return "Shed";
            case 187:
                return "Shelter";
            case 188:
                return "Sick";
            case 189:
                return "Squirrel";
            case 190:
                return "Sunset";
            case 191:
                return "Surf";
            case 192:
                return "Tale";
            case 193:
                return "Taxi";
            case 194:
                return "Thunder";
            case 195:
                return "Tie";
            case 196:
                return "Time";
            case 197:
                return "Tin";
            case 198:
                return "Tofu";
            case 199:
                return "Tornado";
            case 200:
                return "Tug";
            case 201:
                return "Turtle";
            case 202:
                return "Ugly";
            case 203:
                return "Ukulele";
            case 204:
                return "Umbrella";
            case 205:
                return "Under";
            case 206:
                return "Unicorn";
            case 207:
                return "Up";
            case 208:
                return "Urge";
            case 209:
                return "Urn";
            case 210:
                return "User";
            case 211:
                return "Uses";
            case 212:
                return "Van";
            case 213:
                return "Vanilla";
            case 214:
                return "Vat";
            case 215:
                return "Vega";
            case 216:
                return "Venture";
            case 217:
                return "Vice";
            case 218:
                return "View";
            case 219:
                return "Violin";
            case 220:
                return "Void";
            case 221:
                return "Vulture";
            case 222:
                return "Wallet";
            case 223:
                return "Warm";
            case 224:
                return "Water";
            case 225:
                return "Wax";
            case 226:
                return "Waxes";
            case 227:
                return "Waxor";
            case 228:
                return "Wig";
            case 229:
                return "Win";
            case 230:
                return "Wink";
            case 231:
                return "Wombat";
            case 232:
                return "Wonky";
            case 233:
                return "X-ray";
            case 234:
                return "Xat";
            case 235:
                return "Xylo";
            case 236:
                return "Xylophone";
            case 237:
                return "Yak";
            case 238:
                return "Yep";
            case 239:
                return "Yes";
            case 240:
                return "Yeti";
            case 241:
                return "Yikes";
            case 242:
                return "Yippy";
            case 243:
                return "Yo";
            case 244:
                return "Yoga";
            case 245:
                return "Yogurt";
            case 246:
                return "Zap";
            case 247:
                return "Zebra";
            case 248:
                return "Zed";
            case 249:
                return "Zephyr";
            case 250:
                return "Zest";
            case 251:
                return "Zinc";
            case 252:
                return "Zits";
            case 253:
                return "Zonk";
            case 254:
                return "Zoom";
            default:
                return "Ohno";
        }
    }
    /// <summary>
    /// Passes the session's world_date to Clock.GetEpoch. "####" is returned when there is no
    /// session or the field is missing or not convertible to DateTime.
    /// </summary>
    internal static string GetActivationEpoch()
    {
        try
        {
            DateTime world_date = session.world_date;
            var ret = Clock.GetEpoch(world_date);
            return ret;
        }
        catch
        {
            return "####";
        }
    }

    /// <summary>
    /// Sends the amount together with the name of the currently running Lua program, and returns
    /// the server's reply parsed as an integer. An empty reply from a disabled or timed-out request
    /// fails the conversion and returns 0, as does any other failure.
    /// </summary>
    internal static int RequestPay(int amount)
    {
        try
        {
            var resp = GetResponse("RequestPay",
                ("session_id", session.session_id.ToString()),
                ("amount", amount.ToString()),
                ("exec_name", AlwaysOnTop.CurrentlyRunningLua)

            );
            var ret = Convert.ToInt32(resp);
            return ret;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Asks the server to open a transaction and returns its id only when the reply's status equals
    /// TransactionStatus.PENDING. A null or empty reply, any other status, or any exception ends in
    /// Guid.Empty, which callers can test for failure.
    /// </summary>
    internal static Guid RequestTransaction(TokenType type, int amount, Guid receiver_id, string reason)
    {
        try
        {
            var resp = GetResponse("RequestTransaction",
               ("session_id", session.session_id.ToString()),
               ("type", Convert.ToInt32(type).ToString()),
               ("amount", amount.ToString()),
               ("receiver_id", receiver_id.ToString()),
               ("reason", reason)

            );
            dynamic pending = JsonConvert.DeserializeObject<dynamic>(resp);
            if (pending != null)
            {
                if (pending.status == TransactionStatus.PENDING)
                {
                    Guid ret = pending.id;
                    return ret;
                }
            }
        }
        catch (Exception)
        {
            new Object();
        }
        return Guid.Empty;
    }

    /// <summary>
    /// Clears only the cached session, so the next read of session fetches a new one.
    /// </summary>
    internal static void ResetSession()
    {
        _session = null;
    }

    /// <summary>
    /// Sends one key press, as its integer ConsoleKey value, for a pending transaction. A reply
    /// starting with one of the three markers is cut down to the bare marker, dropping any trailing
    /// text. Any other reply is returned as is, including an empty string from a disabled or
    /// timed-out request. Exceptions become "$UNAUTHORIZED".
    /// </summary>
    internal static string InteractTransaction(Guid currentTransaction, ConsoleKey key)
    {
        try
        {
            var resp = GetResponse("InteractTransaction",
               ("session_id", session.session_id.ToString()),
               ("transaction_id", currentTransaction.ToString()),
               ("key", Convert.ToInt32(key).ToString())

            );
            if (resp.StartsWith("$COMPLETED")) return "$COMPLETED";
            if (resp.StartsWith("$UNAUTHORIZED")) return "$UNAUTHORIZED";
            if (resp.StartsWith("$INSUFFICENT")) return "$INSUFFICENT";
            return resp;
        }
        catch (Exception)
        {
            return ("$UNAUTHORIZED");
        }
    }

    /// <summary>
    /// Returns the server's price for the flag as an integer. -1 is the failure signal for no
    /// session, an empty reply or non-numeric text, which keeps it apart from a real price of 0.
    /// </summary>
    internal static int FlagPrice(string flagName)
    {
        try
        {
            var resp = GetResponse("FlagPrice",
               ("session_id", session.session_id.ToString()),
               ("flag_name", flagName)

            );
            return Convert.ToInt32(resp);
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Scans every token row and compares its token_value text with the flag name, whatever the
    /// row's type. The result is false on a match miss, an empty reply or any exception.
    /// </summary>
    internal static bool HasFlag(string flagName)
    {
        try
        {

            var resp = GetResponse("Token", ("session_id", session.session_id.ToString()));
            dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp);
            foreach (dynamic row in obj)
            {
                if (row.token_value != null && row.token_value.ToString() == flagName) return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Copies every FLAG-type token from the server into the local store through SetLocalFlag.
    /// Exceptions are swallowed, so a failure partway leaves the flags stored before it in place.
    /// </summary>
    internal static void UpdateLocalFlags()
    {
        try
        {
            var resp = GetResponse("Token", ("session_id", session.session_id.ToString()));
            dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp);
            foreach (dynamic row in obj)
            {
                if (row.type == TokenType.FLAG)
                {
                    var token = (string)row.token_value;
                    SetLocalFlag(token);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Stores crc × 69 × floor(S16 × W16 / 69) under the flag's own name. Example: S16 10 and W16
    /// 100 give a divisor of floor(1000/69) = 14. A checksum of 3 gives 207, and 2898 is stored. If
    /// S16 × W16 is below 69, the divisor is 0 and 0 is stored.
    /// </summary>
    internal static void SetLocalFlag(string flagName)
    {
        var crcResult = StringCRC32(flagName) * Convert.ToDecimal(69);
        decimal cipherResult = CIPHER16(crcResult);
        LuaParams.SetParam(flagName, cipherResult.ToString());
    }

    /// <summary>
    /// Reverses SetLocalFlag. The stored number is divided by the divisor and checked against
    /// checksum × 69. Continuing the example, 2898 / 14 = 207 and 207 / 3 = 69, so the result is
    /// true. Changing S16 or W16 after storing usually breaks the divisibility, and DECIPHER16 then
    /// returns 0, giving false. A zero divisor or checksum throws and also gives false.
    /// </summary>
    internal static bool HasLocalFlag(string flagName)
    {
        try
        {
            var isset = LuaParams.IsParamSet(flagName);
            if (isset)
            {
                var cipher = Convert.ToDecimal(LuaParams.ReadParam(flagName));
                var normal = DECIPHER16(cipher);
                var crcCond = StringCRC32(flagName);

                if ((normal / Convert.ToDecimal(crcCond)) == 69) return true;
                else return false;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Casts each char to a byte, keeping only its low 8 bits, so characters above U+00FF collide
    /// with lower ones; U+0100, for example, becomes 0x00. It returns the checksum that crc.Get
    /// computes over those bytes.
    /// </summary>
    private static uint StringCRC32(string str)
    {
        Crc32 crc = new Crc32();
        byte[] nameAscii = str.ToCharArray().Select(it => (byte)it).ToArray();
        var crcResult = crc.Get(nameAscii);
        return crcResult;
    }
    /// <summary>
    /// Returns c divided by floor(S16 × W16 / 69) only when it divides evenly, and 0 otherwise. A
    /// zero divisor makes the decimal remainder throw DivideByZeroException, which propagates to
    /// the caller.
    /// </summary>
    public static decimal DECIPHER16(decimal c)
    {
        var s16 = Convert.ToDecimal(LuaParams.ReadParam("S16"));
        var w16 = Convert.ToDecimal(LuaParams.ReadParam("W16"));
        var div = Math.Floor(s16 * w16 / Convert.ToDecimal(69));
        if (c % div == 0) return Convert.ToDecimal(c / div);
        return 0;
    }
    /// <summary>
    /// Multiplies c by the same divisor that DECIPHER16 divides by. Both read S16 and W16 from
    /// LuaParams at call time, not through GetW16.
    /// </summary>
    public static decimal CIPHER16(decimal c)
    {
        var s16 = Convert.ToDecimal(LuaParams.ReadParam("S16"));
        var w16 = Convert.ToDecimal(LuaParams.ReadParam("W16"));
        var div = Math.Floor(s16 * w16 / Convert.ToDecimal(69));
        var mul = div * c;
        return mul;
    }

    /// <summary>
    /// A stepwise query. Step 0 refreshes cachedGetTokens and returns an empty string. Step 1 sums
    /// EXOTIC values, step 2 sums GRANULAR values, and step 3 returns the flag list. Any other step
    /// returns an empty string. Steps 1 to 3 reuse the step 0 data without another request, so
    /// results stay consistent across steps until step 0 runs again.
    /// </summary>
    internal static string TokenContextBuilder(string appName, int step)
    {
        try
        {
            switch (step)
            {
                case 0:
                    // The cache is cleared before the request, so a failed fetch leaves it null
                    // rather than stale. Later steps then throw while enumerating it and return an
                    // empty string.
                    cachedGetTokens = null;
                    var resp = GetResponse("Token", ("session_id", session.session_id.ToString()));
                    dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp);
                    cachedGetTokens = obj;
                    break;
                case 1:
                    var materialTotal = 0;
                    foreach (dynamic row in (dynamic)cachedGetTokens)
                    {
                        if (row.type == TokenType.EXOTIC)
                        {
                            materialTotal += Convert.ToInt32(row.token_value);
                        }
                    }
                    return materialTotal.ToString();
                case 2:
                    var biologicalTotal = 0;
                    foreach (dynamic row in (dynamic)cachedGetTokens)
                    {
                        if (row.type == TokenType.GRANULAR)
                        {
                            biologicalTotal += Convert.ToInt32(row.token_value);
                        }
                    }
                    return biologicalTotal.ToString();
                case 3:
                    var allFlags = new List<string>();
                    foreach (dynamic row in (dynamic)cachedGetTokens)
                    {
                        if (row.type == TokenType.FLAG)
                        {
                            string token = row.token_value;
                            // Server flags are kept when appName is "ALL" or when the flag begins
                            // with appName or "UNIVERSAL".
                            if (appName == "ALL" || token.StartsWith(appName) || token.StartsWith("UNIVERSAL")) allFlags.Add(token);
                        }
                    }
                    // Lists files in the Lua flags folder whose names begin with appName and
                    // strips their extensions. A flag is added only if HasLocalFlag confirms its
                    // stored value and the server list does not already contain it, which avoids
                    // duplicates.
                    var localFlags = new DirectoryInfo(Globals.luaFlagsDir).GetFiles().Where(it => it.Name.StartsWith(appName)).Select(it => Path.GetFileNameWithoutExtension(it.Name)).ToList();
                    foreach (var localFlag in localFlags)
                    {
                        if (appName == "ALL" || localFlag.StartsWith(appName) || localFlag.StartsWith("UNIVERSAL"))
                        {
                            if (HasLocalFlag(localFlag) && !allFlags.Contains(localFlag))
                            {
                                allFlags.Add(localFlag);
                            }
                        }
                    }
                    // Formats the list as a brace-wrapped, quoted, comma-separated list. Example:
                    // flags A and B give "{'A', 'B'}", and no flags give "{}".
                    return "{" + String.Join(", ", allFlags.Select(it => "'" + it + "'")) + "}";
            }
            return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }
}
