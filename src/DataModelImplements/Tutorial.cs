/*
 * Stores one step of a tutorial sequence: number, message, message position, command, optional
 * target value and waiting time. One constructor copies these from a sequence master record, and
 * the other takes them directly. All of them are read-only afterwards.
 */
using Sisters;
using DataModel;

namespace DataModelImplements
{
    public class Tutorial : ITutorial
    {
        public Tutorial(TutorialSequenceMaster master)
        {
            this.sequenceNo = master.sequence_no;
            // Checks the raw message field but stores the Message property, so a missing message
            // stays null instead of being read through Message.
            this.message = master.message != null ? master.Message : null;
            this.messagePosition = master.message_position;
            this.command = master.command;
            // Widens the master's nullable target value to long?, and keeps null when it has no
            // value.
            this.targetValue = master.target_value.HasValue? (long?) master.target_value.Value : null;
            this.waitingTime = master.waiting_time;
        }

        public Tutorial(int sequence_no,
                        string message,
                        TutorialMessagePosition message_position,
                        TutorialCommand command,
                        long? target_value,
                        int waitingTime)
        {
            this.sequenceNo = sequence_no;
            this.message = message;
            this.messagePosition = message_position;
            this.command = command;
            this.targetValue = target_value;
            this.waitingTime = waitingTime;
        }
        public int SequenceNo
        {
            get { return sequenceNo; }
        }

        public string Message
        {
            get { return message; }
        }

        public TutorialMessagePosition MessagePosition
        {
            get { return messagePosition; }
        }

        public TutorialCommand Command
        {
            get { return command; }
        }

        public long? TargetValue
        {
            get { return targetValue; }
        }

        public int WaitingTime
        {
            get { return waitingTime; }
        }

        private readonly int sequenceNo;

        private readonly string message;

        private readonly TutorialMessagePosition messagePosition;

        private readonly TutorialCommand command;

        private readonly long? targetValue;

        private readonly int waitingTime;
    }
}
