// Stand-in for the game's HTTP server (login and save), for local runs and tests.
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;

namespace GameServer
{
    public class Server
    {
        private class User
        {
            public string PlotStr = "[]";
            public string GirlStr = "[]";
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private readonly int port;
        private readonly string version;
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private int nextId = 10001;
        private HttpListener listener;

        public Server(int port, string version = "1.1")
        {
            this.port = port;
            this.version = version;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string version = args.Length > 1 ? args[1] : "1.1";
            Server server = new Server(port, version);
            server.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (version " + version + ")");

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, e =>
            {
                e.Cancel = true;
                done.Set();
            }))
            {
                done.WaitOne();
            }
            server.Stop();
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        private void Loop()
        {
            HttpListener current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    // The client went away; keep serving.
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            int code = 200;
            object reply;
            if (path != "/Login/UserInfo" && path != "/Game/DataSave")
            {
                code = 404;
                reply = Error("未知的请求路径");
            }
            else if (context.Request.HttpMethod != "POST")
            {
                reply = Error("请使用POST请求");
            }
            else
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                reply = Answer(path, HttpUtility.ParseQueryString(body)["msg"]);
            }

            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(reply, JsonOptions);
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Answer(string path, string msg)
        {
            if (msg == null)
            {
                return Error("缺少msg字段");
            }
            JsonElement root;
            try
            {
                root = JsonDocument.Parse(msg).RootElement;
            }
            catch (JsonException)
            {
                return Error("msg不是合法的JSON");
            }
            if (root.ValueKind != JsonValueKind.Object)
            {
                return Error("msg不是JSON对象");
            }
            string id = Field(root, "ID");
            if (id == null)
            {
                return Error("缺少ID字段");
            }

            lock (users)
            {
                User user;
                if (path == "/Login/UserInfo")
                {
                    if (!users.TryGetValue(id, out user))
                    {
                        while (id == "-1" || users.ContainsKey(id))
                        {
                            id = (nextId++).ToString();
                        }
                        user = new User();
                        users[id] = user;
                    }
                }
                else
                {
                    if (!users.TryGetValue(id, out user))
                    {
                        return Error("用户不存在");
                    }
                    user.PlotStr = Field(root, "plotStr") ?? user.PlotStr;
                    user.GirlStr = Field(root, "girlStr") ?? user.GirlStr;
                }
                return Ok(id, user);
            }
        }

        private static string Field(JsonElement root, string name)
        {
            if (!root.TryGetProperty(name, out JsonElement value) || value.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        private object Ok(string id, User user)
        {
            Dictionary<string, string> data = new Dictionary<string, string>
            {
                ["userID"] = id,
                ["plotUnlockState"] = "100000000000",
                ["maxChicken"] = "0",
                ["plotStr"] = user.PlotStr,
                ["girlStr"] = user.GirlStr,
                ["version"] = version
            };
            return new Dictionary<string, object> { ["status"] = "ok", ["message"] = "", ["data"] = data };
        }

        private static object Error(string message)
        {
            return new Dictionary<string, object>
            {
                ["status"] = "error",
                ["message"] = message,
                ["data"] = new Dictionary<string, string>()
            };
        }
    }
}
