/*
 * Read-only record of a money gain: platform, title, paid and free amounts, a total and a long
 * GainedAt value.
 */
using Sisters;

namespace DataModel
{
	public interface IGainMoneyLog
	{
		PlatformType Platform          { get; }
		string       Title             { get; }
		int          PaymentMoney      { get; }
		int          FreeMoney         { get; }
		int          Money             { get; }
	    long         GainedAt          { get; }
	}
}
