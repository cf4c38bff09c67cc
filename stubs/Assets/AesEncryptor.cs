// Stand-in for AvoEx AES Encryptor: encrypts text with AES (CBC, PKCS7) under a fixed key and IV,
// UTF-8 text in, Base64 text out. Input that is not such a Base64 cipher text throws.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
	public static class AesEncryptor
	{
		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("radish stand-in: the key of the save data"));
		private static readonly byte[] iv = SHA256.HashData(Encoding.UTF8.GetBytes("radish stand-in: the iv of the save data")).AsSpan(0, 16).ToArray();

		public static string Encrypt(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(nameof(text));
			}
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv, PaddingMode.PKCS7);
				return Convert.ToBase64String(cipher);
			}
		}

		public static string DecryptString(string encrypted)
		{
			if (encrypted == null)
			{
				throw new ArgumentNullException(nameof(encrypted));
			}
			// Throws FormatException for text that is not Base64.
			byte[] cipher = Convert.FromBase64String(encrypted);
			if (cipher.Length == 0 || cipher.Length % 16 != 0)
			{
				throw new CryptographicException("AesEncryptor: the cipher text is not a whole number of AES blocks");
			}
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				// Throws CryptographicException when the padding is wrong.
				byte[] plain = aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7);
				// Throws DecoderFallbackException when the bytes are not UTF-8.
				return new UTF8Encoding(false, true).GetString(plain);
			}
		}
	}
}
