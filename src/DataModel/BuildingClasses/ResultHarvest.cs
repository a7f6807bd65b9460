namespace DataModel.BuildingClasses
{
    /// <summary>
    /// What one harvest of a building gave.
    /// </summary>
    public class ResultHarvest
    {
        public ResultHarvest(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
