/*
 * Defines empty request types that are passed to TireServiceRemote's honor-rank calls.
 */
using Sisters;
using DataModelRemote;

namespace DataModelRemote
{
    public class HonorRanksRequest
    {
    }
    public class HonorMyRanksRequest
    {
    }
}
