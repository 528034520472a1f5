using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// Conversions used to keep settings as text.
	/// </summary>
	public sealed class Utils
	{
		private Utils()
		{
		}

		/// <summary>
		/// Writes the font as invariant text, e.g. "Microsoft Sans Serif, 8.25pt, style=Bold".
		/// </summary>
		public static string FontToString(Font font)
		{
			return TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, font);
		}

		/// <summary>
		/// Reads text written by FontToString.
		/// </summary>
		public static Font StringToFont(string font)
		{
			return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, CultureInfo.InvariantCulture, font);
		}
	}
}
