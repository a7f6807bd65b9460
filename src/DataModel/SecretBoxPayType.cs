namespace DataModel
{
	/// <summary>
	/// Selects the currency PayValue is charged in; values are fixed, do not renumber.
	/// </summary>
	public enum SecretBoxPayType
	{
		GachaPoint = 0,
		Gem = 1,
		Ticket = 2,
		// Boxes paid in social points, which GachaPoint charges.
		SocialPoint = GachaPoint,
	}
}
