using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// The informations fetched from the server, kept by the news service.
    /// </summary>
    public class InformationDataSet
    {
        /// <summary>The operators' informations, newest first.</summary>
        public List<Sisters.Information> OperationNews = new List<Sisters.Information>();
    }
}
