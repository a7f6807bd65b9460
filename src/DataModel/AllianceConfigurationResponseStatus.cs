/*
 * Alliance configuration result codes: zero is OK, others name the failure.
 */
namespace DataModel
{
	public enum AllianceConfigurationResponseStatus
	{
		OK = 0,
		AllianceScoutCoolingDown = 1,
		NotInAlliance = 2,
		NotMasterOfAlliance = 3,
		CommentShort = 4,
		NGWord = 5
	}
}
