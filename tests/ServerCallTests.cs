using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DataModelImplements;
using DataModelRemoteImplements;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>
/// A call through G, connected as Model connects it, goes over HTTP to the server at ApiEndPoint (localhost:5000), signed with the
/// player's common key as APIServerConnection signs it; its reply is applied only when the
/// server's signature holds.
/// </summary>
public class ServerCallTests
{
    internal class Received
    {
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public string Signature;
    }

    static string Hmac(string text, string key)
    {
        using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
        {
            return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// Answers one request on loopback port 5000 with the reply, signed with the key given.
    /// </summary>
    internal static Task<Received> ServeOnce(HttpListener listener, string reply, string signingKey)
    {
        return Task.Run(() =>
        {
            var ctx = listener.GetContext();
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

    internal static HttpListener Listen()
    {
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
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
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:5000/");
        listener.Start();
        return listener;
    }

    internal static void RunFrames(Func<bool> until)
    {
        for (int i = 0; i < 500 && !until(); i++)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void MasterVersionCallIsSignedAndItsReplyRead()
    {
        using (var listener = Listen())
        {
            var served = ServeOnce(listener, "{\"error_code\":0,\"version\":7,\"hash\":\"ab\",\"is_review\":false,\"asset_bundles\":[{\"file_name\":\"font-x\"}]}", APIConfig.responseCommonKey);
            GetMasterVersionResponse response = null;
            G.accountServiceRemote.GetMasterDataVersion((AssetBundlePlatformType)2, r => response = r);
            RunFrames(() => response != null);

            var got = served.Result;
            Assert.Equal("/account/master_version", got.Path);
            Assert.Equal("2", got.Form["platform"]);
            string signed = string.Join("_", got.Form.Concat(new[] { new KeyValuePair<string, string>("request_path", got.Path) })
                .OrderBy(kv => kv.Key).Select(kv => kv.Key + ":" + kv.Value));
            Assert.Equal(Hmac(signed, DeviceInfo.Instance.CommonKey), got.Signature);
            Assert.Equal(7, response.version);
            Assert.Equal("font-x", response.asset_bundles[0].file_name);
        }
    }

    [Fact]
    public void ReplyWithABadSignatureIsRefused()
    {
        using (var listener = Listen())
        {
            var served = ServeOnce(listener, "{\"error_code\":0,\"version\":7,\"hash\":\"ab\",\"is_review\":false,\"asset_bundles\":[]}", "another key");
            GetMasterVersionResponse response = null;
            var errors = new List<string>();
            Application.RegisterLogCallback((condition, stack, type) => errors.Add(condition));
            G.accountServiceRemote.GetMasterDataVersion((AssetBundlePlatformType)2, r => response = r);
            RunFrames(() => errors.Any(e => e.Contains("signature mismatch")));
            Application.RegisterLogCallback(null);

            Assert.NotNull(served.Result);
            Assert.Null(response);
            Assert.Contains(errors, e => e.Contains("signature mismatch"));
        }
    }

    [Fact]
    public void LoginReplyIsAppliedToTheServices()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = Listen())
        {
            // The device's id, as the account's creation leaves it.
            DeviceInfo.Uuid.Generate();
            DeviceInfo.Uuid.Save();
            var served = ServeOnce(listener, ServicesTests.Login, APIConfig.responseCommonKey);
            // The campaign's statuses come with the world map, which the login asks for next.
            var map = served.ContinueWith(t => ServeOnce(listener, "{\"error_code\":0,\"campaign_status\":[{\"campaign_scenario_id\":1,\"difficulty\":1}]," +
                "\"world_map_rivals\":[],\"person_world_map_treasures\":[],\"matching_change_cost\":0}", APIConfig.responseCommonKey).Result);
            bool loggedIn = false;
            Model.Instance.Login(() => loggedIn = true);
            RunFrames(() => loggedIn);

            Assert.Equal("/account/login", served.Result.Path);
            Assert.Equal("/battle/world_map", map.Result.Path);
            Assert.True(Model.Instance.LoggedIn);
            Assert.True(G.battleSrvc.CanAsyncBattle);
            Assert.Equal("p", G.playerService.Name);
            Assert.Equal(2, G.deckService.GetOwnHeroes().Length);
        }
    }
}
