/*
 * One link of the account to an outside service: the service type, the id on that service and a
 * passcode, read from and written to a dictionary under the same three keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A link of the account to an outside service.
    /// </summary>
    [Serializable]
    public class PersonDataLink : IDLiteBase
    {
        public DataLinkServiceType service_type;
        public string service_id;
        public string passcode;

        public PersonDataLink(DataLinkServiceType service_type, string service_id, string passcode)
        {
            this.service_type = service_type;
            this.service_id = service_id;
            this.passcode = passcode;
        }

        public PersonDataLink(Dictionary<string, object> dict)
        {
            // service_type travels as an int and is cast to DataLinkServiceType here, and
            // Serialize casts it back to int.
            service_type = (DataLinkServiceType)ParseInt(GetItem(dict, "service_type"));
            service_id = ParseString(GetItem(dict, "service_id"));
            passcode = ParseString(GetItem(dict, "passcode"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "service_type", (int)service_type },
                { "service_id", service_id },
                { "passcode", passcode }
            };
        }
    }
}
