/*
 * Builds a urlencoded POST body from named fields, where one name may carry several values;
 * GetBody writes each value as its own name=value pair.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Jackpot.Network
{
    /// <summary>
    /// A POST of form fields (application/x-www-form-urlencoded).
    /// </summary>
    public class Post : HTTPRequest
    {
        readonly Dictionary<string, List<string>> bodies = new Dictionary<string, List<string>>();

        public Post(string url) : base(url)
        {
        }

        protected override string Method
        {
            get { return "POST"; }
        }

        protected override string ContentType
        {
            get { return "application/x-www-form-urlencoded"; }
        }

        public void AddBody(string name, string value)
        {
            List<string> values;
            if (!bodies.TryGetValue(name, out values))
            {
                values = new List<string>();
                bodies[name] = values;
            }
            // A null value is sent as an empty one, giving "name=".
            values.Add(value ?? string.Empty);
        }

        /// <summary>
        /// The fields added so far, each name with its values in the order added.
        /// </summary>
        public Dictionary<string, List<string>> GetAllBodies()
        {
            // The live dictionary is returned, so changes made to it before Send alter what is
            // sent.
            return bodies;
        }

        protected override byte[] GetBody()
        {
            var form = new StringBuilder();
            foreach (var field in bodies)
            {
                foreach (var value in field.Value)
                {
                    if (form.Length != 0)
                    {
                        form.Append('&');
                    }
                    // For example, AddBody("id", "a b") then AddBody("id", "c") gives
                    // "id=a%20b&id=c"; with no fields the body is empty but not null.
                    form.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(value));
                }
            }
            return Encoding.UTF8.GetBytes(form.ToString());
        }
    }
}
