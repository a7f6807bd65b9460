/*
 * Read-only view of an alliance revenge entry: its id, rival person and alliance, challenger,
 * status, remaining time and read flag.
 */
using Sisters;

namespace DataModel
{
	public interface IAllianceRevengeInformation
	{
		long RevengeId {get;}
		//敵の情報
		Sisters.OtherPerson RivalPerson {get;}
		//敵アライアンスの情報
		Sisters.OtherAlliance RivalAlliance {get;}
		//リベンジ挑戦権のある人の情報
		Sisters.OtherPerson ChallengePerson { get; }
		//Pending/Done/Expired
		Sisters.RevengeStatus Status {get;}
		//残り時間
		int RemainingTime {get;}
		bool IsRead { get; }
	}
}
