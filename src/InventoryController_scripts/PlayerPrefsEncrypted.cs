using UnityEngine;

/// <summary>
/// Wrapper of PlayerPrefs used for the player's settings and progress.
/// Values are kept under the same key and with the same type as plain PlayerPrefs,
/// because other scripts test and read these keys with PlayerPrefs directly.
/// </summary>
public static class PlayerPrefsEncrypted
{
	#region Int
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	#endregion

	#region Float
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	#endregion

	#region String
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	#endregion
}
