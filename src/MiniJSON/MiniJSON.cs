/*
 * Wraps the Dictionary<string, object> produced by Json.Deserialize with typed setters and
 * getters. Vectors and quaternions are stored as nested dictionaries with x, y, z, w keys.
 * MiniJSONUtility unboxes values, relying on parsed JSON numbers being boxed as long or double.
 * Getters return the given default when a key is absent or a nested value cannot be read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MiniJSON
{
	#region Extensions

	/// <summary>
	/// MiniJSONのDictionaryを拡張したクラスです。
	/// BsonDictionaryのように型を自動で判定して変換します。
	/// </summary>
	public class MiniJsonDictionary
	{
		/// <summary>
		/// Gets the dictionary object.
		/// </summary>
		/// <value>The data.</value>
		public Dictionary<string, object> data { get; private set; }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MiniJsonDictionary"/> class.
		/// </summary>
		public MiniJsonDictionary()
		{
			data = new Dictionary<string, object>();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MiniJsonDictionary"/> class.
		/// </summary>
		/// <param name="capacity">Capacity.</param>
		public MiniJsonDictionary(int capacity)
		{
			data = new Dictionary<string, object>(capacity);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MiniJsonDictionary"/> class.
		/// </summary>
		/// <param name="dictionary">Dictionary.</param>
		public MiniJsonDictionary(Dictionary<string, object> dictionary)
		{
			// Copies the outer dictionary only; nested lists and dictionaries stay shared.
			data = new Dictionary<string, object>(dictionary);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MiniJsonDictionary"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public MiniJsonDictionary(string json)
		{
			// data becomes null when the JSON root is not an object.
			Deserialize(json);
		}
		
		public void AddBool(string key, bool value)
		{
			// Dictionary.Add throws on a duplicate key, as in every Add method here.
			data.Add(key, value);
		}
		
		public void AddInt(string key, int value)
		{
			data.Add(key, value);
		}
		
		public void AddFloat(string key, float value)
		{
			data.Add(key, value);
		}
		
		public void AddString(string key, string value)
		{
			data.Add(key, value);
		}
		
		public void AddVector2(string key, Vector2 value)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("x", value.x);
			dic.Add("y", value.y);
			data.Add(key, dic);
		}
		
		public void AddVector3(string key, Vector3 value)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("x", value.x);
			dic.Add("y", value.y);
			dic.Add("z", value.z);
			data.Add(key, dic);
		}
		
		public void AddVector4(string key, Vector4 value)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("x", value.x);
			dic.Add("y", value.y);
			dic.Add("z", value.z);
			dic.Add("w", value.w);
			data.Add(key, dic);
		}
		
		public void AddQuaternion(string key, Quaternion value)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("x", value.x);
			dic.Add("y", value.y);
			dic.Add("z", value.z);
			dic.Add("w", value.w);
			data.Add(key, dic);
		}
		
		public void AddList(string key, List<object> value)
		{
			data.Add(key, value);
		}
		
		public void AddDictionary(string key, MiniJsonDictionary value)
		{
			// Stores the other wrapper's dictionary itself, so later changes to it show up here.
			data.Add(key, value.data);
		}
		
		public bool GetBool(string key, bool defaultValue = false)
		{
			if (data.ContainsKey(key))
			{
				return MiniJSONUtility.ObjectToBool(data[key]);
			}
			
			return defaultValue;
		}
		
		public int GetInt(string key, int defaultValue = 0)
		{
			if (data.ContainsKey(key))
			{
				return MiniJSONUtility.ObjectToInt(data[key]);
			}
			return defaultValue;
		}
		
		public float GetFloat(string key, float defaultValue = 0f)
		{
			if (data.ContainsKey(key))
			{
				return MiniJSONUtility.ObjectToFloat(data[key]);
			}
			
			return defaultValue;
		}
		
		public string GetString(string key, string defaultValue = "")
		{
			if (data.ContainsKey(key))
			{
				return MiniJSONUtility.ObjectToString(data[key]);
			}
			
			return defaultValue;
		}
		
		public Vector2 GetVector2(string key)
		{
			return GetVector2(key, Vector2.zero);
		}
		
		public Vector2 GetVector2(string key, Vector2 defaultValue)
		{
			if (data.ContainsKey(key))
			{
				// A non-dictionary value makes dic null. Indexing it, or a missing component key,
				// throws, which is caught and returns defaultValue.
				var dic = data[key] as Dictionary<string, object>;
				Vector2 pos = Vector2.zero;
				try
				{
					pos.x = MiniJSONUtility.ObjectToFloat(dic["x"]);
					pos.y = MiniJSONUtility.ObjectToFloat(dic["y"]);
				}
				catch
				{
					return defaultValue;
				}
				return pos;
			}
			
			return defaultValue;
		}
		
		public Vector3 GetVector3(string key)
		{
			return GetVector3(key, Vector3.zero);
		}
		
		public Vector3 GetVector3(string key, Vector3 defaultValue)
		{
			if (data.ContainsKey(key))
			{
				var dic = data[key] as Dictionary<string, object>;
				Vector3 pos = Vector3.zero;
				try
				{
					pos.x = MiniJSONUtility.ObjectToFloat(dic["x"]);
					pos.y = MiniJSONUtility.ObjectToFloat(dic["y"]);
					pos.z = MiniJSONUtility.ObjectToFloat(dic["z"]);
				}
				catch
				{
					return defaultValue;
				}
				return pos;
			}
			
			return defaultValue;
		}
		
		public Vector4 GetVector4(string key)
		{
			return GetVector4(key, Vector4.zero);
		}
		
		public Vector4 GetVector4(string key, Vector4 defaultValue)
		{
			if (data.ContainsKey(key))
			{
				var dic = data[key] as Dictionary<string, object>;
				Vector4 pos = Vector4.zero;
				try
				{
					pos.x = MiniJSONUtility.ObjectToFloat(dic["x"]);
					pos.y = MiniJSONUtility.ObjectToFloat(dic["y"]);
					pos.z = MiniJSONUtility.ObjectToFloat(dic["z"]);
					pos.w = MiniJSONUtility.ObjectToFloat(dic["w"]);
				}
				catch
				{
					return defaultValue;
				}
				return pos;
			}
			
			return defaultValue;
		}
		
		public Quaternion GetQuaternion(string key)
		{
			return GetQuaternion(key, Quaternion.identity);
		}
		
		public Quaternion GetQuaternion(string key, Quaternion defaultValue)
		{
			if (data.ContainsKey(key))
			{
				var dic = data[key] as Dictionary<string, object>;
				Quaternion quat = Quaternion.identity;
				try
				{
					quat.x = MiniJSONUtility.ObjectToFloat(dic["x"]);
					quat.y = MiniJSONUtility.ObjectToFloat(dic["y"]);
					quat.z = MiniJSONUtility.ObjectToFloat(dic["z"]);
					quat.w = MiniJSONUtility.ObjectToFloat(dic["w"]);
				}
				catch
				{
					return defaultValue;
				}
				return quat;
			}
			
			return defaultValue;
		}
		
		public List<object> GetList(string key)
		{
			return GetList(key, new List<object>(0));
		}
		
		public List<object> GetList(string key, List<object> defaultValue)
		{
			if (data.ContainsKey(key))
			{
				try
				{
					// Returns null, not defaultValue, when the value is present but not a List,
					// since as does not throw.
					return data[key] as List<object>;
				}
				catch
				{
					return defaultValue;
				}
			}
			
			return defaultValue;
		}
		
		public Dictionary<string, object> GetDictionary(string key)
		{
			return GetDictionary(key, new Dictionary<string, object>(0));
		}
		
		public Dictionary<string, object> GetDictionary(string key, Dictionary<string, object> defaultValue)
		{
			if (data.ContainsKey(key))
			{
				try
				{
					return data[key] as Dictionary<string, object>;
				}
				catch
				{
					return defaultValue;
				}
			}
			
			return defaultValue;
		}
		
		public string Serialize()
		{
			return Json.Serialize(data);
		}

		public void Deserialize(string json)
		{
			data = Json.Deserialize(json) as Dictionary<string, object>;
		}
	}
	
	public static class MiniJSONUtility
	{
		public static string ObjectToString(object obj)
		{
			try
			{
				// Returns null for any non-string value.
				return obj as string;
			}
			catch
			{
				return string.Empty;
			}
		}
		
		public static float ObjectToFloat(object obj)
		{
			try
			{
				// Unboxing needs the exact type: a boxed double converts here, a boxed long such
				// as 3 fails and is retried below as 3f, and anything else gives 0.
				return (float)(double)(obj);
			}
			catch
			{
				try
				{
					return (float)(long)(obj);
				}
				catch
				{
					return 0f;
				}
			}
		}
		
		public static int ObjectToInt(object obj)
		{
			try
			{
				// Only a boxed long converts; the int cast keeps the low 32 bits, so 4294967301
				// becomes 5.
				return (int)(long)obj;
			}
			catch
			{
				return 0;
			}
		}

		public static bool ObjectToBool(object obj)
		{
			try
			{
				// Anything but a boxed bool returns false.
				return (bool)(obj);
			}
			catch
			{
				return false;
			}
		}
	}
	
	#endregion
}
