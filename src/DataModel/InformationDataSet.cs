namespace DataModel
{
    /// <summary>
    /// The informations fetched from the server, kept by the news service.
    /// </summary>
    public class InformationDataSet
    {
    }
}
