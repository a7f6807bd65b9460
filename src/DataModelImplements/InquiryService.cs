/*
 * Builds the inquiry list from the UI dictionary. It tries numbered keys from 1 upward and stops
 * at the first number with no entry.
 */
using System.Collections.Generic;
using DataModel;

namespace DataModelImplements
{
    /// <summary>
    /// The inquiry types are the UI dictionary entries HELP_INQUIRY_TYPE_1, _2, ... in order.
    /// </summary>
    public class InquiryService : IInquiryService
    {
        private const string KEY_FORMAT = "HELP_INQUIRY_TYPE_{0}";

        public List<IInquiry> GetInquiries()
        {
            var list = new List<IInquiry>();
            // Example: if _1, _2 and _4 exist, the loop stops at 3 and returns two entries. If _1
            // is missing, the list is empty.
            for (int i = 1; G.uiDicMapping.Contains(string.Format(KEY_FORMAT, i)); i++)
            {
                list.Add(new Inquiry(G.uiDicMapping.Get(string.Format(KEY_FORMAT, i))));
            }
            return list;
        }

        private class Inquiry : IInquiry
        {
            public Inquiry(string title)
            {
                Title = title;
            }

            public string Title { get; private set; }
        }
    }
}
