/*
 * Each test opens a listener that answers a single request with the given JSON, signed with the
 * given key, then asks for the master version through G and pumps frames. The first test checks
 * what was sent: the path, the platform form field, and a signature that is an HMAC under the
 * device's CommonKey. The second test signs the reply with a different key and expects the client
 * to log a signature mismatch and never call back.
 */
using System.Collections.Generic;
using System.Linq;
using DataModelImplements;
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
    [Fact]
    public void MasterVersionCallIsSignedAndItsReplyRead()
    {
        using (var listener = TestHost.Listen())
        {
            var served = TestHost.ServeOnce(listener, "{\"error_code\":0,\"version\":7,\"hash\":\"ab\",\"is_review\":false,\"asset_bundles\":[{\"file_name\":\"font-x\"}]}", APIConfig.responseCommonKey);
            GetMasterVersionResponse response = null;
            G.accountServiceRemote.GetMasterDataVersion((AssetBundlePlatformType)2, r => response = r);
            TestHost.RunFrames(() => response != null);

            var got = served.Result;
            Assert.Equal("/account/master_version", got.Path);
            Assert.Equal("2", got.Form["platform"]);
            // The form fields plus request_path are sorted by key and joined as key:value with
            // "_", for example "platform:2_request_path:/account/master_version".
            string signed = string.Join("_", got.Form.Concat(new[] { new KeyValuePair<string, string>("request_path", got.Path) })
                .OrderBy(kv => kv.Key).Select(kv => kv.Key + ":" + kv.Value));
            Assert.Equal(TestHost.Hmac(signed, DeviceInfo.Instance.CommonKey), got.Signature);
            Assert.Equal(7, response.version);
            Assert.Equal("font-x", response.asset_bundles[0].file_name);
        }
    }

    [Fact]
    public void ReplyWithABadSignatureIsRefused()
    {
        using (var listener = TestHost.Listen())
        {
            // The reply is signed with "another key" instead of APIConfig.responseCommonKey.
            var served = TestHost.ServeOnce(listener, "{\"error_code\":0,\"version\":7,\"hash\":\"ab\",\"is_review\":false,\"asset_bundles\":[]}", "another key");
            GetMasterVersionResponse response = null;
            var errors = new List<string>();
            Application.RegisterLogCallback((condition, stack, type) => errors.Add(condition));
            G.accountServiceRemote.GetMasterDataVersion((AssetBundlePlatformType)2, r => response = r);
            // The callback never fires, so the wait is on the logged mismatch instead of on the
            // response.
            TestHost.RunFrames(() => errors.Any(e => e.Contains("signature mismatch")));
            Application.RegisterLogCallback(null);

            // The server did receive the request; only the reply was dropped.
            Assert.NotNull(served.Result);
            Assert.Null(response);
        }
    }
}
