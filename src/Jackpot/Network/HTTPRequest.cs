/*
 * Sends one HTTP request off the main thread and delivers its outcome back on it. Send registers
 * the request with Config, builds the body once and starts an attempt. Each attempt runs the
 * blocking Fetch on a pool thread, then posts Finish through MainThreadDispatcher, which either
 * starts the next attempt or calls the matching handler. Cancel, called by Config, sets a flag
 * that makes Finish drop the reply, and it aborts the attempt in flight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Jackpot.Network
{
    /// <summary>
    /// An HTTP request sent in the background. The reply is handed to ResponseHandler (a 2xx status)
    /// or, once the retries are spent, to ErrorHandler, on the main thread.
    /// </summary>
    public abstract class HTTPRequest
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        /// <summary>
        /// These fields are written on one thread and read on another, hence volatile. current is
        /// the attempt in flight; it is set only while Fetch runs, so Cancel can abort it.
        /// </summary>
        volatile bool cancelled;
        volatile HttpWebRequest current;

        protected HTTPRequest(string url)
        {
            Uri = new Uri(url);
            Timeout = 10f;
        }

        public Uri Uri { get; private set; }

        /// <summary>
        /// How many times a failed request is sent again before ErrorHandler is called.
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Seconds to wait for each attempt.
        /// </summary>
        public float Timeout { get; set; }

        public event Action<HTTPRequest, HTTPResponse> ResponseHandler;

        public event Action<HTTPRequest, HTTPResponse> ErrorHandler;

        protected abstract string Method { get; }

        protected abstract string ContentType { get; }

        protected abstract byte[] GetBody();

        public void SetHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void Send()
        {
            // Instance uses Unity calls that need the main thread, so Send must be called there
            // for the pool thread's Post to reach a live dispatcher.
            MainThreadDispatcher.Initialize();
            Config.Add(this);
            // The body is built once and reused for every retry; a RetryCount of 2 allows up to
            // three attempts.
            Attempt(GetBody(), RetryCount);
        }

        internal void Cancel()
        {
            cancelled = true;
            var request = current;
            if (request != null)
            {
                request.Abort();
            }
        }

        void Attempt(byte[] body, int retriesLeft)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                HTTPResponse response = Fetch(body);
                MainThreadDispatcher.Post(() => Finish(response, body, retriesLeft));
            });
        }

        void Finish(HTTPResponse response, byte[] body, int retriesLeft)
        {
            if (cancelled)
            {
                return;
            }
            // Any non-2xx reply is retried, including the None status of a lost connection. With
            // RetryCount 2 the attempts run with 2, 1 and 0 retries left, and a third failure goes
            // to ErrorHandler.
            if (!response.IsSuccess && retriesLeft > 0)
            {
                Attempt(body, retriesLeft - 1);
                return;
            }
            Config.Remove(this);
            var handler = response.IsSuccess ? ResponseHandler : ErrorHandler;
            if (handler != null)
            {
                handler(this, response);
            }
        }

        HTTPResponse Fetch(byte[] body)
        {
            try
            {
                var http = (HttpWebRequest)WebRequest.Create(Uri);
                current = http;
                http.Method = Method;
                // Converts seconds to milliseconds: the default 10 becomes 10000, used for both
                // the connect wait and the read/write wait.
                http.Timeout = (int)(Timeout * 1000);
                http.ReadWriteTimeout = http.Timeout;
                foreach (var header in headers)
                {
                    http.Headers[header.Key] = header.Value;
                }
                if (body != null)
                {
                    http.ContentType = ContentType;
                    http.ContentLength = body.Length;
                    using (var stream = http.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (var response = (HttpWebResponse)http.GetResponse())
                {
                    return Read(response);
                }
            }
            catch (WebException e)
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    return new HTTPResponse(HTTPStatus.RequestTimeout, NewHeaders(), null, e.Message);
                }
                // HttpWebRequest throws for error statuses such as 404, so the reply carried by
                // the exception is read like a normal one, keeping its status and body.
                var response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    using (response)
                    {
                        return Read(response);
                    }
                }
                // When no reply came back at all, the status None is not 2xx, so it counts as a
                // failure and is retried.
                return new HTTPResponse(HTTPStatus.None, NewHeaders(), null, e.Message);
            }
            catch (Exception e)
            {
                return new HTTPResponse(HTTPStatus.None, NewHeaders(), null, e.Message);
            }
            finally
            {
                current = null;
            }
        }

        static HTTPResponse Read(HttpWebResponse response)
        {
            var received = NewHeaders();
            foreach (string name in response.Headers.AllKeys)
            {
                received[name] = response.Headers[name];
            }
            string text;
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            return new HTTPResponse((HTTPStatus)(int)response.StatusCode, received, text, null);
        }

        static Dictionary<string, string> NewHeaders()
        {
            // Header lookups ignore case, so "content-type" finds "Content-Type".
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
