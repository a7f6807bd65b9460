/*
 * Supplies the list of inquiry entries, each exposing a title.
 */
using System.Collections.Generic;

namespace DataModel
{
    public interface IInquiryService
    {
        /// <summary>
        /// サポト一覧
        /// </summary>
        List<IInquiry> GetInquiries();
    }
}
