/*
 * Kind of login bonus: a hero (0) or an item (1).
 */
namespace DataModel
{
	public enum LoginBonusType
	{
		hero = 0,
		item = 1,
	}
}
