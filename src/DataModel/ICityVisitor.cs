using System;


// ReSharper disable once CheckNamespace
// ReSharper disable InconsistentNaming

namespace DataModel
{
    /// <summary>
    /// シティ訪問者モデルインターフェイス.
    /// </summary>
    public interface ICityVisitor
    {        
        
        /// <summary>
        /// シティ訪問者の情報.
        /// </summary>
        Sisters.OtherPerson Person { get; }

        /// <summary>
        /// シティ訪問者財宝リクエスト状況.
        /// </summary>
        TreasureRequestStatus Status { get; }

        /// <summary>
        /// 財宝リクエスト.
        /// </summary>
        void TreasureRequest(Action callback);

        /// <summary>
        /// 財宝受け取り.
        /// </summary>
        void ReceiveTreasure(Action<IReceiveTreasureResult> callback);
    }
}
