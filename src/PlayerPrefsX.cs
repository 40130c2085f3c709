/*
 * Adds bool and array storage on top of PlayerPrefs. Bools are stored as the ints 0 and 1, and
 * arrays as one string with the elements joined by '|'.
 */
using UnityEngine;

public static class PlayerPrefsX {

	const char separator = '|';

	public static bool GetBool(string key, bool defaultValue){
		// Any stored value other than 1 reads as false.
		return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value){
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	/// <summary>
	/// With no key stored, GetIntArray("k", 0, 3) returns [0, 0, 0]. A stored element that is not
	/// an int makes int.Parse throw.
	/// </summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize){
		string[] values = GetStringArray (key, defaultValue.ToString (), defaultSize);
		int[] result = new int[values.Length];
		for (int i = 0; i < values.Length; i++) {
			result [i] = int.Parse (values [i]);
		}
		return result;
	}

	public static void SetIntArray(string key, int[] values){
		string[] strings = new string[values.Length];
		for (int i = 0; i < values.Length; i++) {
			strings [i] = values [i].ToString ();
		}
		SetStringArray (key, strings);
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize){
		if (!PlayerPrefs.HasKey (key)) {
			string[] defaults = new string[defaultSize];
			for (int i = 0; i < defaultSize; i++) {
				defaults [i] = defaultValue;
			}
			return defaults;
		}

		// A stored empty string splits into one empty element, and an element that itself
		// contained '|' comes back as several.
		return PlayerPrefs.GetString (key).Split (separator);
	}

	public static void SetStringArray(string key, string[] values){
		PlayerPrefs.SetString (key, string.Join (separator.ToString (), values));
	}
}
