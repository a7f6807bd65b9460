/*
 * Secret box categories: Premium is 0, Normal is 1 and Special is 2.
 */
namespace DataModel
{
	public enum SecretBoxType
	{
		Premium = 0,
		Normal = 1,
		Special = 2,
	}
}
