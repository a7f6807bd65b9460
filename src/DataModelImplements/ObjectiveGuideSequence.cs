/*
 * Holds one guide step's sequence number, command and optional target value, read from a master
 * record or given directly, and never changes after construction.
 */
using DataModel;
using Sisters;

namespace DataModelImplements
{
	public class ObjectiveGuideSequence : IObjectiveGuideSequence
	{
		readonly int sequenceNo;
		readonly GuideCommand command;
		readonly long? targetValue;

		public ObjectiveGuideSequence(ObjectiveGuideSequenceMaster master)
		{
			this.sequenceNo = master.sequence_no;
			this.command = master.command;
			// A null target value on the master stays null; otherwise its Value is converted into
			// a long?.
			this.targetValue = master.target_value != null ? (long?) master.target_value.Value : null;
		}

		public ObjectiveGuideSequence(int sequence_no, GuideCommand command, long? target_value)
		{
			this.sequenceNo = sequence_no;
			this.command = command;
			this.targetValue = target_value;
		}

		public int SequenceNo {
			get {
				return sequenceNo;
			}
		}

		public GuideCommand Command {
			get {
				return command;
			}
		}

		public long? TargetValue {
			get {
				return targetValue;
			}
		}
	}
}
