// Stand-in for the game's server: JSON text to and from dictionaries, lists, strings, longs, doubles, bools and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
    static class Json
    {
        public static string Write(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string s)
            {
                sb.Append('"');
                foreach (char c in s)
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c < ' ')
                            {
                                sb.Append("\\u").Append(((int)c).ToString("x4"));
                            }
                            else
                            {
                                sb.Append(c);
                            }
                            break;
                    }
                }
                sb.Append('"');
            }
            else if (value is bool b)
            {
                sb.Append(b ? "true" : "false");
            }
            else if (value is IDictionary dict)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(sb, e.Key.ToString());
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable list)
            {
                sb.Append('[');
                bool first = true;
                foreach (object o in list)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(sb, o);
                }
                sb.Append(']');
            }
            else if (value is double || value is float)
            {
                sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is Enum)
            {
                sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        public static object Read(string text)
        {
            int i = 0;
            object v = ReadValue(text, ref i);
            return v;
        }

        static void Skip(string t, ref int i)
        {
            while (i < t.Length && char.IsWhiteSpace(t[i]))
            {
                i++;
            }
        }

        static object ReadValue(string t, ref int i)
        {
            Skip(t, ref i);
            if (i >= t.Length)
            {
                return null;
            }
            char c = t[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++;
                Skip(t, ref i);
                if (t[i] == '}')
                {
                    i++;
                    return d;
                }
                while (true)
                {
                    Skip(t, ref i);
                    string key = (string)ReadValue(t, ref i);
                    Skip(t, ref i);
                    i++;
                    d[key] = ReadValue(t, ref i);
                    Skip(t, ref i);
                    if (t[i++] == '}')
                    {
                        return d;
                    }
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++;
                Skip(t, ref i);
                if (t[i] == ']')
                {
                    i++;
                    return l;
                }
                while (true)
                {
                    l.Add(ReadValue(t, ref i));
                    Skip(t, ref i);
                    if (t[i++] == ']')
                    {
                        return l;
                    }
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                i++;
                while (t[i] != '"')
                {
                    if (t[i] == '\\')
                    {
                        i++;
                        char e = t[i];
                        switch (e)
                        {
                            case 'n': sb.Append('\n'); break;
                            case 'r': sb.Append('\r'); break;
                            case 't': sb.Append('\t'); break;
                            case 'b': sb.Append('\b'); break;
                            case 'f': sb.Append('\f'); break;
                            case 'u':
                                sb.Append((char)Convert.ToInt32(t.Substring(i + 1, 4), 16));
                                i += 4;
                                break;
                            default: sb.Append(e); break;
                        }
                    }
                    else
                    {
                        sb.Append(t[i]);
                    }
                    i++;
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < t.Length && ",}] \t\r\n".IndexOf(t[i]) < 0)
            {
                i++;
            }
            string word = t.Substring(start, i - start);
            switch (word)
            {
                case "true": return true;
                case "false": return false;
                case "null": return null;
            }
            long n;
            if (long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                return n;
            }
            return double.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
