using Sisters;
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Callers must rely neither on enumeration order nor on a first element existing.
    /// </summary>
    public interface ISoundMasterRepository
    {
        /// <summary>
        /// 指定したイベントに紐付く音声バンクマスター一覧を取得する。
        /// </summary>
        /// <param name="e">
        ///  イベント名
        ///  空文字の場合は見つからなかったとして空のコレクションを返す。
        /// </param>
        /// <returns>指定したイベントを持つ音声バンクマスター。順不同</returns>
        IEnumerable<SoundBankEventMaster> GetSoundBanksByEvent(string e);
    }
}
