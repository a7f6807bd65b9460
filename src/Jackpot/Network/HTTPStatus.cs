namespace Jackpot.Network
{
    /// <summary>
    /// The status of an HTTP response; None when no response came back at all.
    /// </summary>
    public enum HTTPStatus
    {
        None = 0,
        OK = 200,
        RequestTimeout = 408,
    }
}
