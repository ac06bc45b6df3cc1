/*
 * Extension helpers for WCF communication objects, file paths, sizes and strings. They cover
 * orientation math on Size, extension matching against a '|' list, and quoting, escaping and
 * bracketing text for messages.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;


namespace Zalroto.Common.Extensions
{
	public static class ExtensionMethods
	{
		public static string SafeEnquote(this DirectoryInfo directoryInfo) => !string.IsNullOrEmpty(directoryInfo?.FullName) ? directoryInfo.FullName.SafeEnquote() : string.Empty;


		// Close throws on a faulted host or channel, which only Abort releases.
		public static void CloseOrAbort(this ICommunicationObject communicationObject)
		{
			if (communicationObject.State == CommunicationState.Faulted) communicationObject.Abort();
			else communicationObject.Close();
		}


		public static bool IsExtension(this FileInfo fileInfo, string extList) => fileInfo.FullName.IsExtension(extList);

		public static string SafeEnquote(this FileInfo fileInfo) => !string.IsNullOrEmpty(fileInfo?.FullName) ? fileInfo.FullName.SafeEnquote() : string.Empty;


		public static int Area(this Size size) => size.Height * size.Width;

		/// <summary>
		/// Compares the long and short sides, so 640x480 equals 480x640.
		/// </summary>
		public static bool IsEqualOrientationInsensitive(this Size size1, Size size2) => (Math.Max(size1.Width, size1.Height) == Math.Max(size2.Width, size2.Height)) && (Math.Min(size1.Width, size1.Height) == Math.Min(size2.Width, size2.Height));

		/// <summary>
		/// A square counts as landscape and never as portrait. MatchOrientationOf therefore turns
		/// sizes landscape when the target is square.
		/// </summary>
		public static bool IsLandscape(this Size size) => size.Height <= size.Width;

		public static bool IsPortrait(this Size size) => size.Width < size.Height;

		public static bool IsValid(this Size size) => (0 < size.Width) && (0 < size.Height);

		public static Size MatchOrientationOf(this Size size1, Size size2) => size2.IsLandscape() ? size1.ToLandscape() : size1.ToPortrait();

		public static Size ToLandscape(this Size size) => new Size(Math.Max(size.Width, size.Height), Math.Min(size.Width, size.Height));

		public static Size ToPortrait(this Size size) => new Size(Math.Min(size.Width, size.Height), Math.Max(size.Width, size.Height));


		/// <summary>
		/// Keeps maxLen - 1 characters and adds one ellipsis character. For example, "abcdef" with
		/// maxLen 4 becomes "abc…".
		/// </summary>
		public static string Ellipsize(this string text, int maxLen) => (text.Length <= maxLen) ? text : text.Substring(0, maxLen - 1) + "…";

		public static string Escape(this string text)
		{
			if (text is null)
			{
				return null;
			}

			var sb = new StringBuilder(text.Length * 2);
			foreach (char ch in text)
			{
				switch (ch)
				{
					case '\\':
						sb.Append("\\\\");
						continue;
					case '\0':
						sb.Append("\\0");
						continue;
					case '\a':
						sb.Append("\\a");
						continue;
					case '\b':
						sb.Append("\\b");
						continue;
					case '\f':
						sb.Append("\\f");
						continue;
					case '\n':
						sb.Append("\\n");
						continue;
					case '\r':
						sb.Append("\\r");
						continue;
					case '\t':
						sb.Append("\\t");
						continue;
					case '\u0001':
					case '\u0002':
					case '\u0003':
					case '\u0004':
					case '\u0005':
					case '\u0006':
						break;
					case '\u000b':
						sb.Append("\\v");
						continue;
				}

				if (char.GetUnicodeCategory(ch) == UnicodeCategory.Control)
				{
					sb.Append("\\u");
					sb.Append(((int) ch).ToString("x4"));
				}
				else
				{
					_ = sb.Append(ch);
				}
			}
			return sb.ToString();
		}


		public static bool IsExtension(this string pathname, string extList)
		{
			if (pathname is null)
			{
				throw new ArgumentNullException(nameof(pathname));
			}

			if (extList is null)
			{
				throw new ArgumentNullException(nameof(extList));
			}

			string ext = Path.GetExtension(pathname).TrimStart('.').ToLowerInvariant();

			// Leading dots are trimmed on both sides, so "photo.JPG" matches "jpg|.png". A file
			// with no extension matches only an empty list entry, as in "jpg||png".
			return extList.Split('|').Any(allowedExt => ext.Equals(allowedExt.TrimStart('.'), StringComparison.OrdinalIgnoreCase));
		}


		public static string SafeEnquote(this string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}

			// Text already wrapped in double quotes is returned as it is. Otherwise quotes are
			// added only when it contains a space or a tab; "C:\My Files" becomes "\"C:\My
			// Files\"".
			if ((text.Length < 2) || (text[0] != '"') || (text[text.Length - 1] != '"'))
			{
				if (-1 != text.IndexOfAny(new[] { ' ', '\t' }))
				{
					return '"' + text + '"';
				}
			}
			return text;
		}

		/// <summary>
		/// When suffixChar is '\0' the prefix closes the text as well, so "a".Surround() gives
		/// "\"a\"". Null gives "(null)".
		/// </summary>
		public static string Surround(this string text, char prefixChar = '"', char suffixChar = '\0') => (text is null) ? "(null)" : $"{prefixChar}{text}{(0 != suffixChar ? suffixChar : prefixChar)}";

		public static string SurroundA(this string text) => text.Surround('<', '>');

		public static string SurroundC(this string text) => text.Surround('{', '}');

		public static string SurroundS(this string text) => text.Surround('[', ']');
	}
}
