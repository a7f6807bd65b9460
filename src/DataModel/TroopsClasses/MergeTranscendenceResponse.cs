namespace DataModel.TroopsClasses
{
    /// <summary>
    /// The outcome of merging a hero into another of the same kind.
    /// </summary>
    public class MergeTranscendenceResponse
    {
    }
}
