using System;

namespace Sisters
{
    /// <summary>
    /// An entry of the information list: its title, text, whether it is unread, and when it was written.
    /// </summary>
    [Serializable]
    public class Information
    {
        public string title;
        public string details;
        public bool is_new;
        public long created_at;
    }
}
