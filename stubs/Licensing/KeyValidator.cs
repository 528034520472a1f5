// Stand-in for the vendor's product-key check, which is not rebuilt. It refuses every key, so
// the program runs on its 30-day trial (AppSettings.DemoKey) only.
using System;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// The products a key is issued for.
	/// </summary>
	public enum ValidProducts
	{
		WinWebPro
	}

	/// <summary>
	/// Checks product keys; this stand-in accepts none.
	/// </summary>
	public sealed class KeyValidator
	{
		private KeyValidator()
		{
		}

		/// <summary>
		/// Whether the key is valid for the company, product and key version: never.
		/// </summary>
		public static bool IsProductRegistered(string productKey, string companyName, ValidProducts product, int keyVersion)
		{
			return false;
		}

		/// <summary>
		/// The users the key allows: none for a refused key.
		/// </summary>
		public static int GetMaxUsers(string productKey)
		{
			return 0;
		}

		/// <summary>
		/// When the key expires: a refused key has already.
		/// </summary>
		public static DateTime GetKeyExpiration(string productKey)
		{
			return DateTime.MinValue;
		}
	}
}
