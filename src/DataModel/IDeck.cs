using Sisters;
using DataModel.TroopsClasses;
using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// デッキ情報が取り扱うクラスのインターフェース
    /// </summary>
    public interface IDeck
    {
        /// <summary>
        /// デッキID
        /// </summary>
        /// <value>デッキID</value>
        long ID { get; }

        /// <summary>
        /// デッキの名前
        /// </summary>
        /// <value>デッキの名前</value>
        string Name { get; }

        /// <summary>
        /// デッキに格納されているヒーローの配列を取得する
        /// </summary>
        /// <returns>デッキに格納されているヒーローの配列</returns>
        IHero[] GetHeroes();


        /// <summary>
        /// デッキに格納されているヒーローの兵種の配列を取得する
        /// </summary>
        /// <returns>デッキに格納されているヒーローの兵種配列</returns>
        DataModel.TroopsClasses.Troop[] GetTroops();

        /// <summary>
        /// デッキに格納されているヒーローの兵士の配列を取得する
        /// </summary>
        /// <returns>デッキに格納されているヒーローの兵士の配列</returns>
        IList<IHeroSoldier> GetHeroSoldiers();
    }
}
