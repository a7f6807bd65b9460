using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Reply to account/login: the whole state of the player.
    /// </summary>
    [Serializable]
    public class AccountLoginResponse : PersonDataModel
    {
        public AccountLoginResponse(Dictionary<string, object> dict) : base(dict)
        {
        }
    }
}
