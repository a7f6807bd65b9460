/*
 * Wraps a MiniJSON object dictionary and reads typed values from it by key. GetField wraps a
 * nested object in a new reader, so a path such as a.b.c is walked by chained GetField calls.
 * Scalar getters convert the stored value through its string form. They fall back to the caller's
 * default when the key is missing, the value is null or it does not parse. List and dictionary
 * getters return empty collections for a missing key, but throw when an element does not parse.
 */
using System.Collections.Generic;
using MiniJSON;

public class AOEJsonReader
{
    /// <summary>
    /// Null when the source string did not deserialize to a JSON object, or when GetField wrapped a
    /// non-object value. Every other member reads it directly, so check IsNull before using a
    /// reader whose origin is unknown.
    /// </summary>
    private Dictionary<string, object> mJson;
    
    //解析済みの辞書から生成
    public AOEJsonReader(Dictionary<string, object> json)
    {
        mJson = json;
    }

    //文字列解析用追加
    public AOEJsonReader(string jsonString)
    {
        // MiniJSON yields a dictionary only for a top-level object, so an array, a scalar or
        // invalid text leaves mJson null.
        mJson = Json.Deserialize(jsonString) as Dictionary<string, object>;
    }

    //jsonの操作対象が現在参照中のところにあるかの判定用
    public bool IsNull
    {
        get
        {
            if (mJson == null)
            {
                return true;
            }
            return false;
        }
    }

    //操作対象の含まれているかの(キー値指定)判定用
    public bool HasField(string name)
    {
        return mJson.ContainsKey(name);
    }

    //jsonのフィールド値を取得
    public AOEJsonReader GetField(string name)
    {
        // Returns null, not an empty reader, for a missing key or a JSON null. A present
        // non-object value such as {"a":5} gives a reader whose IsNull is true.
        if (mJson.ContainsKey(name))
        {
            //jsonの値が空でないかの確認用
            if (mJson[name] != null)
            {
                return new AOEJsonReader(mJson[name] as Dictionary<string, object>);
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

	//jsonのフィールド配列を返す(キー値指定)
	public List<object> GetList(string name)
	{
		// A missing key gives a fresh empty list, but a JSON null or a non-array value gives null.
		// The typed list getters below replace that null with an empty list.
		if (mJson.ContainsKey (name)) 
		{
			return mJson[name] as List<object>;
		} 
		else 
		{
			return new List<object> ();
		}
	}

	//fieldに含まれる要素（float型）を配列で取得
	public List<float> GetFloatList(string name)
	{
        List<object> list = GetList(name) ?? new List<object>();
		List<float> floatList = new List<float> ();
		var enumerator = list.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// MiniJSON stores numbers as long or double, so each element is parsed from its string
			// form: [1, 2.5] becomes 1f and 2.5f, and a non-numeric element throws.
			floatList.Add(float.Parse(enumerator.Current.ToString()));
		}
		
		return floatList;
	}
	
	//fieldに含まれる要素（bool型）を配列で取得
	public List<bool> GetBoolList(string name)
	{
        List<object> list = GetList(name) ?? new List<object>();
		List<bool> boolList = new List<bool>();
		var enumerator = list.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// JSON booleans print as "True" or "False", which bool.Parse accepts; any other
			// element, such as 1, throws.
			boolList.Add(bool.Parse(enumerator.Current.ToString()));
		}
		
		return boolList;
	}

	//fieldに含まれる文字列キーとint型の値を辞書で取得
	public Dictionary<string, int> GetDictionaryStringInt(string name)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		// A missing key or a JSON null yields an empty dictionary; otherwise the value is expected
		// to be a JSON object.
		if (mJson.ContainsKey(name) && mJson[name]!= null) 
		{
			Dictionary<string, object> fieldInfo = mJson[name] as Dictionary<string, object>;
			var enumerator = fieldInfo.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Values must be whole numbers within int range, so 3 is read but 2.5 throws a
				// FormatException.
				dictionary.Add(enumerator.Current.Key, int.Parse(enumerator.Current.Value.ToString()));
			}  
		}
		
		return dictionary;
	}

	//fieldに含まれる文字列キーとfloat型の値を辞書で取得
	public Dictionary<string, float> GetDictionaryStringFloat(string name)

	{
		Dictionary<string, float> dictionary = new Dictionary<string, float>();
		if (mJson.ContainsKey(name) && mJson[name]!= null) 
		{
			Dictionary<string, object> fieldInfo = mJson[name] as Dictionary<string, object>;
			var enumerator = fieldInfo.GetEnumerator();
			while (enumerator.MoveNext())
			{
				dictionary.Add(enumerator.Current.Key, float.Parse(enumerator.Current.Value.ToString()));
			}  
		}
		
		return dictionary;
	}


	//fieldに含まれる文字列キーとstring型の値を辞書で取得
	public Dictionary<string, string> GetDictionaryStringString(string name)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (mJson.ContainsKey(name) && mJson[name]!= null) 
		{
			Dictionary<string, object> fieldInfo = mJson[name] as Dictionary<string, object>;
			var enumerator = fieldInfo.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// JSON null values are kept as null entries instead of being dropped; other values
				// go through ToString, so true becomes "True".
				dictionary.Add(enumerator.Current.Key, enumerator.Current.Value != null ? enumerator.Current.Value.ToString() : null);
			}  
		}
		
		return dictionary;
	}

	//fieldに含まれるint型キーとobject型の値を辞書で取得
	public Dictionary<int, object> GetDictionaryIntObject(string name)
	{
		Dictionary<int, object> dictionary = new Dictionary<int, object>();
		if (mJson.ContainsKey(name) && mJson[name]!= null) 
		{
			Dictionary<string, object> fieldInfo = mJson[name] as Dictionary<string, object>;
			var enumerator = fieldInfo.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Object keys are parsed as ints, so "10" becomes 10. A non-numeric key throws,
				// and keys such as "1" and "01" map to the same int, so the second Add throws.
				dictionary.Add(int.Parse(enumerator.Current.Key.ToString()), enumerator.Current.Value);
			}  
		}
		
		return dictionary;
	}
	
    //fieldに含まれる要素（int型）を配列で取得
    public List<int> GetIntList(string name)
    {
        List<object> list = GetList(name) ?? new List<object>();
        List<int> intList = new List<int>();
        var enumerator = list.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // A fractional element such as 2.5 throws here, unlike GetInt, which falls back to its
            // default.
            intList.Add(int.Parse(enumerator.Current.ToString()));
        }

        return intList;
    }

    //fieldに含まれる要素（string型）を配列で取得
    public List<string> GetStringList(string name)
    {
        List<object> list = GetList(name) ?? new List<object>();
        List<string> stringList = new List<string>();
        var enumerator = list.GetEnumerator();
        while (enumerator.MoveNext())
        {
            stringList.Add(enumerator.Current.ToString());
        }

        return stringList;
    }

	//fieldに含まれるすべてのキーを配列で取得
	public List<object> Getkeys()
	{
		List<object> list = new List<object>();
		
		// Keys are copied into a new list, so changing that list does not affect the reader.
		var enumerator = mJson.Keys.GetEnumerator();
		while (enumerator.MoveNext())
		{
			list.Add(enumerator.Current);
		}
		
		return list;
	}
	
    public string GetString(string name, string defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if(mJson[name] != null)
            {
                // Non-string values are converted with ToString, so 5 gives "5" and true gives
                // "True".
                return mJson[name].ToString();
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }

    public bool GetBool(string name, bool defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if (mJson[name] != null)
            {
                bool ret = false;
                // TryParse accepts only true/false text (in any case), so a stored number 1
                // returns defaultValue.
                if(System.Boolean.TryParse(mJson[name].ToString(), out ret))
                {
                    return ret;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }

    public int GetInt(string name, int defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if (mJson[name] != null)
            {
                int ret = 0;
                // A fractional value such as 2.5, or one beyond int range, fails TryParse and
                // returns defaultValue.
                if (System.Int32.TryParse(mJson[name].ToString(), out ret))
                {
                    return ret;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }

    public long GetLong(string name, long defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if (mJson[name] != null)
            {
                long ret = 0;
                // Fractional values fail to parse and return defaultValue, as in GetInt.
                if (System.Int64.TryParse(mJson[name].ToString(), out ret))
                {
                    return ret;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }

    public float GetFloat(string name, float defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if (mJson[name] != null)
            {
                float ret = 0;
                if (System.Single.TryParse(mJson[name].ToString(), out ret))
                {
                    return ret;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }

    public double GetDouble(string name, double defaultValue)
    {
        if (mJson.ContainsKey(name))
        {
            if (mJson[name] != null)
            {
                double ret = 0;
                // Integer values parse as well, so a stored 3 returns 3.0.
                if (System.Double.TryParse(mJson[name].ToString(), out ret))
                {
                    return ret;
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            return defaultValue;
        }
    }
}
