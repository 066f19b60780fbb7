// Stand-in for the game's server (the host of SaIServer): HTTP on 127.0.0.1 with the endpoints the game
// posts JSON to (no headers), answering JSON. POST /_auth/facebook {uid, token} -> {key}: a new key per
// auth, remembered for "<uid>@facebook", the uid the game sends afterwards. /user/mail, /user/send_mail and
// /user/del_mail take {uid, _key}; mails are kept per recipient in memory, each given an "_id"; a wrong or
// missing key gets {"err":"key invalid"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServerHost
{
    public static void Main()
    {
        int port;
        if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
            port = 8766;
        using (Start(port))
        {
            Console.WriteLine("Game server on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }

    public static IDisposable Start(int port)
    {
        return new GameServer(port);
    }
}

sealed class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    readonly Dictionary<string, string> keys = new Dictionary<string, string>();          // uid -> key
    readonly Dictionary<string, List<JsonObject>> mails = new Dictionary<string, List<JsonObject>>(); // recipient uid -> mails
    int nextMailId = 1;

    public GameServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public void Dispose()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // closed
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        JsonObject request = null;
        try
        {
            request = JsonNode.Parse(body) as JsonObject;
        }
        catch (Exception)
        {
        }
        JsonObject reply;
        int status = 200;
        if (request == null)
        {
            reply = Error("bad request");
            status = 400;
        }
        else
        {
            lock (gate)
            {
                reply = Handle(context.Request.Url.AbsolutePath, request);
            }
            if (reply == null)
            {
                reply = Error("not found");
                status = 404;
            }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static JsonObject Error(string err)
    {
        return new JsonObject { ["err"] = err };
    }

    static string Text(JsonObject o, string name)
    {
        JsonValue v = o[name] as JsonValue;
        string s;
        return v != null && v.TryGetValue(out s) ? s : null;
    }

    // The reply for a path, or null for an unknown path.
    JsonObject Handle(string path, JsonObject request)
    {
        if (path == "/_auth/facebook")
        {
            string fbId = Text(request, "uid");
            if (fbId == null || Text(request, "token") == null)
                return Error("uid and token required");
            string key = Guid.NewGuid().ToString("N");
            keys[fbId + "@facebook"] = key;
            return new JsonObject { ["key"] = key };
        }
        if (path != "/user/mail" && path != "/user/send_mail" && path != "/user/del_mail")
            return null;

        string uid = Text(request, "uid");
        string known;
        if (uid == null || !keys.TryGetValue(uid, out known) || known != Text(request, "_key"))
            return Error("key invalid");
        List<JsonObject> box = Box(uid);
        JsonArray list = request["mails"] as JsonArray;

        if (path == "/user/mail")
        {
            JsonArray all = new JsonArray();
            foreach (JsonObject mail in box)
                all.Add(mail.DeepClone());
            return new JsonObject { ["mails"] = all };
        }
        if (list == null)
            return Error("mails required");
        if (path == "/user/send_mail")
        {
            foreach (JsonNode node in list)
            {
                JsonObject mail = node as JsonObject;
                string to = mail == null ? null : Text(mail, "uid");
                if (to == null)
                    continue;
                List<JsonObject> toBox = Box(to);
                // a unique_sign is kept once per recipient
                string sign = Text(mail, "unique_sign");
                if (sign != null && toBox.Exists(m => Text(m, "unique_sign") == sign))
                    continue;
                mail = (JsonObject)mail.DeepClone();
                mail["_id"] = (nextMailId++).ToString();
                toBox.Add(mail);
            }
            return new JsonObject();
        }
        // /user/del_mail: the ids are deleted from the requester's own box
        foreach (JsonNode node in list)
        {
            string id = node == null ? null : node.ToString();
            box.RemoveAll(m => Text(m, "_id") == id);
        }
        return new JsonObject();
    }

    List<JsonObject> Box(string uid)
    {
        List<JsonObject> box;
        if (!mails.TryGetValue(uid, out box))
        {
            box = new List<JsonObject>();
            mails[uid] = box;
        }
        return box;
    }
}
