using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// バトル出陣ヒーローに関する操作を行うISortieSoldierInterface
    /// </summary>
    public interface IBattleSortiedSoldiersData
    {
        /// <summary>
        /// 出陣兵配列にSortieSoldier型で追加する
        /// </summary>
        void AddSortieHero(int heroMId);

        /// <summary>
        /// Sortie兵の配列を取得する（SortieSoldierの配列）
        /// </summary>
        IList<Sisters.SortieSoldier> SortieSoldiers { get; }
    }
}
