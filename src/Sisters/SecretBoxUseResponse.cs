using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class SecretBoxUseResponse : IDLiteBase
    {
        public SecretBoxUseResponse(Dictionary<string, object> dict)
        {
        }
    }
}
