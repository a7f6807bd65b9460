/*
 * Declares top message master access: either every entry as an IEnumerable, or a single entry
 * looked up by its int id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DataStorage
{
    public interface ITopMessageMasterRepository
    {
        /// <summary>
        /// トップメッセージの全件返却
        /// </summary>
        /// <returns>トップメッセージマスターの一覧</returns>
        IEnumerable<Sisters.TopMessageMaster> GetAllTopMessageMasters();

        /// <summary>
        /// 指定IDのトップメッセージマスターを返却する
        /// </summary>
        /// <param name="id"></param>
        /// <returns>トップメッセージマスター</returns>
        Sisters.TopMessageMaster GetTopMessageMasterById(int id);
    }
}
