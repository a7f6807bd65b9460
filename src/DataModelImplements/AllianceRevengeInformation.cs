using System;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// One revenge of the alliance: who beat whom, and how long it stays open. It counts as read
    /// when its id is at most the last revenge id the player has read.
    /// </summary>
    public class AllianceRevengeInformation : IAllianceRevengeInformation
    {
        private readonly AllianceRevenge revenge;
        private readonly long readId;

        public AllianceRevengeInformation(AllianceRevenge revenge, OtherPerson rivalPerson, OtherAlliance rivalAlliance, OtherPerson challengePerson, long readId)
        {
            this.revenge = revenge;
            RivalPerson = rivalPerson;
            RivalAlliance = rivalAlliance;
            ChallengePerson = challengePerson;
            this.readId = readId;
        }

        public long RevengeId { get { return revenge.id; } }

        public OtherPerson RivalPerson { get; private set; }

        public OtherAlliance RivalAlliance { get; private set; }

        public OtherPerson ChallengePerson { get; private set; }

        public RevengeStatus Status { get { return revenge.revenge_status; } }

        public int RemainingTime { get { return (int)Math.Max(0, revenge.expired_at - G.Clock.Now); } }

        public bool IsRead { get { return revenge.id <= readId; } }
    }

    /// <summary>
    /// A member in the contribution list of the alliance, with what the member record says it gave and the
    /// points that brought.
    /// </summary>
    public class AllianceContributeLog : IAllianceContributeLog
    {
        public AllianceContributeLog(AllianceMemberWithPersonInfo member)
        {
            Person = member.person;
            GiftResource = new DataModel.ResourceSet(member.contributed_food, member.contributed_wood, member.contributed_stone, member.contributed_gold);
            GainAlliancePoint = member.contributed_alliance_point;
        }

        public OtherPerson Person { get; private set; }

        public DataModel.ResourceSet GiftResource { get; private set; }

        public int GainAlliancePoint { get; private set; }
    }
}
