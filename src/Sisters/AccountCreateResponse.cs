/*
 * Stands for the reply to account creation and reads nothing from the dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AccountCreateResponse : IDLiteBase
    {
        public AccountCreateResponse(Dictionary<string, object> dict)
        {
        }
    }
}
