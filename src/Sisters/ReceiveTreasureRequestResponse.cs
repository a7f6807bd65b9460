/*
 * Builds the reply to receiving a treasure from a parsed dictionary and exposes it through the
 * DataModel.IReceiveTreasureResult view. The constructor fills the public fields once, and the
 * three properties only read those fields, with NewRewards recasting each PersonReward as an
 * IRewardElement.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The reply to receiving a visitor's treasure: the visitors as they now stand, and whether the search found
    /// something, with the rewards it brought.
    /// </summary>
    [Serializable]
    public class ReceiveTreasureRequestResponse : IDLiteBase, DataModel.IReceiveTreasureResult
    {
        public PersonVisitorsInfo person_visitors_info;
        public OtherPerson target_person;
        public bool is_success;
        public List<PersonReward> new_rewards;

        public ReceiveTreasureRequestResponse(Dictionary<string, object> dict)
        {
            // A null item leaves the field null; any other value must be a Dictionary<string,
            // object>, or the cast throws InvalidCastException.
            person_visitors_info = GetItem(dict, "person_visitors_info") == null ? null : new PersonVisitorsInfo((Dictionary<string, object>)GetItem(dict, "person_visitors_info"));
            target_person = GetItem(dict, "target_person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "target_person"));
            is_success = ParseBool(GetItem(dict, "is_success"));
            new_rewards = GetList(dict, "new_rewards", o => new PersonReward((Dictionary<string, object>)o));
        }

        public OtherPerson Person { get { return target_person; } }

        public bool IsSuccess { get { return is_success; } }

        /// <summary>
        /// ConvertAll builds a new list on every read, so adding to or removing from the returned
        /// list never changes new_rewards.
        /// </summary>
        public IList<DataModel.IRewardElement> NewRewards { get { return new_rewards.ConvertAll(r => (DataModel.IRewardElement)r); } }
    }
}
