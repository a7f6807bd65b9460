/// API エンドポイントの情報
public class ApiEndPoint {
    /// <summary>
    /// When non-empty, it is sent as the X-DEVELOPMENT-SYMBOL header, and it moves dev static
    /// assets from the CDN host to the API host.
    /// </summary>
    public static string developmentSymbol;

    public ApiEndPoint() {
    }

    public enum Server {
        Localhost = 0,
        Release,       // リリースブランチ
        ReleaseNext,   // 次のリリースブランチ
        MSReview,      // applereview用
        Staging,       // ステージング環境
        Production,    // 本番環境
    }

    /// <summary>
    /// Every URL property reads this field on each access, so changing it redirects all later
    /// requests.
    /// </summary>
    public static Server server = Server.Production;

    public static bool IsProduction {
        get { return server == Server.Production; }
    }

    public enum Env
    {
        Tst = 0,
        Dev,
    }

    /// <summary>
    /// The environment affects only the Release, ReleaseNext and MSReview hosts and the master DB
    /// file name.
    /// </summary>
    public static Env env = Env.Dev;

    public static string BaseUrl {
        get {
            return "http://" + GetApiPath(server, env);
        }
    }

    public static string BaseUrlSSL {
        get {
            if (server == Server.Localhost ||
                server == Server.Release ||
                server == Server.ReleaseNext ||
                server == Server.MSReview ||
                server == Server.Staging ||
                server == Server.Production
                ) {
                return BaseUrl;
            } else {
                return "https://" + GetApiPath(server, env);
            }
        }
    }

    /// <summary>
    /// The {0} placeholder is left for the caller's string.Format to fill with an id; Localhost
    /// serves the DB from an API test route instead of the static tree.
    /// </summary>
    public static string MasterDbUrl {
        get {
            if (server == Server.Localhost) {
                return BaseUrl + "test/clientdb?id={0}";
            } else {
                return StaticPath + "md/client.db?id={0}";
            }
        }
    }

    public static string MasterDbName {
        get {
            // Staging and Production share one name; other servers prefix the environment name, so
            // Env.Dev gives "Dev_masterdb".
            switch (server) {
                case Server.Staging:
                case Server.Production:
                    return "masterdb";
                default:
                    return env.ToString() + "_masterdb";
            }
        }
    }

    /// <summary>
    /// Static root for master data and asset bundles: each server has its own path under the static
    /// host, and Localhost falls back to a fixed local port.
    /// </summary>
    public static string StaticPath {
        get {
            var hostname = "http://" + GetFQDN(server, env, true);
            switch(server) {
                case Server.Release:
                    return hostname + "/release/static/";
                case Server.ReleaseNext:
                    return hostname + "/release-next/static/";
                case Server.MSReview:
                    return hostname + "/develop/static/";
                case Server.Staging:
                    return hostname + "/static/main/";
                case Server.Production:
                    // クライアントレビュー時は特別なMD、ABのダウンロード先を使用する
                    if (Model.Instance.IsReview) {
                        return hostname + "/static/review/";
                    }
                    return hostname + "/static/main/";
                default:
                    return "http://localhost:5000/";
            }
        }
    }

    /// <summary>
    /// Asset bundles live under "ab/" beneath whatever StaticPath currently resolves to.
    /// </summary>
    public static string BundlePath {
        get {
            return StaticPath + "ab/";
        }
    }

    /// <summary>
    /// Maps the currently selected server to host plus API path prefix; Staging and Production use
    /// the root path.
    /// </summary>
    private static string GetApiPath(Server currentServer, Env currentEnv) {
        var host = GetFQDN(server, env, false);
        switch (server) {
            case Server.Release:
                return host + "/release/";
            case Server.ReleaseNext:
                return host + "/release-next/";
            case Server.MSReview:
                return host + "/develop/";
            case Server.Staging:
            case Server.Production:
                return host + "/";
            default:
                return "localhost:5000/";
        }
    }

    private static string GetFQDN(Server currentServer, Env currentEnv, bool isStatic)
    {
        // Release-family servers pick a host by environment: Tst has its own host, and Dev static
        // requests without a development symbol go to the dev CDN.
        switch(currentServer) {
        case Server.MSReview:
        case Server.Release:
        case Server.ReleaseNext:
            if(currentEnv == Env.Tst) {
                return "tst.game-api.example";
            } else if (isStatic && string.IsNullOrEmpty(developmentSymbol)) {
                return "cdn-dev.game-api.example";
            } else {
                return "dev.game-api.example";
            }
        case Server.Staging:
            return "stg.game-api.example";
        case Server.Production:
            // Outside release builds, any Production URL throws, including BaseUrl, StaticPath and
            // the bundle and DB paths built on them.
            if (!AppConfig.IsReleaseBuild) {
                throw new System.ArgumentException("ダメゼッタイ");
            }
            if (isStatic) {
                return "cdn.game-api.example";
            } else {
                return "prod.game-api.example";
            }
        default:
            return "localhost";
        }
    }
}
