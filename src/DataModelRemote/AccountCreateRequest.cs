/*
 * Holds the inputs for creating an account: name, CivId, Lang and a PersonDataLink, each set once
 * by the constructor.
 */
using Sisters;
using DataModelRemote;

namespace DataModelRemote
{
    public class AccountCreateRequest
    {
        public readonly string Name;
        public readonly int CivId;
        public readonly int Lang;
        public readonly PersonDataLink DataLink;

        public AccountCreateRequest(string name, int civId, int lang, PersonDataLink dataLink)
        {
            Name = name;
            CivId = civId;
            Lang = lang;
            DataLink = dataLink;
        }
    }
}
