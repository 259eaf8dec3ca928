// Stand-in for the game's servers: game API (under /v1/), offerwall, VOC form and Slack hooks on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>A player as the servers know it; kept in memory only.</summary>
    public sealed class Player
    {
        public string Uuid;
        public string Nick;
        public string Token;          // the sign token, renewed by every sign
        public string AccessToken;    // from auth/token
        public string PushToken;
        public string Country;
        public int? ActionCount;      // null until the game first reports one
    }

    /// <summary>What a route answers.</summary>
    public sealed class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public string Body;
        public string Note;           // an extra line for the request's printed block

        public static Reply Json(object value, int status = 200)
        {
            return new Reply { Status = status, Body = JsonSerializer.Serialize(value) };
        }
    }

    public static class Program
    {
        private static int signResult;
        private static int actionResult;
        private static int nickNumber = 1000;
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        private static readonly Dictionary<string, long> PendingRewards = new Dictionary<string, long>();

        public static int Main(string[] args)
        {
            int port = 5080;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                int n;
                if (value == null || !int.TryParse(value, out n) ||
                    (args[i] != "--port" && args[i] != "--sign-result" && args[i] != "--action-result"))
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--sign-result N] [--action-result N]");
                    return 2;
                }
                if (args[i] == "--port")
                {
                    port = n;
                }
                else if (args[i] == "--sign-result")
                {
                    signResult = n;
                }
                else
                {
                    actionResult = n;
                }
                i++;
            }

            string prefix = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.Error.WriteLine("GameServer cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }

            ManualResetEventSlim stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = context =>
            {
                context.Cancel = true;
                stop.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            {
                Console.WriteLine("GameServer listening on " + prefix);
                Console.Out.Flush();
                Task.Run(() => AcceptLoop(listener));
                stop.Wait();
            }
            listener.Close();
            Console.WriteLine("GameServer stopped");
            Console.Out.Flush();
            return 0;
        }

        private static async Task AcceptLoop(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest http = context.Request;
                MemoryStream body = new MemoryStream();
                http.InputStream.CopyTo(body);
                Request request = new Request(http.HttpMethod, http.RawUrl ?? "/", http.ContentType, body.ToArray());

                // HttpListener itself answers 411 to a POST or PUT without Content-Length (or
                // chunking) yet still hands the request over: it must change nothing here.
                bool refused = (http.HttpMethod == "POST" || http.HttpMethod == "PUT") && http.Headers["Content-Length"] == null &&
                    http.Headers["Transfer-Encoding"] == null;
                Reply reply;
                StringBuilder block = new StringBuilder();
                lock (Gate)
                {
                    try
                    {
                        reply = refused ? new Reply { Status = 411, Body = "Length Required (sent by HttpListener; not handled)" } : Route(request);
                    }
                    catch (Exception e)
                    {
                        reply = Reply.Json(new { result = -1, error = e.Message }, 500);
                    }
                    request.Describe(block);
                    if (reply.Note != null)
                    {
                        block.Append("  ").Append(reply.Note).Append('\n');
                    }
                    block.Append("  -> ").Append(reply.Status).Append(' ').Append(reply.Body).Append('\n');
                    Console.WriteLine(block.ToString());
                    Console.Out.Flush();
                }
                if (refused)
                {
                    return;
                }

                byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: request failed: " + e.Message);
                context.Response.Abort();
            }
        }

        private static Reply Route(Request r)
        {
            if (r.Method != "GET" && r.Method != "POST")
            {
                return Reply.Json(new { result = -1, error = "method not allowed" }, 405);
            }
            string path = r.Path.Length > 1 ? r.Path.TrimEnd('/') : r.Path;
            switch (path)
            {
                case "/v1/users/regist":
                    return RegistPushToken(r);
                case "/v1/sign":
                    return Sign(r);
                case "/v1/users/action_count":
                    return ActionCount(r);
                case "/v1/profiles/action":
                    return ProfilesAction(r);
                case "/v1/auth/token":
                    return Reply.Json(new { result = 0, access_token = AuthToken(r), expires_in = 3600 });
                case "/v1/chat/send":
                    return new Reply { Body = "{\"result\":0}" };
                case "/prod/offerwall/tapjoy":
                    return ClaimRewards(r);
                case "/prod/offerwall/credit":
                    return CreditRewards(r);
                case "/dev/voc":
                    return Voc(r);
            }
            if (path.StartsWith("/services/") && path.Length > "/services/".Length)
            {
                return new Reply { ContentType = "text/plain; charset=utf-8", Body = "ok" };
            }
            return Reply.Json(new { result = -1, error = "unknown path" }, 404);
        }

        private static Reply RegistPushToken(Request r)
        {
            string uuid = r.Get("uuid");
            Player player;
            if (string.IsNullOrEmpty(uuid) || !Players.TryGetValue(uuid, out player))
            {
                player = NewPlayer(Guid.NewGuid().ToString("N"));
            }
            player.PushToken = r.Get("token") ?? player.PushToken;
            player.Country = r.Get("country") ?? player.Country;
            return Reply.Json(new { result = 0, uuid = player.Uuid });
        }

        private static Reply Sign(Request r)
        {
            Player player = FindOrCreate(r);
            player.Token = NewToken();
            return Reply.Json(new
            {
                result = signResult,
                nick = player.Nick,
                time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                token = player.Token,
                action_count = player.ActionCount ?? 0,
                days3 = 1,
                week = 1,
                daily = 1,
                autosell = 1,
            });
        }

        private static Reply ActionCount(Request r)
        {
            int count;
            if (!int.TryParse(r.Get("action_count"), out count))
            {
                return Reply.Json(new { result = -1, error = "action_count must be a number" }, 400);
            }
            Player player = FindOrCreate(r);
            player.ActionCount = count;
            return Reply.Json(new { result = 0, action_count = count });
        }

        private static Reply ProfilesAction(Request r)
        {
            Player player = FindOrCreate(r);
            return Reply.Json(new { result = actionResult, action_count = player.ActionCount ?? 0 });
        }

        private static string AuthToken(Request r)
        {
            string token = NewToken();
            Player player;
            if (r.Get("uuid") != null && Players.TryGetValue(r.Get("uuid"), out player))
            {
                player.AccessToken = token;
            }
            return token;
        }

        private static Reply ClaimRewards(Request r)
        {
            string uuid = r.Get("uuid") ?? string.Empty;
            long rewards;
            PendingRewards.TryGetValue(uuid, out rewards);
            PendingRewards.Remove(uuid);
            return Reply.Json(new { result = 0, rewards = rewards });
        }

        private static Reply CreditRewards(Request r)
        {
            string uuid = r.Get("uuid");
            long amount;
            if (string.IsNullOrEmpty(uuid) || !long.TryParse(r.Get("amount"), out amount) || amount <= 0)
            {
                return Reply.Json(new { result = -1, error = "needs uuid and a positive amount" }, 400);
            }
            long pending;
            PendingRewards.TryGetValue(uuid, out pending);
            if (pending + amount > int.MaxValue)
            {
                return Reply.Json(new { result = -1, error = "pending rewards would pass " + int.MaxValue }, 400);
            }
            PendingRewards[uuid] = pending + amount;
            return Reply.Json(new { result = 0, pending = pending + amount });
        }

        private static Reply Voc(Request r)
        {
            Field data = r.GetField("data");
            string note = "voc: json field " + (r.Get("json") == null ? "missing" : "present") + ", data field ";
            if (data == null)
            {
                note += "missing";
            }
            else
            {
                note += data.Data.Length + " bytes, " + (Request.AsText(data.Data) == null ? "binary" : "UTF-8 text");
            }
            return new Reply { Body = "{\"result\":0}", Note = note };
        }

        /// <summary>The player of the request's uuid, created (with the game's action count) when unknown.</summary>
        private static Player FindOrCreate(Request r)
        {
            string uuid = r.Get("uuid") ?? string.Empty;
            int count;
            bool hasCount = int.TryParse(r.Get("action_count"), out count);
            Player player;
            if (!Players.TryGetValue(uuid, out player))
            {
                player = NewPlayer(uuid);
            }
            if (player.ActionCount == null && hasCount)
            {
                player.ActionCount = count;
            }
            return player;
        }

        private static Player NewPlayer(string uuid)
        {
            nickNumber++;
            Player player = new Player { Uuid = uuid, Nick = "Knight" + nickNumber };
            Players[uuid] = player;
            return player;
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }
    }
}
