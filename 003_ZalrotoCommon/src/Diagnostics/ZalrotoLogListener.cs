/*
 * Turns Trace output into ZalrotoLogApi calls. Write calls collect text in a shared buffer until
 * WriteLine sends it. The category given with the message picks the log level, and every message
 * is prefixed with "| ".
 */
using Zalroto.Common.Interop;
using System.Diagnostics;
using System.Text;


namespace Zalroto.Common.Diagnostics
{
	public class ZalrotoLogListener : TraceListener
	{
		private readonly StringBuilder _sb = new StringBuilder();


		public ZalrotoLogListener()
		{
		}

		public ZalrotoLogListener(string name) : base(name)
		{
		}


		private string _category;

		public override void Write(string message) => _sb.Append(message);

		public override void WriteLine(string message)
		{
			_sb.Append(message);
			// The category is matched case-insensitively. A null or unrecognised category is
			// logged as info. After each WriteLine the buffer and the category are cleared.
			switch (_category?.ToUpperInvariant())
			{
				case "ERROR":
					ZalrotoLogApi.LogError(null, null, 0, $"| {_sb}");
					break;

				case "WARNING":
					ZalrotoLogApi.LogWarning(null, null, 0, $"| {_sb}");
					break;

				default:
				case "INFORMATION":
					ZalrotoLogApi.LogInfo(null, null, 0, $"| {_sb}");
					break;

				case "DEBUG":
					ZalrotoLogApi.LogDebug(null, null, 0, $"| {_sb}");
					break;

				case "VERBOSE":
					ZalrotoLogApi.LogVerbose(null, null, 0, $"| {_sb}");
					break;
			}
			_ = _sb.Clear();
			_category = null;
		}

		/// <summary>
		/// The category overloads only record the category and then forward, so a category set by
		/// Write is kept until the next WriteLine.
		/// </summary>
		public override void Write(object o, string category)
		{
			_category = category;
			Write(o);
		}

		public override void Write(string message, string category)
		{
			_category = category;
			Write(message);
		}

		public override void WriteLine(object o, string category)
		{
			_category = category;
			WriteLine(o);
		}

		public override void WriteLine(string message, string category)
		{
			_category = category;
			WriteLine(message);
		}
	}
}
