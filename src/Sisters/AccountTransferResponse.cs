/*
 * Stands for the reply to an account transfer and reads no fields.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AccountTransferResponse : IDLiteBase
    {
        public AccountTransferResponse(Dictionary<string, object> dict)
        {
        }
    }
}
