using System;
using System.Net;
using System.Security.Cryptography;

/// <summary>
/// Signs the bodies of encrypted server calls with the session's HMAC-SHA256 key.
/// </summary>
public static class MessageAuth
{
	const int SIGNING_KEY_LENGTH = 32;

	static byte[] s_signing_key = null;

	/// <summary>
	/// Made at first use and kept until DataEncryptor.clear_server_keys.
	/// </summary>
	public static byte[] SigningKey
	{
		get
		{
			if (s_signing_key == null)
			{
				s_signing_key = RandomNumberGenerator.GetBytes(SIGNING_KEY_LENGTH);
			}
			return s_signing_key;
		}
		internal set
		{
			s_signing_key = value;
		}
	}

	public static byte[] hmac_sha256(byte[] data, byte[] key)
	{
		return HMACSHA256.HashData(key, data);
	}

	/// <summary>
	/// The signature as it travels: the hash length (4 bytes, network order), then the hash.
	/// </summary>
	public static byte[] sign(byte[] data, byte[] key)
	{
		byte[] hash = hmac_sha256(data, key);
		byte[] signature = new byte[4 + hash.Length];
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(hash.Length)).CopyTo(signature, 0);
		hash.CopyTo(signature, 4);
		return signature;
	}
}
