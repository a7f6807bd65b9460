using Sisters;

namespace DataModel
{
    /// <summary>
    /// A message on the alliance board, with the help given for it when it asked for some.
    /// </summary>
    public class AllianceBbs
    {
        private readonly AllianceBbsWithPersonInfo message;
        private readonly AllianceBbsAssistInfo assist;

        public AllianceBbs(AllianceBbsWithPersonInfo message, AllianceBbsAssistInfo assist)
        {
            this.message = message;
            this.assist = assist;
        }

        public long BbsID { get { return message.id; } }
        public OtherPerson Sender { get { return message.person; } }
        public AllianceActivity ActivityId { get { return message.activity_id; } }
        public string Message { get { return message.message; } }
        public GameElementType? ResouceType { get { return message.game_element_type; } }
        public long SentAt { get { return message.sent_at; } }
    }
}
