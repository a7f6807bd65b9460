/*
 * Defines an empty request type for login that carries no fields.
 */
using Sisters;
using DataModelRemote;

namespace DataModelRemote
{
    public class LoginRequest
    {
        public LoginRequest()
        {
        }
    }
}
