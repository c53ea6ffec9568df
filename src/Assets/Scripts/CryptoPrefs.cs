/*
 * Stores typed values in PlayerPrefs under encrypted names: ints and bools are saved as
 * invariant-culture text, bools as 1 or 0, and both key and value go through FileDes and then
 * Base64.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with key and value DES-encrypted (FileDes) and Base64-encoded.
/// A missing value gives the default.
/// </summary>
public static class CryptoPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		int value;
		string text = Get(key);
		// A stored value that is not an integer, such as "abc", also gives defaultValue.
		if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return value;
		return defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Set(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		SetInt(key, value ? 1 : 0);
	}

	public static string GetString(string key, string defaultValue)
	{
		string text = Get(key);
		return text != null ? text : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Set(key, value);
	}

	static string Get(string key)
	{
		// A value is found by encrypting the plain key again, so a lookup matches only when
		// FileDes.Encrypt gives the same bytes for the same input each time.
		string cryptKey = Encrypt(key);
		if (!PlayerPrefs.HasKey(cryptKey))
			return null;
		return Encoding.UTF8.GetString(FileDes.Decrypt(Convert.FromBase64String(PlayerPrefs.GetString(cryptKey))));
	}

	static void Set(string key, string value)
	{
		PlayerPrefs.SetString(Encrypt(key), Encrypt(value));
	}

	static string Encrypt(string text)
	{
		return Convert.ToBase64String(FileDes.Encrypt(Encoding.UTF8.GetBytes(text)));
	}
}
