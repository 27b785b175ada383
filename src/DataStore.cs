/*
 * Routes all persistence through Unity's PlayerPrefs under string keys. When a key is absent, the
 * overloads without a default return null for strings, 0 for ints and 0f for floats.
 */
using UnityEngine;

public class DataStore
{
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void Clear()
    {
        // DeleteAll erases every key, including balances and their check digests; GameState calls
        // it on first launch.
        PlayerPrefs.DeleteAll();
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

	public static string GetString(string key) { 
		return GetString(key, null);
		}

	public static int GetInt( string key) {
		return GetInt(key, 0);
		}

	public static float GetFloat( string key) {
		return GetFloat(key, 0f);
		}


	public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }
}
