// Stand-in for a saved-values library: stores the values through PlayerPrefs as they are.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	// Empty when unset.
	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
	public static void Save() { PlayerPrefs.Save(); }
}
