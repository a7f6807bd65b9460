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
        /// <summary>
        /// The data as JSON text: the device's backup of the queue (InteriorCommandManager) holds only plain types.
        /// </summary>
        private string dataJson;

        public InteriorCommand(long command_id, CommandCode code, long executed_at, Dictionary<string, object> data)
        {
            this.command_id = command_id;
            this.code = code;
            this.executed_at = executed_at;
            this.dataJson = MiniJSON.Json.Serialize(data);
        }

        public Dictionary<string, object> data
        {
            get { return MiniJSON.Json.Deserialize(dataJson) as Dictionary<string, object>; }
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
