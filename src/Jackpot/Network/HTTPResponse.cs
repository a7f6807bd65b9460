using System.Collections.Generic;

namespace Jackpot.Network
{
    /// <summary>
    /// What came back for a request: the status, the headers and the body, or the error text when
    /// the server could not be reached.
    /// </summary>
    public class HTTPResponse
    {
        public HTTPResponse(HTTPStatus status, Dictionary<string, string> headers, string text, string errorText)
        {
            Status = status;
            Headers = headers;
            Text = text;
            ErrorText = errorText;
        }

        public HTTPStatus Status { get; private set; }

        public Dictionary<string, string> Headers { get; private set; }

        public string Text { get; private set; }

        public string ErrorText { get; private set; }

        public bool HasErrorText
        {
            get { return !string.IsNullOrEmpty(ErrorText); }
        }

        public bool IsSuccess
        {
            get { return (int)Status >= 200 && (int)Status < 300; }
        }
    }
}
