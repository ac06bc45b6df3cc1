/*
 * Reads the oldest settings layout, config.ini in the shared Zalroto folder under common
 * application data, through an AdapterLegacyIni. Every property is read-only and re-reads one key
 * on each access: general values come from the settings section, tuning values from overrides, and
 * per-display values from sections named display followed by a letter. The schema reports a fixed
 * version of 1, an upgrade time of DateTime.MinValue and no previous schema.
 * UpgradeFromPreviousSchema only reports whether the file exists and never creates one, which
 * makes this class the end of the upgrade chain. Delete removes the file and logs failures instead
 * of throwing them.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;

#endregion

namespace Zalroto.Common.Config
{
	/// <summary>
	/// Wrapper class encapsulating retrieval and storage of configuration settings, isolating the consumer from
	/// the storage mechanism in use.
	/// </summary>
	/// <seealso cref="IConfigSchema" />
	public class SchemaLegacy01 : IConfigSchema
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLegacy01"/> class.
		/// </summary>
		/// <exception cref="Exception">This method doesn't throw any exceptions explicitly, but some may get thrown
		/// on certain conditions, e.g. file access failures, FileNotFoundExceptions, etc.  The best advice could be to
		/// just trap Exception.  Good luck figuring out why it threw!</exception>
		public SchemaLegacy01() : this(true) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaLegacy01"/> class.
		/// </summary>
		/// <param name="autoCreateDir">If <c>True</c>, creates file and any required container directories if they don't exist.</param>
		/// <exception cref="Exception">This method doesn't throw any exceptions explicitly, but some may get thrown
		/// on certain conditions, e.g. file access failures, FileNotFoundExceptions, etc.  The best advice could be to
		/// just trap Exception.  Good luck figuring out why it threw!</exception>
		public SchemaLegacy01(bool autoCreateDir)
		{
			// Instantiate a new config adapter
			ConfigAdapter = new AdapterLegacyIni(GetDefaultFullPath(), autoCreateDir);
		}

		#endregion

		#region Public Properties
		
		/// <summary>
		/// Gets the AutoLaunch flag value
		/// </summary>
		/// <value><c>true</c> if AutoLaunch; otherwise, <c>false</c>.</value>
		public bool AutoLaunch => ConfigAdapter.Read(Settings.Section, Settings.Keys.AutoLaunch, Settings.Defaults.AutoLaunch);

		/// <summary>
		/// Gets the DisableAmf flag value
		/// </summary>
		/// <value><c>true</c> if DisableAmf; otherwise, <c>false</c>.</value>
		public bool DisableAmf => ConfigAdapter.Read(Settings.Section, Settings.Keys.DisableAmf, Settings.Defaults.DisableAmf);

		/// <summary>
		/// Gets the DisableGpuResizing flag value
		/// </summary>
		/// <value><c>true</c> if DisableGpuResizing; otherwise, <c>false</c>.</value>
		public bool DisableGpuResizing => ConfigAdapter.Read(Settings.Section, Settings.Keys.DisableGpuResizing,
		                                                     Settings.Defaults.DisableGpuResizing);

		/// <summary>
		/// Gets the DisableHevc flag value
		/// </summary>
		/// <value><c>true</c> if DisableHevc; otherwise, <c>false</c>.</value>
		public bool DisableHevc => ConfigAdapter.Read(Settings.Section, Settings.Keys.DisableHevc, Settings.Defaults.DisableHevc);

		/// <summary>
		/// Gets the DisableNvenc flag value
		/// </summary>
		/// <value><c>true</c> if DisableNvenc; otherwise, <c>false</c>.</value>
		public bool DisableNvenc => ConfigAdapter.Read(Settings.Section, Settings.Keys.DisableNvenc, Settings.Defaults.DisableNvenc);

		/// <summary>
		/// Gets the DisableQuickSync flag value
		/// </summary>
		/// <value><c>true</c> if DisableQuickSync; otherwise, <c>false</c>.</value>
		public bool DisableQuickSync => ConfigAdapter.Read(Settings.Section, Settings.Keys.DisableQuickSync, Settings.Defaults.DisableQuickSync);

		/// <summary>
		/// Gets the EnableInitialDisplays flag value
		/// </summary>
		/// <value><c>true</c> if EnableInitialDisplays; otherwise, <c>false</c>.</value>
		public bool EnableInitialDisplays => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.EnableInitialDisplays,
		                                                        Overrides.Defaults.EnableInitialDisplays);

		/// <summary>
		/// Gets the InitialRetryIntervalOverride value
		/// </summary>
		/// <value>The initial retry interval override.</value>
		public int InitialRetryIntervalOverride => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.InitialRetryInterval,
		                                                              Overrides.Defaults.InitialRetryInterval);

		/// <summary>
		/// Gets the IsDebugMode flag value
		/// </summary>
		/// <value><c>true</c> if IsDebugMode; otherwise, <c>false</c>.</value>
		public bool IsDebugMode => ConfigAdapter.Read(Settings.Section, Settings.Keys.IsDebugMode, Settings.Defaults.IsDebugMode);

		/// <summary>
		/// Gets the IsVerboseMode flag value
		/// </summary>
		/// <value><c>true</c> if IsVerboseMode; otherwise, <c>false</c>.</value>
		public bool IsVerboseMode => ConfigAdapter.Read(Settings.Section, Settings.Keys.IsVerboseMode, Settings.Defaults.IsVerboseMode);

		/// <summary>
		/// Gets the MainFormLocation value
		/// </summary>
		/// <value>The main form location.</value>
		public Point MainFormLocation => ConfigAdapter.Read(Settings.Section, Settings.Keys.MainFormLocation,
		                                                    Settings.Defaults.MAIN_FORM_LOCATION);

		/// <summary>
		/// Gets the MainFormSize value
		/// </summary>
		/// <value>The size of the main form.</value>
		public Size MainFormSize => ConfigAdapter.Read(Settings.Section, Settings.Keys.MainFormSize, Settings.Defaults.MAIN_FORM_SIZE);
		/// <summary>
		/// Gets the MaximumRetriesOverride value
		/// </summary>
		/// <value>The maximum retries override.</value>
		public int MaximumRetriesOverride => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.MaximumRetries,
		                                                        Overrides.Defaults.MaximumRetries);

		/// <summary>
		/// Gets the SessionJson value
		/// </summary>
		/// <value>The session JSON.</value>
		public string SessionJson => ConfigAdapter.Read(Settings.Section, Settings.Keys.SessionJson, Settings.Defaults.SessionJson);

		/// <summary>
		/// Gets the ShowNvencVersionAlert value
		/// </summary>
		/// <value>The show nvenc version alert.</value>
		public int ShowNvencVersionAlert => ConfigAdapter.Read(Settings.Section, Settings.Keys.ShowNvencVersionAlert,
		                                                       Settings.Defaults.ShowNvencVersionAlert);

		/// <summary>
		/// Gets the ShowTips value
		/// </summary>
		/// <value>The show tips.</value>
		public int ShowTips => ConfigAdapter.Read(Settings.Section, Settings.Keys.ShowTips, Settings.Defaults.ShowTips);

		/// <summary>
		/// Gets the SkipZalrotoServiceCheck flag value
		/// </summary>
		/// <value><c>true</c> if SkipZalrotoServiceCheck; otherwise, <c>false</c>.</value>
		public bool SkipZalrotoServiceCheck => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.SkipZalrotoServiceCheck,
		                                                           Overrides.Defaults.SkipZalrotoServiceCheck);

		/// <summary>
		/// Gets the SkipIncompatibleAppCheck flag value
		/// </summary>
		/// <value><c>true</c> if SkipIncompatibleAppCheck; otherwise, <c>false</c>.</value>
		public bool SkipIncompatibleAppCheck => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.SkipIncompatibleAppCheck,
		                                                           Overrides.Defaults.SkipIncompatibleAppCheck);

		/// <summary>
		/// Gets the SkipTerminalServerSessionCheck flag value
		/// </summary>
		/// <value><c>true</c> if SkipTerminalServerSessionCheck; otherwise, <c>false</c>.</value>
		public bool SkipTerminalServerSessionCheck => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.SkipTerminalServerSessionCheck,
		                                                                 Overrides.Defaults.SkipTerminalServerSessionCheck);

		/// <summary>
		/// Gets the SkipWmiLogging flag value
		/// </summary>
		/// <value><c>true</c> if SkipWmiLogging; otherwise, <c>false</c>.</value>
		public bool SkipWmiLogging => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.SkipWmiLogging,
		                                                 Overrides.Defaults.SkipWmiLogging);
		
		/// <summary>
		/// Gets the VirtualDisplayInitialSize value
		/// </summary>
		/// <value>The size of the virtual display initial.</value>
		public Size VirtualDisplayInitialSize => ConfigAdapter.Read(Overrides.Section, Overrides.Keys.VirtualDisplayInitialSize,
		                                                            Overrides.Defaults.VIRTUAL_DISPLAY_INITIAL_SIZE);
		
		/// <summary>
		/// Gets the WifiDirectAutoEnable flag value
		/// </summary>
		/// <value><c>true</c> if WifiDirectAutoEnable; otherwise, <c>false</c>.</value>
		public bool WifiDirectAutoEnable => ConfigAdapter.Read(Settings.Section, Settings.Keys.WfdAutoEnable, Settings.Defaults.WfdAutoEnable);

		/// <summary>
		/// Gets the WifiDirectAutoEnable password
		/// </summary>
		/// <value>The wifi direct password.</value>
		public string WifiDirectPassphrase => ConfigAdapter.Read(Settings.Section, Settings.Keys.WfdPassphrase,
		                                                         Settings.Defaults.WfdPassphrase);
		/// <summary>
		/// Gets the WifiDirectAutoEnable ssid
		/// </summary>
		/// <value>The wifi direct ssid.</value>
		public string WifiDirectSsid => ConfigAdapter.Read(Settings.Section, Settings.Keys.WfdSsid, Settings.Defaults.WfdSsid);

		#endregion

		#region Indexed Properties

		/// <summary>
		/// Gets the desired display enabled setting
		/// </summary>
		/// <param name="suffix">The display index</param>
		/// <param name="defaultValue">The value to return if not specified in the settings file</param>
		/// <returns>A boolean value</returns>
		public bool GetDisplayEnable(char suffix, bool defaultValue = Display.Defaults.Enable) =>
			ConfigAdapter.Read($"{Display.Section}{suffix}", Display.Keys.Enable, defaultValue);

		/// <summary>
		/// Gets the desired display device number setting
		/// </summary>
		/// <param name="suffix">The display index</param>
		/// <param name="defaultValue">The value to return if not specified in the settings file</param>
		/// <returns>An integer value</returns>
		public int GetDisplayDevNum(char suffix, int defaultValue = Display.Defaults.DevNum) =>
			ConfigAdapter.Read($"{Display.Section}{suffix}", Display.Keys.DevNum, defaultValue);

		/// <summary>
		/// Gets the desired display resolution, or the schema overridden default [if specified]
		/// </summary>
		/// <param name="suffix">The display index</param>
		/// <param name="defaultValue">The default value to return if not specified in the settings file</param>
		/// <returns>A Size structure</returns>
		public Size GetDisplaySize(char suffix, Size defaultValue = new Size())
		{
			// A Size parameter can only default to new Size(), which has zero width and height, so
			// IsEmpty stands for no default given. In that case the overrides value
			// VirtualDisplayInitialSize is used, whose own fallback is 1440 by 900. For example,
			// GetDisplaySize('B') with no entries anywhere returns 1440 by 900. Passing new
			// Size(0, 0) explicitly behaves the same way, so an empty size can never be requested
			// as the default.
			if (defaultValue.IsEmpty) defaultValue = VirtualDisplayInitialSize;

			// The section name is the display prefix plus the letter, so suffix 'C' reads the Size
			// key from section displayC, the same section that GetDisplayEnable and
			// GetDisplayDevNum use. Nothing limits suffix to A through D; any character forms a
			// section name.
			return ConfigAdapter.Read($"{Display.Section}{suffix}", Display.Keys.Size, defaultValue);
		}
		#endregion
		#region IConfigSchema Members

		/// <summary>
		/// Gets the configuration adapter used to access the schema file.
		/// </summary>
		/// <value>The configuration adapter.</value>
		public IConfigAdapter ConfigAdapter { get; }

		/// <summary>
		/// Gets the previous configuration schema.
		/// </summary>
		/// <value>The previous schema.</value>
		public IConfigSchema PreviousSchema => null;

		/// <summary>
		/// Gets a value indicating whether file exists or not.
		/// </summary>
		/// <value><c>true</c> if file exists; otherwise, <c>false</c>.</value>
		public bool SchemaExists => System.IO.File.Exists(ConfigAdapter.FullPath);

		/// <summary>
		/// Gets date represented in configuration schema upgrade value.
		/// </summary>
		/// <value>The date.</value>
		/// <exception cref="InvalidCastException">Thrown when cDateTime has invalid casting</exception>
		public DateTime SchemaUpgradedOn => DateTime.MinValue;

		/// <summary>
		/// Gets value represented in configuration schema version value.
		/// </summary>
		/// <value>The value.</value>
		/// <exception cref="InvalidCastException">Thrown when cInt has invalid casting</exception>
		public int SchemaVersion => 1;

		/// <summary>
		/// Deletes the current configuration file.
		/// </summary>
		public void Delete()
		{
			// File.Delete does not throw for a file that is already gone, so a second call is
			// harmless. Other failures, such as a locked file, a missing folder or missing rights,
			// are caught here and never reach the caller.
			try { System.IO.File.Delete(ConfigAdapter.FullPath); }
			catch (Exception exDelete)
			{
				// The path goes into the first warning so that the exception logged next can be
				// matched to the right file.
				Trace.WriteLine($"Unable to delete config settings file ({ConfigAdapter.FullPath})", "WARNING");
				// Logs the whole exception under the WARNING category, right after the path.
				Trace.WriteLine(exDelete, "WARNING");

				// Breaks into an attached debugger after both lines are logged; on resume, the method
				// returns without rethrowing, the same handling that SchemaCurrent.Delete uses.
				if (Debugger.IsAttached) Debugger.Break();
			}
		}

		/// <summary>
		/// Determines whether we should upgrade from the previous schema.
		/// </summary>
		/// <param name="createIfNecessary">if set to <c>true</c> creates a new file using defaults if upgrading not necessary or
		/// previous schema file not found.</param>
		/// <returns><c>true</c> if an upgrade is performed.</returns>
		public bool UpgradeFromPreviousSchema(bool createIfNecessary) => SchemaExists;

		#endregion IConfigSchema Members

		#region Private Members

		/// <summary>
		/// Builds the path afresh on each call from the machine-wide common application data
		/// folder, so the file is shared by every user of the machine. It sits in the same Zalroto
		/// folder as the current schema's Agent03.ini, under the name config.ini, and the
		/// constructor is its only caller here.
		/// </summary>
		private static string GetDefaultFullPath()
		{
			// Path.Combine joins the three parts with the platform separator; it neither creates
			// the folder nor checks that the file exists, which is left to SchemaExists.
			return System.IO.Path.Combine(
			                              Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			                              "Zalroto",
			                              "config.ini");
		}

		#endregion

		#region Static Members

		/// <summary>
		/// General configuration settings
		/// </summary>
		private static class Settings
		{
			/// <summary>
			/// Section name in ini file
			/// </summary>
			public const string Section = "settings";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary>
				/// Gets the default value for AutoLaunch.
				/// </summary>
				public const bool AutoLaunch = false;

				/// <summary>
				/// Gets the default value for MainFormLocation.
				/// </summary>
				public static readonly Point MAIN_FORM_LOCATION = new Point(int.MinValue, int.MinValue);

				/// <summary>
				/// Gets the default value for MainFormSize.
				/// </summary>
				public static readonly Size MAIN_FORM_SIZE = new Size(int.MinValue, int.MinValue);

				/// <summary>
				/// Gets the default value for SessionJson.
				/// </summary>
				public const string SessionJson = "";

				/// <summary>
				/// Gets the default value for DisableAmf.
				/// </summary>
				public const bool DisableAmf = false;

				/// <summary>
				/// Gets the default value for DisableGpuResizing.
				/// </summary>
				public const bool DisableGpuResizing = false;

				/// <summary>
				/// Gets the default value for DisableHevc.
				/// </summary>
				public const bool DisableHevc = false;

				/// <summary>
				/// Gets the default value for DisableNvenc.
				/// </summary>
				public const bool DisableNvenc = false;

				/// <summary>
				/// Gets the default value for DisableQuickSync.
				/// </summary>
				public const bool DisableQuickSync = false;

				/// <summary>
				/// Gets the default value for IsDebugMode.
				/// </summary>
				public const bool IsDebugMode = false;

				/// <summary>
				/// Gets the default value for IsVerboseMode.
				/// </summary>
				public const bool IsVerboseMode = false;

				/// <summary>
				/// Gets the default value for ShowNvencVersionAlert.
				/// </summary>
				public const int ShowNvencVersionAlert = 2;

				/// <summary>
				/// Gets the default value for ShowTips.
				/// </summary>
				public const int ShowTips = 5;

				/// <summary>
				/// Gets the default value for WfdAutoEnable.
				/// </summary>
				public const bool WfdAutoEnable = false;

				/// <summary>
				/// Gets the default value for WfdPassphrase.
				/// </summary>
				public const string WfdPassphrase = "Zalroto-Password";
				/// <summary>
				/// Gets the default value for WfdSsid.
				/// </summary>
				public const string WfdSsid = "Zalroto-WiFi";
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for AutoLaunch in ini file
				public const string AutoLaunch = nameof(AutoLaunch);

				/// <summary> Key name for MainFormLocation in ini file
				public const string MainFormLocation = nameof(MainFormLocation);

				/// <summary> Key name for MainFormSize in ini file
				public const string MainFormSize = nameof(MainFormSize);

				/// <summary> Key name for DisableAMF in ini file
				public const string DisableAmf = "DisableAMF";

				/// <summary> Key name for DisableGPUResizing in ini file
				public const string DisableGpuResizing = "DisableGPUResizing";

				/// <summary> Key name for DisableHEVC in ini file
				public const string DisableHevc = "DisableHEVC";

				/// <summary> Key name for DisableNVENC in ini file
				public const string DisableNvenc = "DisableNVENC";

				/// <summary> Key name for DisableQuickSync in ini file
				public const string DisableQuickSync = nameof(DisableQuickSync);

				/// <summary> Key name for IsDebugMode in ini file
				public const string IsDebugMode = nameof(IsDebugMode);

				/// <summary> Key name for IsVerboseMode in ini file
				public const string IsVerboseMode = nameof(IsVerboseMode);

				/// <summary> Key name for SessionJson in ini file
				public const string SessionJson = "Data";

				/// <summary>
				/// Key name for ShowNvencVersionAlert in ini file
				/// </summary>
				public const string ShowNvencVersionAlert = "ShowNVENCVersionAlert";

				/// <summary> Key name for ShowTips value in ini file
				public const string ShowTips = nameof(ShowTips);

				/// <summary> Key name for WfdAutoEnable value in ini file
				public const string WfdAutoEnable = "AutoEnableWifiDirect";

				/// <summary> Key name for WfdPassphrase value in ini file
				public const string WfdPassphrase = "Wifi Password";
				/// <summary> Key name for WfdSsid value in ini file
				public const string WfdSsid = "Wifi Name";
			}
		}

		/// <summary>
		/// Configuration override settings
		/// </summary>
		private static class Overrides
		{
			/// <summary>
			/// Section name in ini file
			/// </summary>
			public const string Section = "overrides";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary>
				/// Gets the default value for EnableInitialDisplays.
				/// </summary>
				public const bool EnableInitialDisplays = false;

				/// <summary>
				/// Gets the default value for InitialRetryInterval.
				/// </summary>
				public const int InitialRetryInterval = 15;

				/// <summary>
				/// Gets the default value for MaximumRetries.
				/// </summary>
				public const int MaximumRetries = 7;

				/// <summary>
				/// Gets the default value for SkipZalrotoServiceCheck.
				/// </summary>
				public const bool SkipZalrotoServiceCheck = false;

				/// <summary>
				/// Gets the default value for SkipIncompatibleAppCheck.
				/// </summary>
				public const bool SkipIncompatibleAppCheck = false;

				/// <summary>
				/// Gets the default value for SkipTerminalServerSessionCheck.
				/// </summary>
				public const bool SkipTerminalServerSessionCheck = false;

				/// <summary>
				/// Gets the default value for SkipWmiLogging.
				/// </summary>
				public const bool SkipWmiLogging = false;

				/// <summary>
				/// Gets the default value for VirtualDisplayInitialSize.
				/// </summary>
				public static readonly Size VIRTUAL_DISPLAY_INITIAL_SIZE = new Size(1440, 900);
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for EnableInitialDisplays in ini file
				public const string EnableInitialDisplays = nameof(EnableInitialDisplays);

				/// <summary> Key name for InitialRetryInterval in ini file
				public const string InitialRetryInterval = nameof(InitialRetryInterval);

				/// <summary> Key name for MaximumRetries in ini file
				public const string MaximumRetries = nameof(MaximumRetries);

				/// <summary> Key name for SkipZalrotoServiceCheck in ini file
				public const string SkipZalrotoServiceCheck = nameof(SkipZalrotoServiceCheck);

				/// <summary> Key name for SkipIncompatibleAppCheck in ini file
				public const string SkipIncompatibleAppCheck = nameof(SkipIncompatibleAppCheck);

				/// <summary> Key name for SkipTerminalServerSessionCheck in ini file
				public const string SkipTerminalServerSessionCheck = nameof(SkipTerminalServerSessionCheck);

				/// <summary> Key name for SkipWmiLogging in ini file
				public const string SkipWmiLogging = nameof(SkipWmiLogging);

				/// <summary> Key name for VirtualDisplayInitialSize in ini file
				public const string VirtualDisplayInitialSize = nameof(VirtualDisplayInitialSize);
			}
		}

		/// <summary>
		/// Configuration settings for a given "A-D" designated virtual display
		/// </summary>
		private static class Display
		{
			/// <summary>
			/// Section name in ini file
			/// </summary>
			public const string Section = "display";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary>
				/// Gets the default value for DevNum.
				/// </summary>
				public const int DevNum = int.MaxValue;

				/// <summary>
				/// Display enabled-state defaults to "false"
				/// </summary>
				public const bool Enable = false;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for DevNum in ini file
				public const string DevNum = nameof(DevNum);

				/// <summary>
				/// Key name for Enable in ini file
				/// </summary>
				public const string Enable = nameof(Enable);

				/// <summary> Key name for Size value in ini file
				public const string Size = nameof(Size);
			}
		}

		#endregion
	}
}
