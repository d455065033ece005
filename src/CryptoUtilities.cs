using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes (md5, sha256), RC4 obfuscation of text and bytes, and the salted key hash that client and
/// game server both compute over a call's keys.
/// </summary>
public static class CryptoUtilities
{
	const string CRYPT_ALPHABET = "./0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
	const int CRYPT_HASH_LENGTH = 13;

	static readonly Random s_random = new Random();

	/// <summary> The md5 of the text's UTF-8 bytes as 32 lower-case hex digits. </summary>
	public static string gc_md5(string text)
	{
		return md5_hash(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	public static string md5_hash(byte[] data)
	{
		return hexify_bytes(MD5.HashData(data), false);
	}

	public static string hash_sha256(string text)
	{
		return hexify_bytes(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)), false);
	}

	public static string hexify_bytes(byte[] data, bool upper_case)
	{
		string hex = Convert.ToHexString(data);
		return upper_case ? hex : hex.ToLowerInvariant();
	}

	/// <summary> RC4 of the text's UTF-8 bytes, as Base64 text. </summary>
	public static string gc_rc4_encrypt(string key, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
		gc_rc4_byte_encrypt(data, key);
		return Convert.ToBase64String(data);
	}

	/// <summary> The text gc_rc4_encrypt was given; empty when the input is not its output. </summary>
	public static string gc_rc4_decrypt(string key, string encrypted_text)
	{
		try
		{
			byte[] data = Convert.FromBase64String(encrypted_text ?? string.Empty);
			return gc_rc4_byte_decrypt(data, key) ? Encoding.UTF8.GetString(data) : string.Empty;
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}

	/// <summary> Encrypts the bytes in place with RC4 (the key's UTF-8 bytes). </summary>
	public static void gc_rc4_byte_encrypt(byte[] data, string key)
	{
		byte[] key_bytes = Encoding.UTF8.GetBytes(key);
		if (data == null || key_bytes.Length == 0)
		{
			throw new ArgumentException("RC4 needs data and a key");
		}
		byte[] state = new byte[256];
		for (int i = 0; i < 256; ++i)
		{
			state[i] = (byte)i;
		}
		for (int i = 0, j = 0; i < 256; ++i)
		{
			j = (j + state[i] + key_bytes[i % key_bytes.Length]) & 0xFF;
			(state[i], state[j]) = (state[j], state[i]);
		}
		for (int n = 0, i = 0, j = 0; n < data.Length; ++n)
		{
			i = (i + 1) & 0xFF;
			j = (j + state[i]) & 0xFF;
			(state[i], state[j]) = (state[j], state[i]);
			data[n] ^= state[(state[i] + state[j]) & 0xFF];
		}
	}

	/// <summary> Decrypts the bytes in place (RC4 is its own inverse); false without data or key. </summary>
	public static bool gc_rc4_byte_decrypt(byte[] data, string key)
	{
		if (data == null || string.IsNullOrEmpty(key))
		{
			return false;
		}
		gc_rc4_byte_encrypt(data, key);
		return true;
	}

	/// <summary> Two random characters of the crypt alphabet. </summary>
	public static string generate_crypt_salt()
	{
		lock (s_random)
		{
			return string.Concat(CRYPT_ALPHABET[s_random.Next(64)], CRYPT_ALPHABET[s_random.Next(64)]);
		}
	}

	/// <summary>
	/// A 13-character hash: the salt's first two characters, then 11 crypt-alphabet characters of the
	/// md5 over the salt and every key in order. A received hash can be passed as its own salt.
	/// </summary>
	public static string gc_hash_crypt(string salt, string[] keys)
	{
		string prefix = (salt ?? string.Empty).PadRight(2, '.').Substring(0, 2);
		StringBuilder text = new StringBuilder(prefix);
		foreach (string key in keys ?? new string[0])
		{
			text.Append(key).Append('\n');
		}
		byte[] digest = MD5.HashData(Encoding.UTF8.GetBytes(text.ToString()));
		StringBuilder hash = new StringBuilder(prefix);
		for (int bit = 0; hash.Length < CRYPT_HASH_LENGTH; bit += 6)
		{
			int value = ((digest[bit / 8] << 8 | digest[bit / 8 + 1]) >> (10 - bit % 8)) & 0x3F;
			hash.Append(CRYPT_ALPHABET[value]);
		}
		return hash.ToString();
	}
}
