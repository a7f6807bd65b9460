/*
 * Reads the reply to a tutorial progress update; the constructor keeps nothing from dict.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonUpdateTutorialProgressResponse : IDLiteBase
    {
        public PersonUpdateTutorialProgressResponse(Dictionary<string, object> dict)
        {
        }
    }
}
