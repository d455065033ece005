using System;
using System.Security.Cryptography;

/// <summary>
/// The ciphers of an account session: the client's RSA key pair (its public key goes to the server),
/// the server's RSA public key (it carries the session keys to the server), and the session AES key
/// that encrypts the bodies of encrypted server calls, each body as a random IV and the AES-CBC text.
/// </summary>
public static class DataEncryptor
{
	const int AES_KEY_LENGTH = 32;
	const int IV_LENGTH = 16;

	static RSACryptoServiceProvider s_client_rsa = null;
	static byte[] s_aes_key = null;

	public static RSACryptoServiceProvider ServerRSA { get; private set; }

	/// <summary>
	/// Made at first use and kept until clear_server_keys.
	/// </summary>
	public static byte[] AesKey
	{
		get
		{
			if (s_aes_key == null)
			{
				s_aes_key = RandomNumberGenerator.GetBytes(AES_KEY_LENGTH);
			}
			return s_aes_key;
		}
	}

	/// <summary>
	/// The client's public key, PEM ("-----BEGIN PUBLIC KEY-----").
	/// </summary>
	public static string get_client_public_key()
	{
		if (s_client_rsa == null)
		{
			s_client_rsa = new RSACryptoServiceProvider(2048);
		}
		return s_client_rsa.ExportSubjectPublicKeyInfoPem();
	}

	/// <summary>
	/// Takes the server's public key as PEM; false when it does not read as one.
	/// </summary>
	public static bool set_server_public_key(string server_key)
	{
		try
		{
			var rsa = new RSACryptoServiceProvider();
			rsa.ImportFromPem(server_key);
			ServerRSA = rsa;
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Forgets the server's key and the session keys, so the next session makes new ones.
	/// </summary>
	public static void clear_server_keys()
	{
		ServerRSA = null;
		s_aes_key = null;
		MessageAuth.SigningKey = null;
	}

	public static byte[] encrypt_data_with_server_public_key(byte[] data)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = AesKey;
			byte[] iv = RandomNumberGenerator.GetBytes(IV_LENGTH);
			byte[] encrypted = aes.EncryptCbc(data, iv);
			byte[] result = new byte[IV_LENGTH + encrypted.Length];
			iv.CopyTo(result, 0);
			encrypted.CopyTo(result, IV_LENGTH);
			return result;
		}
	}

	/// <summary>
	/// Null when the data does not decrypt with the session key.
	/// </summary>
	public static byte[] decrypt_data_with_server_public_key(byte[] data)
	{
		if (data == null || data.Length <= IV_LENGTH)
		{
			return null;
		}

		try
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = AesKey;
				return aes.DecryptCbc(new ReadOnlySpan<byte>(data, IV_LENGTH, data.Length - IV_LENGTH), new ReadOnlySpan<byte>(data, 0, IV_LENGTH));
			}
		}
		catch (CryptographicException)
		{
			return null;
		}
	}
}
