/*
 * Stores every value in PlayerPrefs as Base64 of a random 16-byte IV followed by its AES-CBC
 * ciphertext under one fixed key. Ints travel as decimal text and objects as Base64 of their
 * BinaryFormatter bytes, both then stored like any string. Reads undo this chain, and a value that
 * will not decode or decrypt gives the caller's default.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The save: every value goes through PlayerPrefs encrypted, so the prefs file holds no value as
/// plain text. Objects are stored with BinaryFormatter (a string[,] rules out XmlSerializer).
/// </summary>
public static class SecurityPlayerPrefs
{
	/// <summary>
	/// The 256-bit key is the SHA-256 of a constant string, so it is the same on every install.
	/// </summary>
	private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("SecurityPlayerPrefs.key"));

	private static string Encrypt(string value)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = key;
			aes.GenerateIV();
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			// The IV sits in front of the ciphertext, and Decrypt takes it back from the first 16
			// bytes.
			byte[] all = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(all, 0);
			data.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	private static string Decrypt(string value)
	{
		try {
			byte[] all = Convert.FromBase64String(value);
			using (Aes aes = Aes.Create()) {
				aes.Key = key;
				byte[] iv = new byte[16];
				Array.Copy(all, iv, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
			}
		} catch (Exception) {
			// Bad Base64, data shorter than 16 bytes and a padding mismatch all end here as null.
			return null;
		}
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, Encrypt(value ?? string.Empty));
	}

	public static string GetString(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultValue;
		return Decrypt(PlayerPrefs.GetString(key, string.Empty)) ?? defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
	}

	public static void Save<T>(string key, T item)
	{
		using (MemoryStream ms = new MemoryStream()) {
			new BinaryFormatter().Serialize(ms, item);
			SetString(key, Convert.ToBase64String(ms.ToArray()));
		}
	}

	public static T Load<T>(string key)
	{
		string data = GetString(key, null);
		// A missing key, a value that won't decrypt, or a stored empty string all give default(T).
		if (string.IsNullOrEmpty(data)) return default(T);
		using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(data))) {
			return (T)new BinaryFormatter().Deserialize(ms);
		}
	}
}
