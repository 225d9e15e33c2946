// Stand-in for the PlayerPrefsX helper: string access over UnityEngine.PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
