using Sisters;
// ReSharper disable once RedundantUsingDirective
using System;


namespace DataModel
{
    /// <summary>
    /// データリンク操作クラスのインターフェース.
    /// </summary>
    public interface IDataLinkService
    {
        /// <summary>
        /// 指定外部サービスのデータリンクを行う.
        /// </summary>
        /// <param name="data">外部サービスの認証データ.</param>
        /// <param name="isForce">データ上書きを強制連携するかどうか.</param>
        /// <param name="OnLinked">データリンク成功時に呼ぶメソッド.</param>
        /// <param name="OnOverwriteRequired">データ上書きを必要とした場合に呼ぶメソッド.データのやり取りを戻り値で返す.</param>
        void Link(PersonDataLink data, bool isForce, Action OnLinked, Action<LinkedPerson> OnOverwriteRequired);

        /// <summary>
        /// 指定外部サービスと連携するエンティティの上書きを行う.
        /// </summary>
        /// <param name="data">外部サービスの認証データ.</param>
        /// <param name="personId">上書きするデータID.</param>
        /// <param name="OnSuccess">上書きが成功した場合のメソッド.</param>
        void Overwrite(PersonDataLink data, int personId, Action OnSuccess);

        /// <summary>
        /// データリンクを解除する.
        /// </summary>
        /// <param name="serviceType">データリンク解除する対象の外部サービスタイプ.</param>
        /// <param name="OnSuccess">解除が成功した場合のメソッド.</param>
        void Unlink(DataLinkServiceType serviceType, Action OnSuccess);

        /// <summary>
        /// データリンク済みかどうか.
        ///   未ログイン時: 常にfalse.
        ///   ログイン時: データをリンク済みであれば true 未リンクであれば false.
        /// </summary>
        /// <param name="serviceType">外部サービスのタイプ.</param>
        bool IsPersonDataLinked(DataLinkServiceType serviceType);

        /// <summary>
        /// Achievement系のAPIをコールする.
        /// </summary>
        /// <param name="type">Achievementの種類.</param>
        /// <param name="customValue"></param>
        /// <param name="incrementalValue"></param>
        void Achieve(AchievementType type, int customValue, int incrementalValue);
    }
}
