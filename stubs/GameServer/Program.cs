// Stands in for the game's server: loopback HTTP (game config, identity / server list / change server, crash log, update list) and TCP game and chat ports with Socket.Core's framing.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Cymevel.MercenarySoldier2.Protocols;
using Socket.Core;

namespace GameServer
{
    /// <summary>
    /// Ports and names of the stand-in server; they match the game URL setting
    /// (Assets/Resources/GameUrl.txt).
    /// </summary>
    public class Settings
    {
        public string Host { get; set; } = "127.0.0.1";
        public int HttpPort { get; set; }
        public int GamePort { get; set; }
        public int ChatPort { get; set; }
        public int ServerId { get; set; }
        public string ServerName { get; set; }
        public string DisplayId { get; set; }
        /// <summary>
        /// Servers of the list (all served by this process); none means just ServerId.
        /// </summary>
        public List<ServerEntry> Servers { get; set; }

        public List<ServerEntry> All
        {
            get
            {
                return Servers != null && Servers.Count > 0 ? Servers
                    : new List<ServerEntry> { new ServerEntry { ServerId = ServerId, ServerName = ServerName, DisplayId = DisplayId } };
            }
        }

        /// <summary>
        /// The server of that id, else the first.
        /// </summary>
        public ServerEntry Find(string id)
        {
            foreach (ServerEntry entry in All)
            {
                if (entry.ServerId.ToString() == id)
                {
                    return entry;
                }
            }
            return All[0];
        }
    }

    public class ServerEntry
    {
        public int ServerId { get; set; }
        public string ServerName { get; set; }
        public string DisplayId { get; set; }
    }

    public static class Program
    {
        private static Settings settings;
        private static Account account;

        /// <summary>
        /// Each request from a client (code and JSON body), for a host in the same process.
        /// </summary>
        public static event Action<LJProtocolCode, string> Received;

        /// <summary>
        /// Whether log lines are written to the console.
        /// </summary>
        public static bool Quiet { get; set; }

        private static HttpListener http;
        private static readonly List<TcpListener> listeners = new List<TcpListener>();
        private static readonly List<TcpClient> clients = new List<TcpClient>();

        public static int Main(string[] args)
        {
            Start(AppContext.BaseDirectory);
            // Runs until standard input closes or "quit" is typed; "drop" closes the open
            // connections.
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                if (line.Trim() == "drop")
                {
                    DropConnections();
                }
            }
            Stop();
            return 0;
        }

        /// <summary>
        /// Starts the HTTP and TCP listeners with settings.json and account.json from dir (a fresh
        /// account each time); a host in the same process (a test) calls this and Stop.
        /// </summary>
        public static void Start(string dir)
        {
            settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(Path.Combine(dir, "settings.json")));
            account = new Account(Path.Combine(dir, "account.json"));

            http = new HttpListener();
            string prefix = string.Format("http://{0}:{1}/", settings.Host, settings.HttpPort);
            http.Prefixes.Add(prefix);
            http.Start();
            Log("http " + prefix);
            HttpListener serving = http;
            // Each blocking loop (HTTP, accepting, one a connection) has a thread of its own: on
            // the pool's threads they would starve the clients' asynchronous sockets and fetches.
            Task.Factory.StartNew(() => ServeHttp(serving), TaskCreationOptions.LongRunning);

            StartTcp(settings.GamePort, "game");
            StartTcp(settings.ChatPort, "chat");

            Log("ready");
        }

        /// <summary>
        /// Closes the listeners and every open game and chat connection (what a dropped
        /// connection looks like to the client).
        /// </summary>
        public static void DropConnections()
        {
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        public static void Stop()
        {
            DropConnections();
            lock (listeners)
            {
                foreach (TcpListener listener in listeners)
                {
                    listener.Stop();
                }
                listeners.Clear();
            }
            if (http != null)
            {
                http.Close();
                http = null;
            }
        }

        internal static void Log(string text)
        {
            if (Quiet)
            {
                return;
            }
            Console.WriteLine("[GameServer] " + text);
        }

        private static string BaseUrl
        {
            get { return string.Format("http://{0}:{1}", settings.Host, settings.HttpPort); }
        }

        #region HTTP

        private static void ServeHttp(HttpListener http)
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    HandleHttp(ctx);
                }
                catch (Exception e)
                {
                    Log("http error: " + e.Message);
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
            }
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        private static void HandleHttp(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            Dictionary<string, string> form = ctx.Request.HttpMethod == "POST" ? ReadForm(ctx.Request) : new Dictionary<string, string>();
            Log("http " + ctx.Request.HttpMethod + " " + path);
            string reply;
            int status = 200;
            switch (path)
            {
                case "/GameConfig.txt":
                case "/AllServerInfo":
                    reply = GameConfig().ToJsonString();
                    break;
                case "/Identify":
                    reply = IdentityReply().ToJsonString();
                    break;
                case "/ChangeServer":
                    string serverId;
                    if (form.TryGetValue("serverid", out serverId))
                    {
                        account.LastServerId = serverId;
                        Log("server changed to " + serverId);
                    }
                    reply = IdentityReply().ToJsonString();
                    break;
                case "/Log":
                    string exception;
                    form.TryGetValue("exception", out exception);
                    Log("crash log: " + exception);
                    reply = string.Empty;
                    break;
                case "/Notice":
                    reply = "Welcome to the stand-in server. No maintenance is planned.";
                    break;
                case "/Resource/ResUpdateList.txt":
                    // Version line, a column line, no entries: nothing to download.
                    reply = "version\t1\nindex\tpath\tloadpoint\tver\tpriority\tforce_update\tsize\tmd5\n";
                    break;
                default:
                    status = 404;
                    reply = string.Empty;
                    break;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// The game config (resource id 0) as LJPDtGameInfo reads it; every URL points back here.
        /// </summary>
        private static JsonObject GameConfig()
        {
            return new JsonObject
            {
                ["GameId"] = 1,
                ["GameName"] = "Mercenary2",
                ["ResourceVersion"] = 1,
                ["AdStatus"] = false,
                ["TalkingData"] = string.Empty,
                ["GameUrls"] = new JsonObject
                {
                    ["ResourceUrl"] = BaseUrl + "/Resource",
                    ["LogUrl"] = BaseUrl + "/Log",
                    ["UpdateUrl"] = string.Empty,
                },
                ["GameServerInfos"] = ServerList(),
                ["GameServerTeams"] = new JsonArray(),
                ["NeedForceUpdate"] = 0,
                ["NoticeState"] = 2,
                ["NoticeUrl"] = BaseUrl + "/Notice",
                ["UpdateState"] = 0,
                ["MaintenanceNoticeState"] = 0,
                ["MaintenanceWillNoticeState"] = 0,
                ["LowSpeedValue"] = 0,
                ["MfaceResVersion"] = 1,
                ["CaldaLioIdentifyServerUrl"] = BaseUrl + "/Identify",
                ["ChangeCaldaLioIdentifyServerUrl"] = BaseUrl + "/ChangeServer",
                ["ChangeCaldaLioIdentifyUrl"] = BaseUrl + "/ChangeServer",
                ["CaldaLioServerInfosUrl"] = BaseUrl + "/AllServerInfo",
                ["CaldaLioSwitchCodeConfirmUrl"] = string.Empty,
                ["CaldaLioAllServerInfoUrl"] = BaseUrl + "/AllServerInfo",
            };
        }

        private static JsonArray ServerList()
        {
            JsonArray list = new JsonArray();
            foreach (ServerEntry entry in settings.All)
            {
                list.Add(new JsonObject
                {
                    ["GameServerIndex"] = list.Count,
                    ["GameServerId"] = entry.ServerId,
                    ["GameServerName"] = entry.ServerName,
                    ["GameServerIp"] = settings.Host,
                    ["DisplayId"] = entry.DisplayId,
                    ["Port"] = settings.GamePort,
                    ["Status"] = 0,
                });
            }
            return list;
        }

        /// <summary>
        /// Last-played server of the account (IdentityServerReturn).
        /// </summary>
        private static JsonObject IdentityReply()
        {
            ServerEntry last = settings.Find(account.LastServerId);
            return new JsonObject
            {
                ["LoginState"] = 0,
                ["Token"] = account.Token,
                ["ServerInfos"] = new JsonObject
                {
                    ["ServerId"] = last.ServerId,
                    ["ServerState"] = 0,
                    ["ServerIp"] = settings.Host,
                    ["Port"] = settings.GamePort,
                    ["ServerName"] = last.ServerName,
                    ["DisplayId"] = last.DisplayId,
                },
            };
        }

        #endregion

        #region TCP

        private static void StartTcp(int port, string name)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(settings.Host), port);
            listener.Start();
            lock (listeners)
            {
                listeners.Add(listener);
            }
            Log(name + " tcp " + settings.Host + ":" + port);
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    Log(name + " connection");
                    Task.Factory.StartNew(() => ServeClient(client, name), TaskCreationOptions.LongRunning);
                }
            }, TaskCreationOptions.LongRunning);
        }

        private static void ServeClient(TcpClient client, string name)
        {
            NetworkStream stream = client.GetStream();
            byte[] head = new byte[ServerCommand.HeadLength];
            try
            {
                while (true)
                {
                    if (!ReadAll(stream, head))
                    {
                        break;
                    }
                    int length = BinaryPrimitives.ReadInt32LittleEndian(head);
                    int code = BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4));
                    bool heartbeat = (head[10] & 0x01) != 0;
                    byte[] body = new byte[length];
                    if (!ReadAll(stream, body))
                    {
                        break;
                    }
                    if (heartbeat)
                    {
                        Send(stream, new ServerMessage(code, new byte[0]) { IsHeartbeat = true });
                        continue;
                    }
                    string json = Encoding.UTF8.GetString(body);
                    LJProtocolCode request = (LJProtocolCode)code;
                    Log(name + " <- " + request + " " + json);
                    Action<LJProtocolCode, string> received = Received;
                    if (received != null)
                    {
                        received(request, json);
                    }
                    LJProtocolCode resultCode;
                    JsonObject reply = account.Answer(request, json, settings, out resultCode);
                    List<KeyValuePair<LJProtocolCode, JsonObject>> messages = Account.TakePushes();
                    if (reply != null)
                    {
                        messages.Insert(0, new KeyValuePair<LJProtocolCode, JsonObject>(resultCode, reply));
                    }
                    foreach (KeyValuePair<LJProtocolCode, JsonObject> message in messages)
                    {
                        string replyJson = message.Value.ToJsonString();
                        Log(name + " -> " + message.Key + " " + replyJson);
                        Send(stream, new ServerMessage((int)message.Key, Encoding.UTF8.GetBytes(replyJson)));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            Log(name + " closed");
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
        }

        private static bool ReadAll(NetworkStream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static void Send(NetworkStream stream, ServerMessage message)
        {
            byte[] bytes = message.GetSendBytes();
            lock (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        #endregion
    }
}
