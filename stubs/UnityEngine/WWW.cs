// Stand-in for the Unity engine: WWW, an HTTP request over the network, run in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string urlValue;
        volatile bool done;
        byte[] data = new byte[0];
        string errorValue;
        Dictionary<string, string> headersReceived = new Dictionary<string, string>();

        /// <summary>A GET request.</summary>
        public WWW(string url) : this(url, null, null)
        {
        }

        /// <summary>A POST request with the data (a GET when it is null).</summary>
        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        /// <summary>A request with the headers given; a POST with the data, a GET when it is null.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            urlValue = url;
            ThreadPool.QueueUserWorkItem(_ => Run(postData, headers));
        }

        void Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = WebRequest.Create(urlValue);
                var http = request as HttpWebRequest;
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (http == null)
                        {
                            continue;
                        }
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            http.ContentType = h.Value;
                        }
                        else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase))
                        {
                            http.UserAgent = h.Value;
                        }
                        else
                        {
                            http.Headers[h.Key] = h.Value;
                        }
                    }
                }
                if (postData != null)
                {
                    request.Method = "POST";
                    if (http != null && http.ContentType == null)
                    {
                        http.ContentType = "application/x-www-form-urlencoded";
                    }
                    request.ContentLength = postData.Length;
                    using (var body = request.GetRequestStream())
                    {
                        body.Write(postData, 0, postData.Length);
                    }
                }
                using (var response = request.GetResponse())
                {
                    Read(response);
                }
            }
            catch (WebException e)
            {
                var http = e.Response as HttpWebResponse;
                if (http != null)
                {
                    Read(http);
                    errorValue = (int)http.StatusCode + " " + http.StatusDescription;
                    http.Close();
                }
                else
                {
                    errorValue = e.Message;
                }
            }
            catch (Exception e)
            {
                errorValue = e.Message;
            }
            done = true;
        }

        void Read(WebResponse response)
        {
            var received = new Dictionary<string, string>();
            foreach (string key in response.Headers.AllKeys)
            {
                received[key.ToUpperInvariant()] = response.Headers[key];
            }
            var http = response as HttpWebResponse;
            if (http != null)
            {
                received["STATUS"] = "HTTP/" + http.ProtocolVersion + " " + (int)http.StatusCode + " " + http.StatusDescription;
            }
            using (var stream = response.GetResponseStream())
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                data = buffer.ToArray();
            }
            headersReceived = received;
        }

        public string url
        {
            get { return urlValue; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Unity's WWW reports download progress between 0 and 1 while data arrives. This stub
            // jumps straight from 0 to 1 when the background request ends.
            get { return done ? 1f : 0f; }
        }

        /// <summary>Null on success; else what went wrong (for an HTTP error, its status code and text).</summary>
        public string error
        {
            get { return done ? errorValue : null; }
        }

        public byte[] bytes
        {
            get { return done ? data : new byte[0]; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(data) : ""; }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return done ? headersReceived : new Dictionary<string, string>(); }
        }

        /// <summary>The downloaded bundle (its content is not read: the engine's bundle format is not here).</summary>
        public AssetBundle assetBundle
        {
            // Built from the URL string, not from the downloaded bytes, and returned whether or
            // not the download is done. Unity's WWW builds the bundle from the data it downloaded.
            get { return AssetBundle.CreateFromFile(urlValue); }
        }

        /// <summary>
        /// Does nothing here, so a request already queued runs to its end and still fills the
        /// fields. Unity's Dispose aborts a download in progress and releases it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
