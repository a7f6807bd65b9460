using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemoteImplements
{
}
