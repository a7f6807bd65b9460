using Sisters;
using DataModelRemote;

namespace DataModelRemote
{
}
