/*
 * Two priorities, with Synchronous as the zero default value.
 */
namespace Daughters
{
    public enum PriorityEnum
    {
        Synchronous = 0, // 同期解放（シーン移行時などブロックしてもよい処理用）
        Asynchronous = 1,   // 非同期解放（ブロックしてはいけない処理用）
    }
}
