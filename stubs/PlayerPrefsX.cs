// Stand-in for the PlayerPrefsX helper: keeps a string array in PlayerPrefs, its items joined by '|'.
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetStringArray (string key, string[] value)
	{
		PlayerPrefs.SetString (key, string.Join ("|", value));
	}
}
