/*
 * Sends API requests to the game server and turns each response into a success callback, a common
 * error screen or a caller-specific error handler. Call wraps SendAPI, which builds a signed
 * CustomizedPost, checks the response's HMAC signature, parses the JSON and reads error_code
 * before handing it back. Account creation, transfer and login go through Call and update the
 * shared DeviceInfo state: token, person id, auth count, uuid and common key. A later request
 * signs its body with the common key that the earlier account calls stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sisters;
using Jackpot.Network;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// アダプタパターンでサーバーとの通信を表現
/// このクラスがいるファイルをrequire
/// </summary>
public class APIServerConnection : IAPIServerConnection
{
    /// <summary>
    /// Codes passed to the fatal reboot dialog for transport-level failures; they sit in the 10000
    /// range, apart from the 20000-range purchase codes below.
    /// </summary>
    public enum HTTPConnectionErrorCode {
        HTTPTimeoutErrorCode = 10001,
        HTTPNoConnectionErrorCode = 10002,
        DataDownloadErrorCode = 10003,
    }

    /// <summary>
    /// Purchase-flow failure codes numbered from 20001, so they cannot collide with the 10000-range
    /// transport codes.
    /// </summary>
    public enum PlatformServiceErrorCode {
        BillingNotSupportedErrorCode = 20001,
        FailedOnPrePurchase = 20002,
        DeferredOnPlatformPurchase = 20003,
        FailedOnPlatformPurchase = 20004,
        FailedOnPurchasedRequest = 20005,
        FailedOnPlatformFinishPurchase = 20006,
        FailedOnReQuery = 20007,        // 再問い合わせ (※ MS では該当ケースない)
        InvalidOperation = 20008,       // 何らかの制約で購入不能だった場合
    }

    /// <summary>
    /// When false, no response moves RuntimeClock, even for calls made with syncTime set.
    /// </summary>
    private bool mSetClockToResponse;

    public APIServerConnection(bool setClockToResponse = true) {
        mSetClockToResponse = setClockToResponse;
    }

    /// <summary>
    /// 実行中プラットフォーム
    ///
    /// 固定値がいいかと思ったので固定値packするけど別にif文でもいい
    /// </summary>
    public static int PlatformCode {
        // Sent as the X-PLATFORM header. The editor check comes first, so running in the editor
        // never reaches the runtime platform switch.
        get {
            if (Application.isEditor) {
                return EditorPlatformCode;
            }
            switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
                return 1;
            case RuntimePlatform.Android:
                return 2;
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WP8Player:
                return 3;
            default:
                return 99;
            }
        }
    }

    /// <summary>
    /// The editor reports 2, the same code as Android, so editor requests carry the Android
    /// platform header.
    /// </summary>
    public static int EditorPlatformCode {
        get { return  2; }
    }

    /// <summary>
    /// サーバーに対する通信の処理自体は
    /// NetworkManager のコルーチンに渡される
    /// </summary>
    public void Call(string apipath, Dictionary<string, string> payload, Action<Dictionary<string, object>> callback, Dictionary<ErrorCode, System.Action> errorCallback, bool secure = false, bool syncTime = false, int retryCount = 3, float timeout = 10f)
    {
        // Responses that pass signature and JSON checks arrive here with their error_code;
        // transport-level failures go to the second lambda instead.
        SendAPI(apipath, payload,
                (errorCode, data) =>
        {
            if (errorCode == ErrorCode.SUCCESS) {
                callback(data);
            } else {

                // Common codes are checked before errorCallback, so a caller's handler for, say,
                // MAINTENANCE is never reached.
                System.Action act = TryHandleCommonError(errorCode, data);
                if (act != null) {
                    Game.Instance.Launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(act));
                } else {
                    // A per-call handler is used only when its dictionary has an entry for this
                    // exact code; a null dictionary falls straight through to the throw.
                    if (errorCallback != null && errorCallback.ContainsKey(errorCode)) {
                        Game.Instance.Launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(
                                                      () => { errorCallback[errorCode](); }));
                    } else {
                        // This lambda runs inside SendAPI's try block, so this exception is caught
                        // there, logged, and turned into the generic API exception dialog.
                        string description = data.ContainsKey("description") ? (data["description"] as string) : string.Empty;
                        throw new NotImplementedException(errorCode + " : " + description);
                    }
                }
            }
        },
                (sender, response) =>
        {
            // Timeouts and failures with error text each show a fatal dialog and reboot; any other
            // failure logs the URL, status and every header before throwing.
            if(response.Status == HTTPStatus.RequestTimeout) {
                Debug.LogWarning("Warning: TIMEOUT! @" + sender.Uri.AbsoluteUri + " : response recieving timeout");
                Game.Instance.ShowFatalErrorDialogAndReboot((int)HTTPConnectionErrorCode.HTTPTimeoutErrorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_TIME_OUT_DES"));
            } else if(response.HasErrorText) {
                Debug.LogWarning("Warning: CONNECTION ERROR! @" + sender.Uri.AbsoluteUri + " : [StatusCode "  + response.Status + "] " + response.ErrorText);
                Game.Instance.ShowFatalErrorDialogAndReboot((int)HTTPConnectionErrorCode.HTTPNoConnectionErrorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_CONNECT_DES"));
            } else {
                Debug.LogError("API error: " + sender.Uri.AbsoluteUri);
                Debug.LogError("Status: " + response.Status);
                Debug.LogError("Headers:");
                foreach (KeyValuePair<string, string> pair in response.Headers) {
                    Debug.LogError(pair.Key + ":" + pair.Value);
                }
                throw new NotImplementedException(response.Status + " : " + response.ErrorText);
            }
        },
                secure, syncTime, retryCount, timeout);
    }

    /// <summary>
    /// Returns a deferred UI action for error codes every API shares, or null when the caller's own
    /// handling should apply. The explanation fields are read now, so a missing key throws here and
    /// is caught by SendAPI's response handler.
    /// </summary>
    private System.Action TryHandleCommonError(ErrorCode errorCode, Dictionary<string, object> data)
    {
        switch (errorCode) {
        case ErrorCode.FORCE_UPDATE:
            {
                Dictionary<string, object> explanation = (Dictionary<string, object>)data["explanation"];
                string description = (string)explanation["description"];
                return () => { NotificationScreen.ShowForceUpdate(description); };
            }
        case ErrorCode.MAINTENANCE:
            {
                Dictionary<string, object> explanation = (Dictionary<string, object>)data["explanation"];
                string description = (string)explanation["description"];
                // end_at can be JSON null, which unboxes to a null long? here.
                long? endAt = (long?)explanation["end_at"];
                return () => { NotificationScreen.ShowMaintenance(description, endAt); };
            }
        case ErrorCode.USER_BANNED:
            {
                Dictionary<string, object> explanation = (Dictionary<string, object>)data["explanation"];
                string description = (string)explanation["description"];
                long? endAt = (long?)explanation["end_at"];
                // A dateless ban drops any end_at the server sent, so the limitation screen gets
                // null.
                if ((bool)explanation["is_dateless"]) {
                     endAt = null;
                }
                return () => { NotificationScreen.ShowAccessLimitation(description, endAt); };
            }
        case ErrorCode.INVALID_MASTERDATA:
            {
                Dictionary<string, object> explanation = (Dictionary<string, object>)data["explanation"];
                // MiniJSON numbers are boxed longs, so the value is unboxed as long before
                // narrowing to int.
                int newVersion = (int)(long)explanation["version"];
                // A reboot is offered only when the server's version demands a DB update;
                // otherwise the exception below is caught by SendAPI's handler like any other
                // response failure.
                if (LoadDB.Instance.CheckDBUpdateDemand(newVersion)) {
                    return () => {
                        Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_INVALID_MASTERDATA_DES"));
                    };
                } else {
                    // invalid_masterdata in spite of loading correct masterdata
                    throw new Exception("shouldn't happen: server mastar data is older than or equal to local's");
                }
            }
        case ErrorCode.INVALID_AUTH_COUNT:
            {
                Dictionary<string, object> explanation = (Dictionary<string, object>)data["explanation"];
                int authCount = (int)(long)explanation["auth_count"];
                // The server's count is stored before the dialog, so the next Login sends it plus
                // one; for example, 41 from the server makes Login send 42.
                DeviceInfo.Instance.AuthCount = authCount;
                return () => {
                    Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_INVALID_AUTH_COUNT_DES"));
                };
            }
        case ErrorCode.INVALID_TOKEN:
            {
                return () => {
                    Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_INVALID_TOKEN_DES"));
                };
            }
        case ErrorCode.NO_CONTENT:
            {
                return () => {
                    Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_BAD_REQUEST_DES"));
                };
            }
        case ErrorCode.CONFLICT_CHANGES:
            {
                return () => {
                    Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_CONFLICT_CHANGES"));
                };
            }
        case ErrorCode.INVALID_ARGS:
        case ErrorCode.BAD_REQUEST:
            // Bad Request to Server
            {
                // Logs the server's description and echoed payload; these keys must be present, or
                // the lookup throws into SendAPI's catch.
                Debug.LogError("[Server] " + data["description"] + "\n" + data["payload"] + "\n");
                // NOTE: This error should fix Client
                return () => {
                    Game.Instance.ShowFatalErrorDialogAndReboot((int)errorCode, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_BAD_REQUEST_DES"));
                };
            }
        }

        // Null tells Call to try the caller's errorCallback next.
        return null;
    }


    /// <summary>
    /// 実際にサーバーにAPIをcallする
    ///
    /// path: /api/より後ろのエンドポイント部分
    /// payload: repost の body
    /// onRecieve: ErrorCodeと返されたJsonDataを渡すコールバック
    /// onHttpRequestError: HTTPリクエスト自体のエラー時
    /// </summary>
    private void SendAPI(string path, Dictionary<string, string> payload, Action<ErrorCode, Dictionary<string, object> > onReceive, Action<HTTPRequest, HTTPResponse> onHttpRequestError, bool secure, bool syncTime, int retryCount, float timeout)
    {
        // Removes every leading slash, so "//account/login" becomes "account/login" before the
        // base URL is prefixed.
        while (path.StartsWith("/")) {
            path = path.Substring(1);
        }

        if (secure) {
            path = ApiEndPoint.BaseUrlSSL + path;
        } else {
            path = ApiEndPoint.BaseUrl + path;
        }
        // Each call gets a fresh request_id GUID in the query. Token, person id, language and
        // common key are read from DeviceInfo now, so they reflect any changes made just before
        // this call.
        CustomizedPost req = new CustomizedPost(
            path + "?request_id=" + Guid.NewGuid().ToString(),
            payload,
            DeviceInfo.Instance.Token,
            DeviceInfo.Instance.PersonId,
            APIServerConnection.PlatformCode.ToString(),
            AppConfig.version,
            DeviceInfo.Instance.LanguageCode,
            DeviceConfig.OSVersion,
            Encoding.UTF8.GetBytes(DeviceInfo.Instance.CommonKey),
            LoadDB.Instance.Version
        );

        req.RetryCount = retryCount;
        req.Timeout = timeout;

        req.ResponseHandler +=
            delegate(HTTPRequest sender, HTTPResponse response) {
                try {
                    // The signature is checked before parsing: HMAC-SHA1 of the raw body text
                    // keyed with responseCommonKey, compared as a case-sensitive lowercase hex
                    // string.
                    if (!response.Headers.ContainsKey("X-AUTH-SIGNATURE")) {
                        throw new Exception("no auth signature");
                    }
                    string sign = Hmac(Encoding.UTF8.GetBytes(response.Text), Encoding.UTF8.GetBytes(APIConfig.responseCommonKey));
                    if (sign != response.Headers["X-AUTH-SIGNATURE"]) {
                        throw new Exception("signature mismatch");
                    }


                    // Anything that is not a JSON object, such as an array or invalid text, comes
                    // back as null.
                    Dictionary<string, object> jsondata = MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
                    if (jsondata == null) {
                        throw new Exception("json deserialize failure");
                    }

                    // The clock is set before error_code is examined, so error responses also move
                    // it; a missing timestamp key throws into the catch below.
                    if (syncTime && mSetClockToResponse) {
                        RuntimeClock.Instance.SetTime((long)jsondata["timestamp"]);
                    }

                    if (!jsondata.ContainsKey("error_code")) {
                        throw new Exception("error_code not found in the response");
                    }

                    // "as long?" yields null for a non-integer error_code, such as a string or a
                    // fractional number.
                    long? errorCode = jsondata["error_code"] as long?;
                    if (!errorCode.HasValue) {
                        throw new Exception("could not parse error_code");
                    }

                    // onReceive runs inside this try, so exceptions from callbacks and error
                    // handlers land in the catch as well.
                    onReceive((ErrorCode)errorCode, jsondata);
                } catch (Exception e) {
                    // On any failure, onReceive is not reached, or is cut short, and the user sees
                    // the generic API exception dialog after the loading indicator is closed.
                    Debug.LogError(((string)"[Response]").Red() + e.Message);
                    Game.Instance.Launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(UICommonDialog.ShowAPIExceptionError));
                }
            };

        req.ErrorHandler +=
            delegate(HTTPRequest sender, HTTPResponse response) {
                onHttpRequestError(sender, response);
            };

        req.Send();
    }

    /// <summary>
    /// Creates a new account. On success it stores the server's person id and the unmasked common
    /// key, then persists the uuid generated for this request.
    /// </summary>
    public void AccountCreate(Action<Dictionary<string, object>> onAccountCreateResponse, DataModelRemote.AccountCreateRequest request, Dictionary<ErrorCode, System.Action> errorCallback) {
        // The identity is reset first, so the request is built with person id 0 and therefore
        // carries no X-PERSON-ID header.
        DeviceInfo.Instance.Token = string.Empty;
        DeviceInfo.Instance.PersonId = 0;
        DeviceInfo.Uuid.Clear();
        // The random mask goes to the server RSA-encrypted; the server returns common_key XORed
        // with it, and Unmask reverses that locally.
        var mask = GenerateMask();
        Dictionary<string, string> main = new Dictionary<string, string>() {
            { "mask", RsaEncrypt(mask, APIConfig.rsaPublicKey) },
            { "uuid", DeviceInfo.Uuid.Generate() },
            { "name", request.Name },
            { "main_civilization_id", request.CivId.ToString() },
            { "locale_identifer", DeviceConfig.LocaleIdentifier },
            { "device_id", DeviceConfig.DeviceIdentifer },
            { "device_model", DeviceConfig.DeviceModel },
        };
        // Linking fields are added only when the request carries a data link.
        if (request.DataLink != null) {
            var dl = request.DataLink;
            main["service_type"] = ((int)dl.service_type).ToString();
            main["service_id"]   = dl.service_id;
            main["passcode"]     = dl.passcode;
        }
        // Sent through the secure base URL, without clock sync and with a retry count of 0.
        Call("account/create",
             main,
             data => {
                 DeviceInfo.Instance.PersonId = (int)(long)data["person_id"];
                 DeviceInfo.Instance.CommonKey = Encoding.UTF8.GetString(Unmask((string)data["common_key"], mask));
                 // The uuid is saved only after a successful response, so a failed create does not
                 // persist it.
                 DeviceInfo.Uuid.Save();
                 onAccountCreateResponse(data);
             },
             errorCallback,
             true, false, 0);
    }

    /// <summary>
    /// Logs in with the stored uuid and stores the returned token. It passes no error handlers, so
    /// any code not handled as a common error ends in the generic exception dialog.
    /// </summary>
    public void Login(Action<Dictionary<string, object>> onLoginResponse) {
        Call("account/login",
             new Dictionary<string, string>{
                 {"auth_count", (DeviceInfo.Instance.AuthCount + 1).ToString()},
                 {"uuid", DeviceInfo.Uuid.Get()}},
             (Dictionary<string, object> data) => {
                 DeviceInfo.Instance.Token = (string)data["token"];
                 DeviceInfo.Instance.IncrementAuthCount();
                 onLoginResponse(data);
             },
             null,
             true, true);
    }

    /// <summary>
    /// Moves an existing account onto this device using the linking service credentials, then
    /// stores a fresh common key exactly as AccountCreate does.
    /// </summary>
    public void AccountTransfer(Action<Dictionary<string, object>> onDeviceLinkResponse, int personId, PersonDataLink dataLink, Dictionary<ErrorCode, System.Action> errorCallback) {
        var mask = GenerateMask();
        Call("account/transfer",
             new Dictionary<string, string>{
                 { "mask", RsaEncrypt(mask, APIConfig.rsaPublicKey) },
                 { "uuid", DeviceInfo.Uuid.Generate() },
                 { "service_type", ((int)dataLink.service_type).ToString() },
                 { "service_id", dataLink.service_id },
                 { "passcode", dataLink.passcode },
                 { "person_id", personId.ToString() },
                 { "device_id", DeviceConfig.DeviceIdentifer },
                 { "device_model", DeviceConfig.DeviceModel }
             },
             (Dictionary<string, object> data) => {
                 // The person id comes from the argument rather than from the response.
                 DeviceInfo.Instance.PersonId = personId;
                 DeviceInfo.Instance.CommonKey = Encoding.UTF8.GetString(Unmask((string)data["common_key"], mask));
                 DeviceInfo.Uuid.Save();
                 onDeviceLinkResponse(data);
             },
             errorCallback,
             true, false);
    }

    /// <summary>
    /// 40 random bytes from the cryptographic RNG, used once per account create or transfer.
    /// </summary>
    private static byte[] GenerateMask() {
        byte[] buf = new byte[40];
        new RNGCryptoServiceProvider().GetBytes(buf);
        return buf;
    }

    /// <summary>
    /// XORs the base64-decoded bytes with the mask, repeating the mask; for example, byte 41 uses
    /// maskByte[41 % 40] = maskByte[1].
    /// </summary>
    private static byte[] Unmask(string str, byte[] maskByte) {
        byte[] result = System.Convert.FromBase64String(str);
        for (int i = 0; i < result.Length; i++) {
            result[i] ^= maskByte[i % maskByte.Length];
        }
        return result;
    }

    /// <summary>
    /// A POST that adds the payload as body fields, sets identity headers and signs the body and
    /// path with the common key.
    /// </summary>
    private class CustomizedPost : Post {
        /// <summary>
        /// The canonical string that was last signed, kept after GenerateRequestSigniture runs.
        /// </summary>
        public string raw { get; private set; }

        public CustomizedPost(

            string path,
            Dictionary<string, string> payload,
            string token,
            int personId,
            string platform,
            string appversion,
            LanguageCode language,
            string osversion,
            byte[] commonKey,
            int dbversion
            ) : base(path)
        {
            // All bodies, including updated_at, are added before the signature is computed, so
            // every field is covered by it.
            foreach (var kv in payload) {
                AddBody(kv.Key, kv.Value);
            }
            AddBody("updated_at", dbversion.ToString());

            // Header
            if (token != null) {
                SetHeader("X-AUTH-TOKEN", token);
            }

            // Person id 0 and language value 0 mean "not set", and their headers are skipped.
            if (personId != 0) {
                SetHeader("X-PERSON-ID", personId.ToString());
            }

            if (platform != null) {
                SetHeader("X-PLATFORM", platform);
            }

            if (appversion != null) {
                SetHeader("X-APP-VERSION", appversion);
            }

            if (language != 0) {
                SetHeader("X-LANGUAGE", ((int)language).ToString());
            }

            if (osversion != null) {
                SetHeader("X-OS-VERSION", osversion);
            }

            // Computed after every AddBody, over all body fields plus the request URI's
            // AbsolutePath.
            if (commonKey != null) {
                SetHeader("X-AUTH-SIGNATURE", GenerateRequestSigniture(GetAllBodies(), Uri.AbsolutePath, commonKey));
            }
            if (!String.IsNullOrEmpty(ApiEndPoint.developmentSymbol)) {
                SetHeader("X-DEVELOPMENT-SYMBOL", ApiEndPoint.developmentSymbol);
            }
        }


        /// <summary>
        /// Builds "key:value" pairs sorted by key and joined with "_"; for example, bodies uuid=u1
        /// and updated_at=7 with path /api/x give "request_path:/api/x_updated_at:7_uuid:u1", which
        /// is then HMAC-signed.
        /// </summary>
        private string GenerateRequestSigniture(Dictionary<string, List<string>> param, string path, byte[] commonKey) {
            string kvseparator = "_";
            string intraseparator = ":";

            var sortedParameter = new SortedDictionary<string, string>();

            sortedParameter.Add("request_path", path);
            foreach (var kvt in param) {
                // Each body key must hold exactly one value, or signing fails with an exception.
                if(kvt.Value.Count != 1) {
                    throw new Exception("invalid body");
                }
                // Keys are lowercased, so two keys that differ only in case, or a body named
                // request_path, make Add throw.
                sortedParameter.Add(kvt.Key.ToLower(), kvt.Value[0]);
            }

            // Reset so the separator logic starts fresh if the signature is regenerated.
            this.raw = string.Empty;
            foreach (var kvt in sortedParameter) {
                if (raw.Length != 0) {
                    this.raw += kvseparator;
                }
                this.raw += String.Format("{0}{1}{2}", kvt.Key, intraseparator, kvt.Value);
            }

            return Hmac(Encoding.UTF8.GetBytes(raw), commonKey);
        }
    }

    /// <summary>
    /// Returns the HMAC-SHA1 digest as 40 lowercase hex characters, with BitConverter's dashes
    /// removed.
    /// </summary>
    private static string Hmac(byte[] data, byte[] keyData) {
        var hmac = new HMACSHA1(keyData);
        var hash = hmac.ComputeHash(data);
        hmac.Clear();
        return BitConverter.ToString(hash).ToLower().Replace("-", string.Empty);
    }

    /// <summary>
    /// Encrypts with OAEP padding (the true argument) using an XML-format public key and returns
    /// base64 text.
    /// </summary>
    private static string RsaEncrypt(byte[] data, string publicKey) {
        var rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(publicKey);
        var encrypted = rsa.Encrypt(data, true);
        return Convert.ToBase64String(encrypted);
    }
}
