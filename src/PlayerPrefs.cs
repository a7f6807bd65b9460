/*
 * Exposes the same static API as UnityEngine.PlayerPrefs, but adds a prefix to every key before it
 * reaches Unity storage. String keys get one prefix. PrefKey values get another prefix followed by
 * the member name. A string key and an enum member with the same text therefore map to different
 * stored entries, so a value written through one overload is not found through the other.
 * DeleteAll and Save pass straight through, so DeleteAll also clears entries that were not written
 * through this class.
 */
using UnityEngine;


public class PlayerPrefs {
	public PlayerPrefs() {
	}

	private static string rawStringKeyPrefix = "_Raw:";
	private static string enumKeyPrefix = "_Enum:";

	static string Mangle(string key) {
		return rawStringKeyPrefix + key;
	}

	/// <summary>
	/// The stored key comes from the enum member's name via ToString, so renaming a PrefKey member
	/// changes the key and earlier saved values are no longer found.
	/// </summary>
	static string Mangle(PrefKey key) {
		return enumKeyPrefix + key.ToString();
	}

	/// <summary>
	/// Returns the stored key a given key maps to. For example, "Volume" becomes "_Raw:Volume", and
	/// a PrefKey member Volume would become "_Enum:Volume".
	/// </summary>
	public static string TestMangling(string key) {
		return Mangle(key);
	}

	public static string TestMangling(PrefKey key) {
		return Mangle(key);
	}

	public static void DeleteAll() {
		UnityEngine.PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key) {
		UnityEngine.PlayerPrefs.DeleteKey(Mangle(key));
	}

	public static void DeleteKey(PrefKey key) {
		UnityEngine.PlayerPrefs.DeleteKey(Mangle(key));
	}

	/// <summary>
	/// The overloads without a default return Unity's fallback when the prefixed key is absent: 0
	/// for numbers, or an empty string.
	/// </summary>
	public static float GetFloat(string key) {
		return UnityEngine.PlayerPrefs.GetFloat(Mangle(key));
	}

	public static float GetFloat(PrefKey key) {
		return UnityEngine.PlayerPrefs.GetFloat(Mangle(key));
	}

	public static float GetFloat(string key, float defaultValue) {
		return UnityEngine.PlayerPrefs.GetFloat(Mangle(key), defaultValue);
	}

	public static float GetFloat(PrefKey key, float defaultValue) {
		return UnityEngine.PlayerPrefs.GetFloat(Mangle(key), defaultValue);
	}

	public static int GetInt(string key) {
		return UnityEngine.PlayerPrefs.GetInt(Mangle(key));
	}

	public static int GetInt(PrefKey key) {
		return UnityEngine.PlayerPrefs.GetInt(Mangle(key));
	}

	public static int GetInt(string key, int defaultValue) {
		return UnityEngine.PlayerPrefs.GetInt(Mangle(key), defaultValue);
	}

	public static int GetInt(PrefKey key, int defaultValue) {
		return UnityEngine.PlayerPrefs.GetInt(Mangle(key), defaultValue);
	}

	public static string GetString(string key) {
		return UnityEngine.PlayerPrefs.GetString(Mangle(key));
	}

	public static string GetString(PrefKey key) {
		return UnityEngine.PlayerPrefs.GetString(Mangle(key));
	}

	public static string GetString(string key, string defaultValue) {
		return UnityEngine.PlayerPrefs.GetString(Mangle(key), defaultValue);
	}

	public static string GetString(PrefKey key, string defaultValue) {
		return UnityEngine.PlayerPrefs.GetString(Mangle(key), defaultValue);
	}

	public static bool HasKey(string key) {
		return UnityEngine.PlayerPrefs.HasKey(Mangle(key));
	}

	public static bool HasKey(PrefKey key) {
		return UnityEngine.PlayerPrefs.HasKey(Mangle(key));
	}

	public static void Save() {
		UnityEngine.PlayerPrefs.Save();
	}

	public static void SetFloat(string key, float value) {
		UnityEngine.PlayerPrefs.SetFloat(Mangle(key), value);
	}

	public static void SetFloat(PrefKey key, float value) {
		UnityEngine.PlayerPrefs.SetFloat(Mangle(key), value);
	}

	public static void SetInt(string key, int value) {
		UnityEngine.PlayerPrefs.SetInt(Mangle(key), value);
	}

	public static void SetInt(PrefKey key, int value) {
		UnityEngine.PlayerPrefs.SetInt(Mangle(key), value);
	}

	public static void SetString(string key, string value) {
		UnityEngine.PlayerPrefs.SetString(Mangle(key), value);
	}

	public static void SetString(PrefKey key, string value) {
		UnityEngine.PlayerPrefs.SetString(Mangle(key), value);
	}
}
