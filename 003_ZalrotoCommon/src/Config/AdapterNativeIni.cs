/*
 * Stores typed settings in one INI file through the Kernel32Dll private-profile wrappers, behind
 * IConfigAdapter. The constructors fix FullPath once, and every later read, write and removal
 * targets that file. The string Read and Write check section and key, then forward to Kernel32Dll.
 * Each typed overload converts its value to or from text around those two calls, so each typed
 * Write and Read pair uses the same text form. Malformed stored text never throws: it is traced as
 * a warning and the caller's default is returned.
 */
using Zalroto.Common.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using static Zalroto.Common.Extensions.ExtensionMethods;

namespace Zalroto.Common.Config
{
	public class AdapterNativeIni : IConfigAdapter
	{
		/// <summary>
		/// Splits a full path into directory and file name. A bare file name such as "settings.ini"
		/// has an empty directory part, so the other constructor rejects it.
		/// </summary>
		public AdapterNativeIni(string fullPath, bool autoCreateDir = true) : this(Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath), autoCreateDir) { }

		public AdapterNativeIni(string directory, string filename, bool autoCreateDir = true)
		{
			if (string.IsNullOrWhiteSpace(directory))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(directory));
			}
			if (string.IsNullOrWhiteSpace(filename))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(filename));
			}
			// A missing directory throws only when autoCreateDir is false. Otherwise
			// CreateDirectory below makes it, and that call does nothing when the directory
			// already exists.
			if (!Directory.Exists(directory) && !autoCreateDir)
			{
				throw new DirectoryNotFoundException($"INI directory not found: {directory?.Surround('"', '\0')}");
			}

			Directory.CreateDirectory(directory);
			FullPath = Path.Combine(directory, filename);
		}

		public string FullPath { get; }

		public IList<string> Keys(string section) => Kernel32Dll.GetPrivateProfileKeys(section, FullPath);

		/// <summary>
		/// Section and key must contain non-whitespace text, while defaultValue is passed through
		/// unchecked. Every typed overload below calls this with a null default and treats null or
		/// whitespace text as absent, which is how they fall back to their own default.
		/// </summary>
		public string Read(string section, string key, string defaultValue)
		{
			if (string.IsNullOrWhiteSpace(section) || (section == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(section));
			}
			if (string.IsNullOrWhiteSpace(key) || (key == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(key));
			}

			return Kernel32Dll.GetPrivateProfileString(section, key, defaultValue, path: FullPath);
		}

		public void RemoveKey(string section, string key)
		{
			if (string.IsNullOrWhiteSpace(section) || (section == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(section));
			}
			if (string.IsNullOrWhiteSpace(key) || (key == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(key));
			}

			Kernel32Dll.RemovePrivateProfileKey(section, key, FullPath);
		}

		public void RemoveSection(string section)
		{
			if (string.IsNullOrWhiteSpace(section) || (section == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(section));
			}

			Kernel32Dll.RemovePrivateProfileSection(section, FullPath);
		}

		public IList<string> Sections() => Kernel32Dll.GetPrivateProfileSections(FullPath);

		public void Write(string section, string key, string value)
		{
			if (string.IsNullOrWhiteSpace(section) || (section == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(section));
			}
			if (string.IsNullOrWhiteSpace(key) || (key == null))
			{
				throw new ArgumentException($"must not be null, empty or whitespace", nameof(key));
			}

			// A failed write is only traced and never thrown, so callers get no signal beyond the
			// trace output.
			if (!Kernel32Dll.WritePrivateProfileString(section, key, value, path: FullPath))
			{
				Trace.WriteLine($"Unable to write {key}={value} under [{section}] in {FullPath}", "WARNING");
			}
		}

		#region Read

		/// <summary>
		/// Accepts 1/0 and true/false in any case. The bool Write stores bool.ToString, which is
		/// "True" or "False", and this reads it back. Any other text, such as "yes", is traced and
		/// the default is returned.
		/// </summary>
		public bool Read(string section, string key, bool defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if ((value == "1") || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				if ((value == "0") || string.Equals(value, "false", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed boolean in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		/// <summary>
		/// Parses with the invariant culture and RoundtripKind, which matches the "o" format
		/// written below, so a written UTC or local value keeps its Kind when read.
		/// </summary>
		public DateTime Read(string section, string key, DateTime defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime datetime))
				{
					return datetime;
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed DateTime in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		public int Read(string section, string key, int defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (int.TryParse(value, out int number))
				{
					return number;
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed int in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		/// <summary>
		/// Enum.TryParse accepts member names in any case and also numeric text. If that fails, the
		/// short aliases in the switch are tried before the default is used.
		/// </summary>
		public LogSeverity Read(string section, string key, LogSeverity defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (Enum.TryParse(value.Trim(), ignoreCase: true, out LogSeverity severity))
				{
					return severity;
				}

				switch (value.Trim().ToLowerInvariant())
				{
					case "dbg":
						return LogSeverity.Debug;
					case "information":
						return LogSeverity.Info;
					case "warn":
						return LogSeverity.Warning;
					case "err":
						return LogSeverity.Error;

					default:
						break;
				}

				Trace.WriteLine($"[{section}] {key}={value} : Malformed LogSeverity in \"{FullPath}\"; returning default ({defaultValue}).", "WARNING");
			}

			return defaultValue;
		}

		/// <summary>
		/// Expects two integers separated by a comma, so "10,20" gives Point(10, 20). Empty entries
		/// are dropped, so "10,,20" also parses. "10,20,30" yields three tokens and falls back to
		/// the default.
		/// </summary>
		public Point Read(string section, string key, Point defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				var tokens = value.Split(PointDelimiter, StringSplitOptions.RemoveEmptyEntries);
				if ((tokens.Length == 2) && int.TryParse(tokens[0], out int left) && int.TryParse(tokens[1], out int top))
				{
					return new Point(left, top);
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed Point in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		/// <summary>
		/// Width and height are split on 'x' or 'X', so "800x600" and "800X600" both give Size(800,
		/// 600). Write always emits the lowercase form.
		/// </summary>
		public Size Read(string section, string key, Size defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				var tokens = value.Split(SizeDelimiters, StringSplitOptions.RemoveEmptyEntries);
				if ((tokens.Length == 2) && int.TryParse(tokens[0], out int width) && int.TryParse(tokens[1], out int height))
				{
					return new Size(width, height);
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed Size in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		/// <summary>
		/// The stored text is base64 of a DPAPI blob made for the current Windows user with the
		/// Entropy bytes, and the plaintext is UTF-16. Bad base64, or a blob from another user or
		/// other entropy, is traced and yields the default.
		/// </summary>
		public string ReadEncrypted(string section, string key, string defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				try
				{
					var data = ProtectedData.Unprotect(Convert.FromBase64String(value), Entropy, DataProtectionScope.CurrentUser);
					return Encoding.Unicode.GetString(data);
				}
				catch (FormatException)
				{
					Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed base64 in \"{FullPath}\".", "WARNING");
				}
				catch (CryptographicException ex)
				{
					Trace.WriteLine($"[{section}] {key}={value} : Decryption failed in \"{FullPath}\": {ex.Message}", "WARNING");
				}
			}

			return defaultValue;
		}

		public Uri Read(string section, string key, Uri defaultValue)
		{
			var value = Read(section, key, defaultValue: (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				// Only absolute URIs are accepted; relative text such as "docs/index" falls back
				// to the default.
				if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
				{
					return uri;
				}
				Trace.WriteLine($"[{section}] {key}={value} : Ignoring malformed URI in \"{FullPath}\".", "WARNING");
			}

			return defaultValue;
		}

		#endregion Read

		#region Write

		public void Write(string section, string key, bool value) => Write(section, key, value.ToString(CultureInfo.InvariantCulture));
		/// <summary>
		/// "o" is the round-trip format that the DateTime Read overload parses with RoundtripKind.
		/// </summary>
		public void Write(string section, string key, DateTime value) => Write(section, key, value.ToString("o", CultureInfo.InvariantCulture));
		public void Write(string section, string key, int value) => Write(section, key, value.ToString(CultureInfo.InvariantCulture));
		public void Write(string section, string key, LogSeverity value) => Write(section, key, value.ToString());
		/// <summary>
		/// Uses index 0 of each delimiter array, so a Point is written as "X,Y" and a Size as
		/// "WxH".
		/// </summary>
		public void Write(string section, string key, Point value) => Write(section, key, FormattableString.Invariant($"{value.X}{PointDelimiter[0]}{value.Y}"));
		public void Write(string section, string key, Size value) => Write(section, key, FormattableString.Invariant($"{value.Width}{SizeDelimiters[0]}{value.Height}"));

		public void WriteEncrypted(string section, string key, string value)
		{
			// A null value is encrypted as an empty string. ReadEncrypted then returns "" rather
			// than its default, because the stored base64 is not empty.
			var data = ProtectedData.Protect(Encoding.Unicode.GetBytes(value ?? string.Empty), Entropy, DataProtectionScope.CurrentUser);
			Write(section, key, Convert.ToBase64String(data));
		}

		/// <summary>
		/// A null Uri passes null on to the string Write.
		/// </summary>
		public void Write(string section, string key, Uri value) => Write(section, key, value?.AbsoluteUri);

		#endregion Write

		#region SecureString

		/// <summary>
		/// Extra entropy mixed into both Protect and Unprotect. Changing these bytes makes every
		/// previously encrypted value fail to decrypt, so ReadEncrypted returns defaults.
		/// </summary>
		private static readonly byte[] Entropy = Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");

		#endregion SecureString

		#region Delimiters

		private static readonly char[] PointDelimiter = { ',' };

		/// <summary>
		/// Index 0 is the delimiter that Write emits, so reordering the array changes the written
		/// format.
		/// </summary>
		private static readonly char[] SizeDelimiters = { 'x', 'X' };

		#endregion Delimiters
	}
}
