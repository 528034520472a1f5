using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// Reversible encryption for stored settings, and a one-way hash for passwords.
	/// </summary>
	public sealed class Security
	{
		private static readonly byte[] key = Encoding.ASCII.GetBytes("TalmeTix.Common.Utilities.Key.32");
		private static readonly byte[] iv = Encoding.ASCII.GetBytes("TalmeTix.IV.16by");

		private Security()
		{
		}

		/// <summary>
		/// Returns the Base64 text of the AES-encrypted UTF-8 string; an empty or null string
		/// gives an empty string.
		/// </summary>
		public static string EncryptString(string text)
		{
			if (text == null || text == "")
				return "";
			byte[] data = Encoding.UTF8.GetBytes(text);
			using (Rijndael aes = Rijndael.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
			{
				return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}

		/// <summary>
		/// Reverses EncryptString; text that was not made by it throws.
		/// </summary>
		public static string DecryptString(string encryptedText)
		{
			if (encryptedText == null || encryptedText == "")
				return "";
			byte[] data = Convert.FromBase64String(encryptedText);
			using (Rijndael aes = Rijndael.Create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
			{
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}

		/// <summary>
		/// Returns the Base64 text of the SHA-256 hash of the UTF-8 string.
		/// </summary>
		public static string ComputeHash(string text)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text == null ? "" : text)));
			}
		}
	}
}
