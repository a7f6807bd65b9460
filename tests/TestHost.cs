using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DataModel;
using DataModelImplements;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>The game's clock, set by the test.</summary>
internal class Clock : IClock
{
    public long Now { get; set; }

    public void SetTime(long serverTime)
    {
        Now = serverTime;
    }

    public void SetDeviceTime()
    {
    }
}

/// <summary>
/// What the tests do in the start's and the server's place: the engine's frames, a login reply applied, and the
/// requests the client sends to loopback port 5000 answered and signed as the server stand-in signs them.
/// </summary>
internal static class TestHost
{
    internal class Received
    {
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public string Signature;
    }

    /// <summary>A file of the project, by its path from the project's root.</summary>
    internal static string ProjectFile(params string[] path)
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(System.IO.Path.Combine(dir.FullName, "Client.slnx")))
        {
            dir = dir.Parent;
        }
        return System.IO.Path.Combine(new[] { dir.FullName }.Concat(path).ToArray());
    }

    /// <summary>The services built from a login reply, as DataModelComposition builds them.</summary>
    internal static void Compose(string login)
    {
        G.composition = new DataModelComposition(new AccountLoginResponse((Dictionary<string, object>)MiniJSON.Json.Deserialize(login)));
    }

    /// <summary>Runs frames, as the start does, until the condition holds (at most about ten seconds).</summary>
    internal static void RunFrames(Func<bool> until)
    {
        for (int i = 0; i < 1000 && !until(); i++)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(10);
        }
        Assert.True(until());
    }

    internal static string Hmac(string text, string key)
    {
        using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
        {
            return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }

    /// <summary>A device of its own with the client connected to loopback port 5000, as Model connects it, and the port's listener.</summary>
    internal static HttpListener Listen()
    {
        Engine.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
        ApiEndPoint.server = ApiEndPoint.Server.Localhost;
        if (LoadDB.Instance == null)
        {
            new GameObject("LoadDB").AddComponent<LoadDB>();
        }
        if (Model.Instance == null)
        {
            new GameObject("Model").AddComponent<Model>();
        }
        Model.Instance.InitConnection();
        // A new device: no city commands of an earlier test wait to be saved.
        InteriorCommandManager.Instance.Cleanup();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:5000/");
        listener.Start();
        return listener;
    }

    /// <summary>
    /// Answers one request on loopback port 5000 with the reply, signed with the key given; where a path is given, the
    /// requests before the one to that path are answered with a bare success.
    /// </summary>
    internal static Task<Received> ServeOnce(HttpListener listener, string reply, string signingKey, string path = null)
    {
        return Task.Run(() =>
        {
            var ctx = listener.GetContext();
            while (path != null && ctx.Request.Url.AbsolutePath != path)
            {
                var ok = Encoding.UTF8.GetBytes("{\"error_code\": 0}");
                ctx.Response.Headers["X-AUTH-SIGNATURE"] = Hmac("{\"error_code\": 0}", signingKey);
                ctx.Response.OutputStream.Write(ok, 0, ok.Length);
                ctx.Response.Close();
                ctx = listener.GetContext();
            }
            var got = new Received { Path = ctx.Request.Url.AbsolutePath, Signature = ctx.Request.Headers["X-AUTH-SIGNATURE"] };
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (var pair in body.Split('&'))
            {
                var kv = pair.Split('=');
                got.Form[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
            }
            var data = Encoding.UTF8.GetBytes(reply);
            ctx.Response.Headers["X-AUTH-SIGNATURE"] = Hmac(reply, signingKey);
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
            return got;
        });
    }

    /// <summary>
    /// Logs the player of the reply in, as the title does for a returning player; the world map that the login asks
    /// for next holds the campaign's statuses and the map's treasures given.
    /// </summary>
    internal static void LogIn(HttpListener listener, string reply, string campaignStatus = "[]", string treasures = "[]")
    {
        DeviceInfo.Uuid.Generate();
        DeviceInfo.Uuid.Save();
        var served = ServeOnce(listener, reply, APIConfig.responseCommonKey);
        var map = served.ContinueWith(t => ServeOnce(listener, "{\"error_code\":0,\"campaign_status\":" + campaignStatus + ",\"world_map_rivals\":[],"
            + "\"person_world_map_treasures\":" + treasures + ",\"matching_change_cost\":0}", APIConfig.responseCommonKey).Result);
        bool loggedIn = false;
        Model.Instance.Login(() => loggedIn = true);
        RunFrames(() => loggedIn);
        Assert.True(map.Wait(5000));
        Assert.Equal("/account/login", served.Result.Path);
    }

    /// <summary>
    /// Makes the call, answers its request to the path with the reply and runs frames until the client has what it waits for.
    /// </summary>
    internal static Received Answer(HttpListener listener, string path, string reply, Action call, Func<bool> until)
    {
        var served = ServeOnce(listener, reply, APIConfig.responseCommonKey, path);
        call();
        RunFrames(until);
        Assert.True(served.Wait(5000));
        return served.Result;
    }
}
