using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES text encryption. The key text gives both the AES key (SHA-256 of it) and a fixed IV (MD5 of
/// it), so the same text and key always give the same Base64 cipher text.
/// </summary>
public static class GCrypt
{
	public static string AES_encrypt(string strPlain, string strKey)
	{
		if(string.IsNullOrEmpty(strPlain))
		{
			return string.Empty;
		}

		using(Aes aes = _CreateAes(strKey))
		using(ICryptoTransform transform = aes.CreateEncryptor())
		{
			byte[] arPlain = Encoding.UTF8.GetBytes(strPlain);
			byte[] arCipher = transform.TransformFinalBlock(arPlain, 0, arPlain.Length);
			return Convert.ToBase64String(arCipher);
		}
	}

	public static string AES_decrypt(string strCipher, string strKey)
	{
		if(string.IsNullOrEmpty(strCipher))
		{
			return string.Empty;
		}

		using(Aes aes = _CreateAes(strKey))
		using(ICryptoTransform transform = aes.CreateDecryptor())
		{
			byte[] arCipher = Convert.FromBase64String(strCipher);
			byte[] arPlain = transform.TransformFinalBlock(arCipher, 0, arCipher.Length);
			return Encoding.UTF8.GetString(arPlain);
		}
	}

	static Aes _CreateAes(string strKey)
	{
		byte[] arKey = Encoding.UTF8.GetBytes(strKey);

		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = SHA256.HashData(arKey);
		aes.IV = MD5.HashData(arKey);
		return aes;
	}
}
