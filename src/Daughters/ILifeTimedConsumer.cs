/*
 * Adds a float TickStart to a lifetime, so a start moment can be stored beside it.
 */
namespace Daughters
{
    /// <summary>
    /// ライフタイムによる管理を行う場合、こちらを使用して管理します。
    /// ライフタイムの開始時刻を可能なら保持しておきます。それ以外の場合は、最初の開始も解放も同じ時期の場合があるでしょう。
    /// </summary>
    public interface ILifeTimedConsumer : ILifeTimed
    {
        float TickStart { get; set; }
    }
}
