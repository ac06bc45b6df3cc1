/*
 * Declares typed access to one settings file, addressed by section and key. Each Read overload
 * takes a defaultValue of the type it returns, and a matching Write overload stores that type.
 * ReadEncrypted and WriteEncrypted carry string values held in encrypted form, and FullPath names
 * the file behind the adapter.
 */
using System;
using System.Drawing;
using Zalroto.Common.Interop;

namespace Zalroto.Common.Config
{
	/// <summary>
	/// Typed access to one settings file, implemented by <see cref="AdapterNativeIni"/> and <see cref="AdapterLegacyIni"/>.
	/// </summary>
	public interface IConfigAdapter
	{
		string FullPath { get; }

		string Read(string section, string key, string defaultValue);
		bool Read(string section, string key, bool defaultValue);
		DateTime Read(string section, string key, DateTime defaultValue);
		int Read(string section, string key, int defaultValue);
		LogSeverity Read(string section, string key, LogSeverity defaultValue);
		Point Read(string section, string key, Point defaultValue);
		Size Read(string section, string key, Size defaultValue);
		/// <summary>
		/// defaultValue is optional here and is null when the caller leaves it out.
		/// </summary>
		string ReadEncrypted(string section, string key, string defaultValue = null);

		void Write(string section, string key, string value);
		void Write(string section, string key, bool value);
		void Write(string section, string key, DateTime value);
		void Write(string section, string key, int value);
		void Write(string section, string key, LogSeverity value);
		void Write(string section, string key, Point value);
		void Write(string section, string key, Size value);
		void WriteEncrypted(string section, string key, string value);
	}
}
