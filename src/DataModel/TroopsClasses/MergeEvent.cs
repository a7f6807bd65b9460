using Sisters;

namespace DataModel.TroopsClasses
{
    /// <summary>
    /// A time-limited bonus to merging, set by a parameter override of the master data.
    /// </summary>
    public class MergeEvent
    {
        private readonly AoeParameterOverride parameter;

        public MergeEvent(AoeParameterOverride parameter)
        {
            this.parameter = parameter;
        }

        public int AdditionalPercentRate { get { return parameter.parameter_value; } }

        public long RemainingTime { get { return parameter.end - DataModelImplements.G.Clock.Now; } }
    }
}
