/*
 * An IConditionCivilizationUnlock implementation that holds no data and adds no behavior.
 */
namespace DataModelImplements
{
	public  class ConditionCivilizationUnlock : DataModel.IConditionCivilizationUnlock
	{
		public ConditionCivilizationUnlock ()
		{
		}
	}
}
