/*
 * How a secret box use would be paid, or which currency is short. Values 0 to 2 name a payment,
 * and 3 and 4 name a shortage.
 */
namespace DataModel
{
	public enum SecretBoxUseStatus
	{
		VIRTUAL_MONEY = 0,
		TICKET = 1,
		SOCIAL_POINT = 2,
		NOT_ENOUGH_VIRTUAL_MONEY = 3,
		NOT_ENOUGH_SOCIAL_POINT = 4,
	}
}
