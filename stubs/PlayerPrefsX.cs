// Replacement for the PlayerPrefsX script (an outside community script), written for this project:
// bools and arrays kept in PlayerPrefs. A missing key gives false or an empty array.
using System;
using UnityEngine;

public class PlayerPrefsX
{
	public static bool GetBool (string key)
	{
		return PlayerPrefs.GetInt (key) == 1;
	}

	public static void SetBool (string key, bool value)
	{
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static int[] GetIntArray (string key)
	{
		return Array.ConvertAll (GetStringArray (key), int.Parse);
	}

	public static void SetIntArray (string key, int[] value)
	{
		SetStringArray (key, Array.ConvertAll (value, v => v.ToString ()));
	}

	public static string[] GetStringArray (string key)
	{
		return PlayerPrefs.HasKey (key) ? PlayerPrefs.GetString (key).Split ('\n') : new string[0];
	}

	public static void SetStringArray (string key, string[] value)
	{
		PlayerPrefs.SetString (key, string.Join ("\n", value));
	}
}
