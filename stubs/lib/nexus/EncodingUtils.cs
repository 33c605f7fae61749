// Stand-in for nexus.core's text helpers, which no registry serves.
using System;
using System.Text;

namespace nexus.core.text
{
	public static class StringUtils
	{
		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}

	public static class EncodingUtils
	{
		/// <summary>
		/// The bytes as hex digits, two to a byte; no bytes (null) give no text.
		/// </summary>
		public static string EncodeToBase16String(byte[] bytes, bool upperCase)
		{
			var hex = BitConverter.ToString(bytes ?? new byte[0]).Replace("-", "");
			return upperCase ? hex : hex.ToLowerInvariant();
		}

		public static string AsUtf8String(byte[] bytes, bool throwOnInvalidBytes)
		{
			return new UTF8Encoding(false, throwOnInvalidBytes).GetString(bytes);
		}

		/// <summary>
		/// Reads the hex digits of the text, two to a byte; anything else (spaces, dashes, typos) is
		/// skipped, and an odd count takes a leading zero.
		/// </summary>
		public static byte[] DecodeAsBase16(string text)
		{
			var digits = new StringBuilder();
			foreach (var c in text)
			{
				if (Uri.IsHexDigit(c))
					digits.Append(c);
			}
			if (digits.Length % 2 == 1)
				digits.Insert(0, '0');
			var bytes = new byte[digits.Length / 2];
			for (var i = 0; i < bytes.Length; i++)
				bytes[i] = Convert.ToByte(digits.ToString(2 * i, 2), 16);
			return bytes;
		}
	}
}
