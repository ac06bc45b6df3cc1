/*
 * Stores configuration values as strings in one INI file whose path is fixed at construction,
 * using the IniParser library. Every call parses the whole file again, and every change writes the
 * whole file back, so nothing is cached between calls and edits made outside the process are seen
 * on the next call. The typed Read overloads fetch the raw string through Read(string, string,
 * string) and parse it. On malformed text they trace a WARNING and return the caller's default.
 * Each typed Write overload formats its value so that the matching Read can parse it back.
 * Encrypted values are protected with Windows DPAPI for the current user and stored as base64.
 */
using IniParser;
using IniParser.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Zalroto.Common.Extensions;
using LogSeverity = Zalroto.Common.Interop.LogSeverity;


namespace Zalroto.Common.Config
{
	public class AdapterLegacyIni : IConfigAdapter
	{
		/// <summary>
		/// The full path is split into directory and file name. A bare file name such as "app.ini"
		/// has an empty directory part, so the other constructor rejects it with an
		/// ArgumentException.
		/// </summary>
		public AdapterLegacyIni(string fullPath, bool autoCreate = true) : this(Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath), autoCreate)
		{
		}

		/// <summary>
		/// These bytes are passed as the optional entropy to both Protect and Unprotect. Values
		/// already stored can only be decrypted while the bytes stay the same.
		/// </summary>
		private static readonly byte[] Entropy = Encoding.Unicode.GetBytes("ENTROPY_PLACEHOLDER");
		/// <summary>
		/// The first element of each delimiter array is also the separator that the Write overloads
		/// emit.
		/// </summary>
		private static readonly char[] PointDelimiter = { ',' };
		private static readonly char[] SizeDelimiters = { 'x', 'X' };


		/// <summary>
		/// One parser instance is reused for every read and write of the file.
		/// </summary>
		private readonly FileIniDataParser _iniDataParser = new FileIniDataParser();

		/// <summary>
		/// Only the directory is created here, and only when autoCreate is true. The INI file
		/// itself is first created by Write.
		/// </summary>
		public AdapterLegacyIni(string directory, string filename, bool autoCreate = true)
		{
			if (string.IsNullOrWhiteSpace(directory))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(directory));
			}

			if (string.IsNullOrWhiteSpace(filename))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(filename));
			}

			if (!Directory.Exists(directory))
			{
				if (!autoCreate)
				{
					throw new DirectoryNotFoundException("INI directory not found: " + directory.Surround());
				}

				_ = Directory.CreateDirectory(directory);
			}

			FullPath = Path.Combine(directory, filename);
		}


		public string FullPath { get; }

		/// <summary>
		/// Returns an empty list when the file or the section does not exist.
		/// </summary>
		public IList<string> Keys(string section)
		{
			if (string.IsNullOrWhiteSpace(section))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(section));
			}

			var result = new List<string>();
			if (File.Exists(FullPath))
			{
				var ini = _iniDataParser.ReadFile(FullPath);
				if (ini.Sections.ContainsSection(section))
				{
					result.AddRange(ini[section].Select(key => key.KeyName));
				}
			}
			return result;
		}

		/// <summary>
		/// A missing file, section or key returns defaultValue unchanged, even null. The typed
		/// overloads pass null so that they can tell a missing key from a stored one.
		/// </summary>
		public string Read(string section, string key, string defaultValue)
		{
			if (string.IsNullOrWhiteSpace(section))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(section));
			}

			if (string.IsNullOrWhiteSpace(key))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(key));
			}

			if (File.Exists(FullPath))
			{
				var ini = _iniDataParser.ReadFile(FullPath);
				if (ini.Sections.ContainsSection(section) && ini[section].ContainsKey(key))
				{
					return ini[section][key];
				}
			}
			return defaultValue;
		}

		public void RemoveKey(string section, string key)
		{
			if (string.IsNullOrWhiteSpace(section))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(section));
			}

			if (string.IsNullOrWhiteSpace(key))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(key));
			}

			if (File.Exists(FullPath))
			{
				var ini = _iniDataParser.ReadFile(FullPath);
				// The file is written back only when a key was actually removed. Removing a
				// missing key leaves the file untouched.
				if (ini.Sections.ContainsSection(section) && ini[section].RemoveKey(key))
				{
					_iniDataParser.WriteFile(FullPath, ini);
				}
			}
		}

		public void RemoveSection(string section)
		{
			if (string.IsNullOrWhiteSpace(section))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(section));
			}

			if (File.Exists(FullPath))
			{
				var ini = _iniDataParser.ReadFile(FullPath);
				// As in RemoveKey, the file is rewritten only when the section existed and was
				// removed.
				if (ini.Sections.ContainsSection(section) && ini.Sections.RemoveSection(section))
				{
					_iniDataParser.WriteFile(FullPath, ini);
				}
			}
		}

		public IList<string> Sections()
		{
			var result = new List<string>();
			if (File.Exists(FullPath))
			{
				// Section names come out in the order the parser yields them. A missing file gives
				// an empty list.
				result = _iniDataParser.ReadFile(FullPath).Sections.Select(section => section.SectionName).ToList();
			}
			return result;
		}

		public void Write(string section, string key, string value)
		{
			if (string.IsNullOrWhiteSpace(section))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(section));
			}

			if (string.IsNullOrWhiteSpace(key))
			{
				throw new ArgumentException("must not be null, empty or whitespace", nameof(key));
			}

			// An empty file is created first so that ReadFile always has an existing file to
			// parse. Any creation failure is wrapped with the path.
			if (!File.Exists(FullPath))
			{
				try
				{
					File.Create(FullPath).Close();
				}
				catch (Exception e)
				{
					throw new Exception("Unable to create new INI file: " + FullPath.Surround(), e);
				}
			}

			var ini = _iniDataParser.ReadFile(FullPath);
			if (!ini.Sections.ContainsSection(section))
			{
				_ = ini.Sections.AddSection(section);
			}

			// A null value is stored as an empty string. The string Read then returns "" rather
			// than its default, while the typed reads treat a blank value as missing.
			ini[section][key] = value ?? string.Empty;


			_iniDataParser.WriteFile(FullPath, ini);
		}

		/// <summary>
		/// Accepts "1", "0", "true" and "false", with the words matched case-insensitively.
		/// Write(bool) emits "True" or "False", which read back. A value such as "yes" is traced
		/// and the default is returned.
		/// </summary>
		public bool Read(string section, string key, bool defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}

				if (value == "0" || string.Equals(value, "false", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed boolean in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public DateTime Read(string section, string key, DateTime defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				// RoundtripKind keeps the kind encoded by the "o" format that Write(DateTime)
				// uses. For example, a value ending in "Z" reads back as a UTC DateTime.
				if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var result))
				{
					return result;
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed DateTime in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public int Read(string section, string key, int defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (int.TryParse(value, out var result))
				{
					return result;
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed int in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public LogSeverity Read(string section, string key, LogSeverity defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				// Enum.TryParse with ignoreCase accepts member names in any case, and also numeric
				// strings. Write(LogSeverity) emits the member name, so written values take this
				// path.
				if (Enum.TryParse(value.Trim(), true, out LogSeverity loglevel))
				{
					return loglevel;
				}
				// The short aliases are checked only after the names fail, so "WARN" maps to
				// Warning.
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
				}
				Trace.WriteLine($"[{section}] {key}={value} : Malformed LogSeverity in \"{FullPath}\"; returning default ({defaultValue}).", "WARNING");
			}
			return defaultValue;
		}

		public Point Read(string section, string key, Point defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				// Expects "x,y", for example "10,20". RemoveEmptyEntries also makes "10,,20"
				// parse. "10" alone yields one part and falls back to the default.
				var xy = value.Split(PointDelimiter, StringSplitOptions.RemoveEmptyEntries);
				if ((2 == xy.Length) && int.TryParse(xy[0], out int x) && int.TryParse(xy[1], out int y))
				{
					return new Point(x, y);
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed Point in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public Size Read(string section, string key, Size defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				// Splits on either 'x' or 'X', so "640x480" and "640X480" both give width 640 and
				// height 480.
				var wh = value.Split(SizeDelimiters, StringSplitOptions.RemoveEmptyEntries);
				if ((2 == wh.Length) && int.TryParse(wh[0], out int w) && int.TryParse(wh[1], out int h))
				{
					return new Size(w, h);
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed Size in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public string ReadEncrypted(string section, string key, string defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				try
				{
					// The value is base64-decoded, then decrypted with the same entropy and
					// current-user scope. Bad base64 or a value protected under a different user
					// or entropy is traced, and the default is returned.
					byte[] plaintext = ProtectedData.Unprotect(Convert.FromBase64String(value), Entropy, DataProtectionScope.CurrentUser);
					return Encoding.Unicode.GetString(plaintext);
				}
				catch (FormatException)
				{
					Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed base64 in \"" + FullPath + "\".", "WARNING");
				}
				catch (CryptographicException e)
				{
					Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Decryption failed in \"" + FullPath + "\": " + e.Message, "WARNING");
				}
			}
			return defaultValue;
		}

		public Uri Read(string section, string key, Uri defaultValue)
		{
			var value = Read(section, key, (string)null);
			if (!string.IsNullOrWhiteSpace(value))
			{
				if (Uri.TryCreate(value, UriKind.Absolute, out var result))
				{
					return result;
				}

				Trace.WriteLine("[" + section + "] " + key + "=" + value + " : Ignoring malformed URI in \"" + FullPath + "\".", "WARNING");
			}
			return defaultValue;
		}

		public void Write(string section, string key, bool value) => Write(section, key, value.ToString(CultureInfo.InvariantCulture));

		/// <summary>
		/// The "o" format gives the round-trip text that Read(DateTime) parses with RoundtripKind.
		/// </summary>
		public void Write(string section, string key, DateTime value) => Write(section, key, value.ToString("o", CultureInfo.InvariantCulture));

		public void Write(string section, string key, int value) => Write(section, key, value.ToString(CultureInfo.InvariantCulture));

		public void Write(string section, string key, LogSeverity value) => Write(section, key, value.ToString());

		/// <summary>
		/// Invariant formatting keeps the output as plain digits joined by the delimiter, for
		/// example Point(10, 20) becomes "10,20".
		/// </summary>
		public void Write(string section, string key, Point value) => Write(section, key, FormattableString.Invariant($"{value.X}{PointDelimiter[0]}{value.Y}"));

		public void Write(string section, string key, Size value) => Write(section, key, FormattableString.Invariant($"{value.Width}{SizeDelimiters[0]}{value.Height}"));

		public void WriteEncrypted(string section, string key, string value)
		{
			// A null value is encrypted as the empty string, so ReadEncrypted later returns ""
			// rather than its default.
			byte[] plaintext = Encoding.Unicode.GetBytes(value ?? string.Empty);
			byte[] ciphertext = ProtectedData.Protect(plaintext, Entropy, DataProtectionScope.CurrentUser);
			Write(section, key, Convert.ToBase64String(ciphertext));
		}

		/// <summary>
		/// A null Uri passes null to Write, which stores an empty string that Read(Uri) treats as
		/// missing.
		/// </summary>
		public void Write(string section, string key, Uri value) => Write(section, key, value?.AbsoluteUri);
	}
}
