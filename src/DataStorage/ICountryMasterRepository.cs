/*
 * Declares country master lookups: the whole list as an IEnumerable, or a single entry chosen by
 * its int country_m_id.
 */
using System.Collections.Generic;

namespace DataStorage
{
    public interface ICountryMasterRepository
    {
        /// <summary>
        /// 国家マスターリストの取得
        /// </summary>
        /// <returns>国家マスターリスト</returns>
        IEnumerable<Sisters.CountryMaster> GetCountryMasterList();

        /// <summary>
        /// 国家マスターの取得
        /// </summary>
        /// <returns>国家マスター</returns>
        Sisters.CountryMaster GetCountryMaster(int country_m_id);
    }
}
