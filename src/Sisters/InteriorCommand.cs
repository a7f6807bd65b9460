using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// One change of the town made on the device, kept until it is sent with interior/save.
    /// </summary>
    [Serializable]
    public class InteriorCommand
    {
        public long command_id;
        public CommandCode code;
        public long executed_at;
        public Dictionary<string, object> data;

        public InteriorCommand(long command_id, CommandCode code, long executed_at, Dictionary<string, object> data)
        {
            this.command_id = command_id;
            this.code = code;
            this.executed_at = executed_at;
            this.data = data;
        }

        public Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "command_id", command_id },
                { "code", (int)code },
                { "executed_at", executed_at },
                { "data", data }
            };
        }
    }
}
