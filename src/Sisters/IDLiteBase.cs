using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sisters
{
    /// <summary>
    /// Base of the records carried in server replies. A reply is decoded by MiniJSON into
    /// Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool and null;
    /// the helpers here read those values into the typed fields of a record and write them back.
    /// </summary>
    [Serializable]
    public class IDLiteBase
    {
        /// <summary>
        /// The value under a key, or null when the dictionary or the key is missing.
        /// </summary>
        public static object GetItem(Dictionary<string, object> dict, string key)
        {
            object value;
            if (dict == null || key == null || !dict.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }

        /// <summary>
        /// The list under a key, each element converted by the given function; null when the key
        /// is missing or holds null.
        /// </summary>
        public static List<T> GetList<T>(Dictionary<string, object> dict, string key, Func<object, T> convert)
        {
            object value = GetItem(dict, key);
            if (value == null)
            {
                return null;
            }
            var items = (System.Collections.IEnumerable)value;
            var list = new List<T>();
            foreach (object item in items)
            {
                list.Add(convert(item));
            }
            return list;
        }

        public static List<object> SerializeList<T>(List<T> list) where T : IDLiteBase
        {
            if (list == null)
            {
                return null;
            }
            var result = new List<object>(list.Count);
            foreach (T item in list)
            {
                result.Add(item == null ? null : item.Serialize());
            }
            return result;
        }

        public virtual Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>();
        }

        public static int ParseInt(object value)
        {
            if (value == null)
            {
                return 0;
            }
            if (value is string)
            {
                return int.Parse((string)value, CultureInfo.InvariantCulture);
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static long ParseLong(object value)
        {
            if (value == null)
            {
                return 0L;
            }
            if (value is string)
            {
                return long.Parse((string)value, CultureInfo.InvariantCulture);
            }
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static bool ParseBool(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is string)
            {
                string text = (string)value;
                long number;
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return number != 0;
                }
                return bool.Parse(text);
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static string ParseString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int? ParseNullableInt(object value)
        {
            return value == null ? (int?)null : ParseInt(value);
        }

        public static long? ParseNullableLong(object value)
        {
            return value == null ? (long?)null : ParseLong(value);
        }

        public static bool? ParseNullableBool(object value)
        {
            return value == null ? (bool?)null : ParseBool(value);
        }

        public static string ParseNullableString(object value)
        {
            return value == null ? null : ParseString(value);
        }
    }
}
