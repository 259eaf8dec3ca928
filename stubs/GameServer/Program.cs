// Stand-in for the game's servers: game API (under /v1/), offerwall, VOC form and Slack hooks on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer;

/// <summary>A player as the servers know it; kept in memory only.</summary>
public sealed class Player
{
    public string Uuid;
    public string Nick;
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
        for (int i = 0; i < args.Length; i += 2)
        {
            int n = 0;
            if (i + 1 >= args.Length || !int.TryParse(args[i + 1], out n) ||
                (args[i] != "--port" && args[i] != "--sign-result" && args[i] != "--action-result"))
            {
                Console.Error.WriteLine("usage: GameServer [--port N] [--sign-result N] [--action-result N]");
                return 2;
            }
            port = args[i] == "--port" ? n : port;
            signResult = args[i] == "--sign-result" ? n : signResult;
            actionResult = args[i] == "--action-result" ? n : actionResult;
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
        Console.WriteLine("GameServer listening on " + prefix);
        while (true)
        {
            try
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Serve(context));
            }
            catch (HttpListenerException)
            {
            }
        }
    }

    /// <summary>Answers one request and prints it: method, path, body, then the answer.</summary>
    private static void Serve(HttpListenerContext context)
    {
        try
        {
            HttpListenerRequest http = context.Request;
            MemoryStream body = new MemoryStream();
            http.InputStream.CopyTo(body);
            Request request = new Request(http.HttpMethod, http.RawUrl ?? "/", http.ContentType, body.ToArray());
            Reply reply;
            StringBuilder block = new StringBuilder();
            lock (Gate)
            {
                try
                {
                    reply = Route(request);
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
                return Reply.Json(new { result = actionResult, action_count = FindOrCreate(r).ActionCount ?? 0 });
            case "/v1/auth/token":
                return Reply.Json(new { result = 0, access_token = NewToken(), expires_in = 3600 });
            case "/v1/chat/send":
                return new Reply { Body = "{\"result\":0}" };
            case "/prod/offerwall/tapjoy":
                return ClaimRewards(r);
            case "/prod/offerwall/credit":
                return CreditRewards(r);
            case "/dev/voc":
                return Voc(r);
        }
        // Like a Slack incoming webhook, this answers ok as plain text. Unlike Slack, it accepts
        // any JSON body, even one with no text or blocks, which Slack rejects with 400 no_text. It
        // also accepts any hook path after /services/, where Slack answers an unknown hook with an
        // error.
        if (path.StartsWith("/services/") && path.Length > "/services/".Length)
        {
            // A hook takes a JSON body only, as the chat service's hooks do.
            return r.BodyIsJson ? new Reply { ContentType = "text/plain; charset=utf-8", Body = "ok" }
                : new Reply { Status = 400, ContentType = "text/plain; charset=utf-8", Body = "invalid_payload" };
        }
        return Reply.Json(new { result = -1, error = "unknown path" }, 404);
    }

    /// <summary>Push-token registration: a new uuid unless the request names a known one.</summary>
    private static Reply RegistPushToken(Request r)
    {
        string uuid = r.Get("uuid");
        Player player;
        if (string.IsNullOrEmpty(uuid) || !Players.TryGetValue(uuid, out player))
        {
            player = NewPlayer(Guid.NewGuid().ToString("N"));
        }
        return Reply.Json(new { result = 0, uuid = player.Uuid });
    }

    private static Reply Sign(Request r)
    {
        Player player = FindOrCreate(r);
        return Reply.Json(new
        {
            result = signResult,
            nick = player.Nick,
            time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            token = NewToken(),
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
        int.TryParse(r.Get("action_count"), out count);
        FindOrCreate(r).ActionCount = count;
        return Reply.Json(new { result = 0, action_count = count });
    }

    /// <summary>The offerwall claim: pays and clears what was credited to the uuid.</summary>
    private static Reply ClaimRewards(Request r)
    {
        string uuid = r.Get("uuid") ?? string.Empty;
        long rewards;
        PendingRewards.TryGetValue(uuid, out rewards);
        PendingRewards.Remove(uuid);
        return Reply.Json(new { result = 0, rewards = rewards });
    }

    /// <summary>Stands for the offer network's server-to-server callback: credits amount to uuid.</summary>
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
        PendingRewards[uuid] = pending + amount;
        return Reply.Json(new { result = 0, pending = pending + amount });
    }

    private static Reply Voc(Request r)
    {
        if (!Request.IsJson(r.Get("json")))
        {
            return Reply.Json(new { result = -1, error = "json field is no JSON" }, 400);
        }
        Field data = r.GetField("data");
        string note = "voc: json field " + (r.Get("json") == null ? "missing" : "present") + ", data field "
            + (data == null ? "missing" : data.Data.Length + " bytes, " + (Request.AsText(data.Data) == null ? "binary" : "UTF-8 text"));
        return new Reply { Body = "{\"result\":0}", Note = note };
    }

    /// <summary>The player of the request's uuid, created (with the game's action count) when unknown.</summary>
    private static Player FindOrCreate(Request r)
    {
        string uuid = r.Get("uuid") ?? string.Empty;
        int count;
        Player player;
        if (!Players.TryGetValue(uuid, out player))
        {
            player = NewPlayer(uuid);
        }
        if (player.ActionCount == null && int.TryParse(r.Get("action_count"), out count))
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
