/*
 * Stores the app's settings in a sectioned INI file in the machine-wide common application data
 * folder. Every property reads or writes one key through ConfigAdapter on each access, so nothing
 * is cached in memory. The nested static classes pair each section name with its key names and
 * fallback values. UpgradeFromPreviousSchema accepts an existing current file, or asks the lazily
 * created SchemaLegacy01 whether it has data, builds a skeleton file, copies across the old values
 * that differ from defaults and deletes the old file, or else creates a fresh skeleton.
 * Per-display enable flags use numbered keys in the VirtualDisplay section.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;

using Zalroto.Common.Extensions;
using Zalroto.Common.Interop;

#endregion

namespace Zalroto.Common.Config
{
	/// <summary>
	/// Wrapper class encapsulating retrieval and storage of configuration settings, isolating the consumer from
	/// the storage mechanism in use.
	/// </summary>
	/// <seealso cref="Zalroto.Common.Config.IConfigSchema" />
	public class SchemaCurrent : IConfigSchema
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaCurrent"/> class.
		/// </summary>
		/// <exception cref="Exception">This method doesn't throw any exceptions explicitly, but some may get thrown
		/// on certain conditions, e.g. file access failures, FileNotFoundExceptions, etc.  The best advice could be to
		/// just trap Exception.  Good luck figuring out why it threw!</exception>
		public SchemaCurrent()
			: this(true)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaCurrent"/> class.
		/// </summary>
		/// <param name="autoCreateDir">If <c>True</c>, creates file and any required container directories if they don't exist.</param>
		/// <exception cref="Exception">This method doesn't throw any exceptions explicitly, but some may get thrown
		/// on certain conditions, e.g. file access failures, FileNotFoundExceptions, etc.  The best advice could be to
		/// just trap Exception.  Good luck figuring out why it threw!</exception>
		public SchemaCurrent(bool autoCreateDir)
		{
			// Instantiate a new config adapter
			ConfigAdapter = new AdapterNativeIni(DefaultFullPath, autoCreateDir);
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
		public IConfigSchema PreviousSchema => PreviousSchemaLazy.Value;

		/// <summary>
		/// Gets a value indicating whether file exists or not.
		/// </summary>
		/// <value><c>true</c> if file exists; otherwise, <c>false</c>.</value>
		public bool SchemaExists => System.IO.File.Exists(ConfigAdapter.FullPath);

		/// <summary>
		/// Gets date represented in configuration schema upgrade value.
		/// </summary>
		/// <value>The upgraded on.</value>
		/// <exception cref="InvalidCastException">Thrown when cDateTime has invalid casting</exception>
		public DateTime SchemaUpgradedOn
		{
			// DateTime.MinValue is the fallback, so that value marks a file never stamped by an
			// import; the private setter is only called at the end of ImportFromPreviousSchema,
			// after every old value has been copied.
			get => ConfigAdapter.Read(Schema.Section, Schema.Keys.UpgradedOn, Schema.Defaults.UPGRADED_ON);
			private set => ConfigAdapter.Write(Schema.Section, Schema.Keys.UpgradedOn, value);
		}

		/// <summary>
		/// Gets value represented in configuration schema version value.
		/// </summary>
		/// <value>The version.</value>
		/// <exception cref="InvalidCastException">Thrown when cInt has invalid casting</exception>
		public int SchemaVersion
		{
			// The fallback -1 is reserved to mean no schema written yet. Files get 3
			// (Schema.Defaults.ThisVersion) from CreateDefaultIniFile or ImportFromPreviousSchema,
			// which are the only callers of the private setter.
			get => ConfigAdapter.Read(Schema.Section, Schema.Keys.Version, Schema.Defaults.Version);
			private set => ConfigAdapter.Write(Schema.Section, Schema.Keys.Version, value);
		}

		/// <summary>
		/// Deletes the current configuration file.
		/// </summary>
		public void Delete()
		{
			// File.Delete does not throw when the file is already gone, so a repeated call is
			// harmless. Other failures, such as a locked file, a missing folder or missing rights,
			// are caught here, logged as warnings and never reach the caller.
			try { System.IO.File.Delete(ConfigAdapter.FullPath); }
			catch (Exception exDelete)
			{
				// The path goes into the first warning so that the exception logged next can be
				// matched to the right file.
				Trace.WriteLine($"Unable to delete config settings file ({ConfigAdapter.FullPath})", "WARNING");
				Trace.WriteLine(exDelete, "WARNING");

				// Breaks into an attached debugger only after both trace lines are written; once
				// resumed, the method returns normally without rethrowing.
				if (Debugger.IsAttached) Debugger.Break();
			}
		}

		/// <summary>
		/// Determines whether we should upgrade from the previous schema.
		/// </summary>
		/// <param name="createIfNecessary">if set to <c>true</c> creates a new file using defaults if upgrading not necessary or
		/// previous schema file not found.</param>
		/// <returns><c>true</c> if an upgrade is performed.</returns>
		public bool UpgradeFromPreviousSchema(bool createIfNecessary)
		{
			// When a current file exists and holds a schema version, for example 3, there is nothing
			// to upgrade: the method reports false at once, with no import, no file creation and no
			// call into the previous schema. A file without one (the reserved -1) falls through to
			// the previous-schema check below.
			if (SchemaExists && SchemaVersion != Schema.Defaults.Version) return false;

			// Asks the SchemaLegacy01 instance, passing false for createIfNecessary, whether it
			// reports an upgrade; true means there are old settings to copy into this file. The
			// first access here constructs that instance through PreviousSchemaLazy.
			if (PreviousSchema.UpgradeFromPreviousSchema(false))
			{
				// The skeleton must exist before the import so that the copied values go into a
				// file that already has every section header and the Enable0 and Enable1 entries.
				// When a current file is already present it is reused as is, and the imported
				// values overwrite the matching keys.
				if (!SchemaExists) CreateDefaultIniFile();
				ImportFromPreviousSchema();

				// Cleanup!
				PreviousSchema.Delete();
				// Reports that an import happened. Delete handles its own errors, so this result
				// does not depend on whether the old file was actually removed.
				return true;
			}

			// Reached when the previous schema reports nothing to import. A skeleton is written
			// only when the file is missing and createIfNecessary is true. False is returned in
			// every case here, including when a current file was already present.
			if (!SchemaExists & createIfNecessary) CreateDefaultIniFile();
			return false;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether [agent setup completed].
		/// </summary>
		/// <value><c>true</c> if [agent setup completed]; otherwise, <c>false</c>.</value>
		public bool AgentSetupCompleted
		{
			// Falls back to false, so a freshly created skeleton reads as setup not yet completed
			// until this is set.
			get => ConfigAdapter.Read(General.Section, General.Keys.AgentSetupCompleted, General.Defaults.AgentSetupCompleted);
			set => ConfigAdapter.Write(General.Section, General.Keys.AgentSetupCompleted, value);
		}

		/// <summary>
		/// Gets the options form initial page.
		/// </summary>
		/// <value>The options form initial page.</value>
		public int OptionsInitialPage
		{
			// Stored as a plain integer with 0 as the fallback; no range check is applied here, so
			// the caller must validate it against the pages that exist.
			get => ConfigAdapter.Read(General.Section, General.Keys.OptionsInitialPage, General.Defaults.OptionsInitialPage);
			set => ConfigAdapter.Write(General.Section, General.Keys.OptionsInitialPage, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [confirm on exit button].
		/// </summary>
		/// <value><c>true</c> if [confirm on exit button]; otherwise, <c>false</c>.</value>
		public bool ConfirmOnExitButton
		{
			get => ConfigAdapter.Read(General.Section, General.Keys.ConfirmAppExit, General.Defaults.ConfirmAppExit);
			set => ConfigAdapter.Write(General.Section, General.Keys.ConfirmAppExit, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [confirm on user sign out].
		/// </summary>
		/// <value><c>true</c> if [confirm on user sign out]; otherwise, <c>false</c>.</value>
		public bool ConfirmOnUserSignOut
		{
			get => ConfigAdapter.Read(General.Section, General.Keys.ConfirmUserSignOut, General.Defaults.ConfirmUserSignOut);
			set => ConfigAdapter.Write(General.Section, General.Keys.ConfirmUserSignOut, value);
		}

		/// <summary>
		/// Gets or sets the on dim screens on connect state.
		/// </summary>
		/// <value><c>true</c> if [dim screens on connect]; otherwise, <c>false</c>.</value>
		public bool DimScreensOnConnect
		{
			// Like the other General flags, this is re-read from the adapter on every get, so a
			// write is visible to the next read at once.
			get => ConfigAdapter.Read(General.Section, General.Keys.DimScreensOnConnect, General.Defaults.DimScreensOnConnect);
			set => ConfigAdapter.Write(General.Section, General.Keys.DimScreensOnConnect, value);
		}

		/// <summary>
		/// Configuration for controlling "Hide when minimized" behavior.
		/// </summary>
		/// <value><c>true</c> if [hide when minimized]; otherwise, <c>false</c>.</value>
		public bool HideWhenMinimized
		{
			get => ConfigAdapter.Read(General.Section, General.Keys.HideWhenMinimized, General.Defaults.HideWhenMinimized);
			set => ConfigAdapter.Write(General.Section, General.Keys.HideWhenMinimized, value);
		}

		/// <summary>
		/// Gets or sets the main form location.
		/// </summary>
		/// <value>The main form location.</value>
		public Point MainFormLocation
		{
			// The fallback is a point with int.MinValue on both axes, which acts as a never-saved
			// marker. ImportFromPreviousSchema compares against the same field to decide whether
			// an old location is worth copying.
			get => ConfigAdapter.Read(General.Section, General.Keys.MainFormLocation, General.Defaults.MAIN_FORM_LOCATION);
			set => ConfigAdapter.Write(General.Section, General.Keys.MainFormLocation, value);
		}

		/// <summary>
		/// Gets or sets the size of the main form.
		/// </summary>
		/// <value>The size of the main form.</value>
		public Size MainFormSize
		{
			// Uses the same int.MinValue marker as the location, for both width and height.
			get => ConfigAdapter.Read(General.Section, General.Keys.MainFormSize, General.Defaults.MAIN_FORM_SIZE);
			set => ConfigAdapter.Write(General.Section, General.Keys.MainFormSize, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [minimize when connect on click].
		/// </summary>
		/// <value><c>true</c> if [minimize when connect on click]; otherwise, <c>false</c>.</value>
		public bool MinimizeUponConnect
		{
			get => ConfigAdapter.Read(General.Section, General.Keys.MinimizeOnConnect, General.Defaults.MinimizeOnConnect);
			set => ConfigAdapter.Write(General.Section, General.Keys.MinimizeOnConnect, value);
		}

		/// <summary>
		/// Gets or sets the size of the options form.
		/// </summary>
		/// <value>The size of the options form.</value>
		public Size OptionsFormSize
		{
			// Shares the int.MinValue marker but is never copied by ImportFromPreviousSchema, so
			// an upgrade alone leaves it unwritten.
			get => ConfigAdapter.Read(General.Section, General.Keys.OptionsFormSize, General.Defaults.OPTIONS_FORM_SIZE);
			set => ConfigAdapter.Write(General.Section, General.Keys.OptionsFormSize, value);
		}

		/// <summary>
		/// Gets or sets the session JSON.
		/// </summary>
		/// <value>The session JSON.</value>
		public string SessionJson
		{
			// Stored under the key SessionData rather than the property name, with an empty JSON
			// object as the fallback; the import copies an old session only when it differs from
			// that fallback.
			get => ConfigAdapter.Read(General.Section, General.Keys.SavedSessionData, General.Defaults.SavedSessionData);
			set => ConfigAdapter.Write(General.Section, General.Keys.SavedSessionData, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [windows defender exclusion added].
		/// </summary>
		/// <value><c>true</c> if [windows defender exclusion added]; otherwise, <c>false</c>.</value>
		public bool WindowsDefenderExclusionAdded
		{
			get => ConfigAdapter.Read(General.Section, General.Keys.WindowsDefenderExclusionAdded, General.Defaults.WindowsDefenderExclusionAdded);
			set => ConfigAdapter.Write(General.Section, General.Keys.WindowsDefenderExclusionAdded, value);
		}
		#region Feedback

		/// <summary>
		/// Gets or sets a value indicating whether [anonymous usage data opt in].
		/// </summary>
		/// <value><c>true</c> if [anonymous usage data opt in]; otherwise, <c>false</c>.</value>
		public bool AnonymousUsageDataOptIn
		{
			// The Feedback fallbacks differ: anonymous usage data falls back to true, automatic
			// log upload to false, and UserDecidedPrivacySettings to false.
			get => ConfigAdapter.Read(Feedback.Section, Feedback.Keys.AnonymousUsageDataOptIn, Feedback.Defaults.AnonymousUsageDataOptIn);
			set => ConfigAdapter.Write(Feedback.Section, Feedback.Keys.AnonymousUsageDataOptIn, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [automatic log upload opt in].
		/// </summary>
		/// <value><c>true</c> if [automatic log upload opt in]; otherwise, <c>false</c>.</value>
		public bool AutomaticLogUploadOptIn
		{
			get => ConfigAdapter.Read(Feedback.Section, Feedback.Keys.AutomaticLogUploadOptIn, Feedback.Defaults.AutomaticLogUploadOptIn);
			set => ConfigAdapter.Write(Feedback.Section, Feedback.Keys.AutomaticLogUploadOptIn, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [user decided privacy settings].
		/// </summary>
		/// <value><c>true</c> if [user decided privacy settings]; otherwise, <c>false</c>.</value>
		public bool UserDecidedPrivacySettings
		{
			// The import never touches the three Feedback keys, so after an upgrade they read
			// their fallbacks until they are written.
			get
				=> ConfigAdapter.Read(Feedback.Section, Feedback.Keys.UserDecidedPrivacySettings, Feedback.Defaults.UserDecidedPrivacySettings);
			set => ConfigAdapter.Write(Feedback.Section, Feedback.Keys.UserDecidedPrivacySettings, value);
		}

		#endregion Feedback

		#region Startup

		/// <summary>
		/// Gets or sets a value indicating whether [startup autostart minimized].
		/// </summary>
		/// <value><c>true</c> if [startup autostart minimized]; otherwise, <c>false</c>.</value>
		public bool StartupAutostartMinimized
		{
			// Has no counterpart in the import and falls back to false.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.AutostartMinimized, Startup.Defaults.AutostartMinimized);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.AutostartMinimized, value);
		}

		/// <summary>
		/// Gets or sets the startup check for updates at.
		/// </summary>
		/// <value>The startup check for updates at.</value>
		public DateTime StartupCheckForUpdatesAt
		{
			// DateTime.MaxValue is later than any real clock reading, so an unset value always
			// compares as still in the future.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.CheckForUpdatesAt, Startup.Defaults.CHECK_FOR_UPDATES_AT);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.CheckForUpdatesAt, value);
		}

		/// <summary>
		/// Gets or sets the startup diagnostic mode reminder at.
		/// </summary>
		/// <value>The startup diagnostic mode reminder at.</value>
		public DateTime StartupDiagnosticModeReminderAt
		{
			// Same DateTime.MaxValue fallback as the update check time.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.DiagnosticModeReminderAt, Startup.Defaults.DIAGNOSTIC_MODE_REMINDER_AT);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.DiagnosticModeReminderAt, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [startup show tips].
		/// </summary>
		/// <value><c>true</c> if [startup show tips]; otherwise, <c>false</c>.</value>
		public bool StartupShowTips
		{
			// A bool here, while the old file kept an integer; the import turns an old 0 into
			// false and leaves every other old value at the true fallback.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.ShowTips, Startup.Defaults.ShowTips);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.ShowTips, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [startup start with windows].
		/// </summary>
		/// <value><c>true</c> if [startup start with windows]; otherwise, <c>false</c>.</value>
		public bool StartupStartWithWindows
		{
			// Filled by the import from the old AutoLaunch flag, but only when that flag was true,
			// since false already equals this fallback.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.StartWithWindows, Startup.Defaults.StartWithWindows);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.StartWithWindows, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [enable startup incompatible-app warning].
		/// </summary>
		/// <value><c>true</c> if [show startup incompatible app warning]; otherwise, <c>false</c>.</value>
		public bool StartupWarnIncompatibleApps
		{
			// The three Warn flags fall back to true. The old file stored inverted Skip flags,
			// which the import negates before writing.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.WarnIncompatibleApps, Startup.Defaults.WarnIncompatibleApps);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.WarnIncompatibleApps, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [enable startup nvenc too old warning].
		/// </summary>
		/// <value><c>true</c> if [show startup nvenc too old warning]; otherwise, <c>false</c>.</value>
		public bool StartupWarnNvencTooOld
		{
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.WarnNvencTooOld, Startup.Defaults.WarnNvencTooOld);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.WarnNvencTooOld, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [enable startup rdp server session warning].
		/// </summary>
		/// <value><c>true</c> if [show startup rdp server session warning]; otherwise, <c>false</c>.</value>
		public bool StartupWarnRdpServerSession
		{
			// The import sets this to false when the old SkipTerminalServerSessionCheck flag was
			// true.
			get => ConfigAdapter.Read(Startup.Section, Startup.Keys.WarnRdpServerSession, Startup.Defaults.WarnRdpServerSession);
			set => ConfigAdapter.Write(Startup.Section, Startup.Keys.WarnRdpServerSession, value);
		}

		#endregion Startup

		#region Virtual Display

		/// <summary>
		/// Gets or sets the default new virtual display resolution.
		/// </summary>
		/// <value>The default resolution.</value>
		public Size DefaultResolution
		{
			// The fallback is 1920 by 1080. Because the setter is private, only this class writes
			// the key, which happens solely in ImportFromPreviousSchema when the old initial size
			// differs from that fallback.
			get => ConfigAdapter.Read(VirtualDisplay.Section, VirtualDisplay.Keys.DefaultResolution,
			                          VirtualDisplay.Defaults.DEFAULT_RESOLUTION);
			private set => ConfigAdapter.Write(VirtualDisplay.Section, VirtualDisplay.Keys.DefaultResolution, value);
		}

		#endregion Virtual Display

		#region Wi-Fi Direct

		/// <summary>
		/// Gets or sets a value indicating whether [wi-fi direct automatic enable] when started.
		/// </summary>
		/// <value><c>true</c> if [wi-fi direct automatic enable]; otherwise, <c>false</c>.</value>
		public bool WfdAutoEnable
		{
			// Copied by the import only when the old auto-enable flag was true.
			get => ConfigAdapter.Read(WiFiDirect.Section, WiFiDirect.Keys.AutoEnable, WiFiDirect.Defaults.AutoEnable);
			set => ConfigAdapter.Write(WiFiDirect.Section, WiFiDirect.Keys.AutoEnable, value);
		}

		/// <summary>
		/// Gets or sets the Wi-Fi Direct access point passphrase.
		/// </summary>
		/// <value>The wi-fi direct passphrase.</value>
		public string WfdPassphrase
		{
			// Reads the encrypted key first. Only when ReadEncrypted returns null does it fall
			// back to the plain Passphrase key and then to the built-in default, so a file that
			// still holds only the plain key keeps working.
			get => ConfigAdapter.ReadEncrypted(WiFiDirect.Section, WiFiDirect.Keys.EncryptedPassphrase)
			       ?? ConfigAdapter.Read(WiFiDirect.Section, WiFiDirect.Keys.Passphrase, WiFiDirect.Defaults.Passphrase);

			// Writes only the encrypted key and leaves any plain Passphrase entry where it is;
			// because the getter checks the encrypted key first, the value written here is what
			// later reads return whenever ReadEncrypted yields it.
			set => ConfigAdapter.WriteEncrypted(WiFiDirect.Section, WiFiDirect.Keys.EncryptedPassphrase, value);
		}

		/// <summary>
		/// Gets or sets the Wi-Fi Direct access point service set identifier (SSID).
		/// </summary>
		/// <value>The wi-fi direct ssid.</value>
		public string WfdSsid
		{
			// Uses the same two-step lookup as the passphrase: EncryptedSSID first, then the plain
			// SSID key and its default.
			get => ConfigAdapter.ReadEncrypted(WiFiDirect.Section, WiFiDirect.Keys.EncryptedSsid)
			       ?? ConfigAdapter.Read(WiFiDirect.Section, WiFiDirect.Keys.Ssid, WiFiDirect.Defaults.Ssid);

			// Stores the value under EncryptedSSID only.
			set => ConfigAdapter.WriteEncrypted(WiFiDirect.Section, WiFiDirect.Keys.EncryptedSsid, value);
		}

		#endregion Wi-Fi Direct

		#region Advanced Options

		/// <summary>
		/// Gets or sets a value indicating whether to enable AVC/H.264 encoding falling back to AMD-based AMF acceleration if
		/// necessary.
		/// </summary>
		/// <value><c>true</c> if AVC/H.264 AMD acceleration is enabled; <c>false</c> otherwise.</value>
		public bool EnableAmf
		{
			// The four encoder Enable flags fall back to true. The old file stored Disable flags,
			// so the import writes false here only when the matching old flag was true.
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.EnableAmf, Advanced.Defaults.EnableAmf);
			set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.EnableAmf, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable HEVC encoding falling back to Intel-based Media SDK acceleration if
		/// necessary.
		/// </summary>
		/// <value><c>true</c> if HEVC Intel acceleration is enabled; <c>false</c> otherwise.</value>
		public bool EnableHevc
		{
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.EnableHevc, Advanced.Defaults.EnableHevc);
			set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.EnableHevc, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable NVIDIA NVENC acceleration as the primary encoding method.
		/// </summary>
		/// <value><c>true</c> if NVIDIA NVENC acceleration is enabled; <c>false</c> otherwise.</value>
		public bool EnableNvenc
		{
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.EnableNvenc, Advanced.Defaults.EnableNvenc);
			set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.EnableNvenc, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable HEVC encoding via Intel QuickSync hardware acceleration if
		/// available.
		/// </summary>
		/// <value><c>true</c> if Intel HEVC QuickSync acceleration is enabled; <c>false</c> otherwise.</value>
		public bool EnableQuickSync
		{
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.EnableQuickSync, Advanced.Defaults.EnableQuickSync);
			set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.EnableQuickSync, value);
		}

		/// <summary>
		/// Gets or sets the initial <see cref="LogSeverity" />.
		/// </summary>
		/// <value>The initial log severity.</value>
		public LogSeverity InitialLogSeverity
		{
			// The fallback is LogSeverity.Debug; the import writes Verbose when the old verbose
			// flag was on.
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.InitialLogSeverity, Advanced.Defaults.InitialLogSeverity);
			set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.InitialLogSeverity, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [skip zalroto host service check] upon startup.
		/// </summary>
		/// <value><c>true</c> if [skip zalroto host service check]; otherwise, <c>false</c>.</value>
		public bool SkipZalrotoServiceCheck
		{
			// The private setter means only the import writes this, and only to copy a true old
			// value.
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.SkipZalrotoServiceCheck, Advanced.Defaults.SkipZalrotoServiceCheck);
			private set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.SkipZalrotoServiceCheck, value);
		}

		/// <summary>
		/// Gets or sets whether to skip reporting information about available wireless capabilities.
		/// </summary>
		/// <value><c>true</c> if [skip WiFi logging]; otherwise, <c>false</c>.</value>
		public bool SkipWiFiLogging
		{
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.SkipWiFiLogging, Advanced.Defaults.SkipWiFiLogging);
			private set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.SkipWiFiLogging, value);
		}

		/// <summary>
		/// Gets or sets whether to skip reporting information about WMI capabilities.
		/// </summary>
		/// <value><c>true</c> if [skip WMI logging]; otherwise, <c>false</c>.</value>
		public bool SkipWmiLogging
		{
			// Private setter; the import sets this to true when the old file had it set.
			get => ConfigAdapter.Read(Advanced.Section, Advanced.Keys.SkipWmiLogging, Advanced.Defaults.SkipWmiLogging);
			private set => ConfigAdapter.Write(Advanced.Section, Advanced.Keys.SkipWmiLogging, value);
		}

		#endregion Advanced Options
		#endregion Public Properties

		#region Private Members

		/// <summary>
		/// The default full path for this configuration file.
		/// </summary>
		public static string DefaultFullPath =>
			System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalroto", "Agent03.ini");

		/// <summary>
		/// Creates the default ini file using this schema.
		/// </summary>
		private void CreateDefaultIniFile()
		{
			// Logs the target version and path before writing, so any later warning can be tied to
			// this attempt.
			Trace.WriteLine($"Creating config schema v{Schema.Defaults.ThisVersion} (current) file: {ConfigAdapter.FullPath.Surround('"')}",
			                "INFO");

			// Any exception while opening or writing, such as a missing folder or denied access,
			// is caught below, and the method still goes on to write the schema version
			// afterwards.
			try
			{
				// The false argument truncates an existing file instead of appending, and
				// Encoding.Unicode makes StreamWriter write UTF-16 little-endian text with a byte
				// order mark. The using block flushes and closes the file before SchemaVersion is
				// written through the adapter below.
				using (var writer = new System.IO.StreamWriter(ConfigAdapter.FullPath, false, System.Text.Encoding.Unicode))
				{
					// Lines starting with a semicolon are INI comments. Each header is followed by
					// a blank line and no keys, so every setting reads its fallback until the
					// adapter writes one.
					writer.WriteLine("; Zalroto configuration settings schema");
					writer.WriteLine($"[{Schema.Section}]"); // [Schema]
					writer.WriteLine();

					writer.WriteLine("; General settings");
					writer.WriteLine($"[{General.Section}]"); // [General]
					writer.WriteLine();

					writer.WriteLine("; Startup settings");
					writer.WriteLine($"[{Startup.Section}]"); // [Startup]
					writer.WriteLine();

					writer.WriteLine("; Feedback settings");
					writer.WriteLine($"[{Feedback.Section}]"); // [Feedback]
					writer.WriteLine();

					writer.WriteLine("; Wi-Fi Direct settings");
					writer.WriteLine($"[{WiFiDirect.Section}]"); // [Wi-Fi Direct]
					writer.WriteLine();

					writer.WriteLine("; Advanced settings");
					writer.WriteLine($"[{Advanced.Section}]"); // [Advanced]
					writer.WriteLine();

					writer.WriteLine("; Virtual Display settings");
					// VirtualDisplay is written last because INI keys belong to the most recent
					// header, which puts the two entries below in this section.
					writer.WriteLine($"[{VirtualDisplay.Section}]"); // [VirtualDisplay]
					
					// Default values
					writer.WriteLine($@"{VirtualDisplay.Keys.Enable}0=True");
					// These keys are built the same way as in GetDisplayEnable, so the file starts
					// with devices 0 and 1 enabled, while devices 2 and 3 read the false fallback
					// until set. For example, GetDisplayEnable(1) finds Enable1=True.
					writer.WriteLine($@"{VirtualDisplay.Keys.Enable}1=True");
				}
			}
			catch (Exception exCreate)
			{
				// Creation failures are logged as warnings with the path and the exception instead
				// of being thrown, so the caller of UpgradeFromPreviousSchema carries on.
				Trace.WriteLine($"Unable to create default settings file: {ConfigAdapter.FullPath.Surround('"')}",
				                "WARNING");
				Trace.WriteLine(exCreate, "WARNING");

				// Breaks into the debugger after logging; on resume, control falls through to the
				// version write.
				Debugger.Break();
			}

			// Ensure known schema version where necessary
			SchemaVersion = Schema.Defaults.ThisVersion;
		}

		#endregion Private Members

		/// <summary>
		/// Provides a thread-safe, lazy wrapper around the previous configuration schema.
		/// </summary>
		private static readonly Lazy<SchemaLegacy01> PreviousSchemaLazy = new Lazy<SchemaLegacy01>();

		#region Public Properties - Virtual Displays

		/// <summary>
		/// Gets the display enable/disable state for a desired virtual display device number.
		/// </summary>
		/// <param name="vdIndex">The display device number - [0-3].</param>
		/// <param name="defaultValue">The default enable/disable state, if not specified in configuration.</param>
		/// <returns><c>true</c> if enabled, <c>false</c> otherwise.</returns>
		public bool GetDisplayEnable(int vdIndex, bool defaultValue = VirtualDisplay.Defaults.Enable)
		{
			// Appends the index to the base key name with no range check: index 3 gives Enable3,
			// and a negative index such as -1 gives Enable-1.
			var vdKey = $@"{VirtualDisplay.Keys.Enable}{vdIndex}";

			// The caller's default goes to the adapter as the fallback; when it is omitted, the
			// fallback is VirtualDisplay.Defaults.Enable, which is false.
			return ConfigAdapter.Read(VirtualDisplay.Section, vdKey, defaultValue);
		}

		/// <summary>
		/// Sets the display enable/disable state for a desired virtual display device number.
		/// </summary>
		/// <param name="vdIndex">The display device number - [0-3].</param>
		/// <param name="value">The desired enable/diable state - <c>true</c> if enabled, <c>false</c> otherwise.</param>
		public void SetDisplayEnable(int vdIndex, bool value)
		{
			// Builds the same key as GetDisplayEnable, so a value written for index 2 is read back
			// by GetDisplayEnable(2).
			var vdKey = $@"{VirtualDisplay.Keys.Enable}{vdIndex}";

			ConfigAdapter.Write(VirtualDisplay.Section, vdKey, value);
		}

		#endregion Public Properties - Virtual Displays

		/// <summary>
		/// Imports from previous schema
		/// </summary>
		private void ImportFromPreviousSchema()
		{
			// PreviousSchemaLazy always creates a SchemaLegacy01, so this cast holds, and it gives
			// access to the old-file properties read below.
			var previous = (SchemaLegacy01)PreviousSchema;
			// Logs the source version and path, then the target, before any value is written.
			Trace.WriteLine($"Importing from v{previous.SchemaVersion} in {previous.ConfigAdapter.FullPath.Surround('"')}",
			                "INFO");
			Trace.WriteLine($"         ...to v{Schema.Defaults.ThisVersion} in {ConfigAdapter.FullPath.Surround('"')}",
			                "INFO");

			// Ensure known schema version
			SchemaVersion = Schema.Defaults.ThisVersion;

			// General
			if (previous.MainFormLocation != General.Defaults.MAIN_FORM_LOCATION)
				MainFormLocation = previous.MainFormLocation;

			// Each General value is copied only when it differs from the current fallback; an old
			// size still at the int.MinValue marker leaves the key unwritten.
			if (previous.MainFormSize != General.Defaults.MAIN_FORM_SIZE)
				MainFormSize = previous.MainFormSize;

			// Compared against the current fallback, an empty JSON object, so an old session equal
			// to that is skipped.
			if (previous.SessionJson != General.Defaults.SavedSessionData) SessionJson = previous.SessionJson;

			// Startup
			if (previous.AutoLaunch) StartupStartWithWindows = previous.AutoLaunch;
			// ShowTips was an integer in the old file. Only 0 is imported, and it becomes false
			// because 0 != 0 is false. A value such as 3 is skipped, and StartupShowTips keeps its
			// true fallback.
			if (previous.ShowTips == 0) StartupShowTips = previous.ShowTips != 0;
			// Same rule for the NVENC alert: an old 0 writes false, and any other number is
			// ignored.
			if (previous.ShowNvencVersionAlert == 0) StartupWarnNvencTooOld = previous.ShowNvencVersionAlert != 0;
			// The old Skip flag and the new Warn flag mean opposite things, so a true
			// SkipTerminalServerSessionCheck writes WarnRdpServerSession=false. An old false is
			// skipped because true is already the fallback.
			if (previous.SkipTerminalServerSessionCheck) StartupWarnRdpServerSession = !previous.SkipTerminalServerSessionCheck;

			// Wi-Fi Direct
			if (previous.WifiDirectAutoEnable) WfdAutoEnable = previous.WifiDirectAutoEnable;
			// Goes through the WfdPassphrase setter, so an imported plain passphrase is stored
			// only under the encrypted key.
			if (previous.WifiDirectPassphrase != WiFiDirect.Defaults.Passphrase) WfdPassphrase = previous.WifiDirectPassphrase;
			// The SSID takes the same path into EncryptedSSID, and a value equal to the default is
			// not written.
			if (previous.WifiDirectSsid != WiFiDirect.Defaults.Ssid) WfdSsid = previous.WifiDirectSsid;

			// Advanced
			if (previous.DisableAmf) EnableAmf = !previous.DisableAmf;
			// Each old Disable flag is inverted: DisableHevc=true writes EnableHevc=false, while
			// an old false is skipped because true is the new fallback.
			if (previous.DisableHevc) EnableHevc = !previous.DisableHevc;
			if (previous.DisableNvenc) EnableNvenc = !previous.DisableNvenc;
			if (previous.DisableQuickSync) EnableQuickSync = !previous.DisableQuickSync;

			// Verbose is checked first, so an old file with both flags on ends up with Verbose.
			// With neither flag on, nothing is written and the Debug fallback applies.
			if (previous.IsVerboseMode) InitialLogSeverity = LogSeverity.Verbose;
			else if (previous.IsDebugMode) InitialLogSeverity = LogSeverity.Debug;

			// Only true values are copied for these Skip flags, since false matches each new
			// fallback.
			if (previous.SkipZalrotoServiceCheck) SkipZalrotoServiceCheck = previous.SkipZalrotoServiceCheck;
			// The incompatible-app check is inverted into a warning flag, as with the RDP check
			// above.
			if (previous.SkipIncompatibleAppCheck) StartupWarnIncompatibleApps = !previous.SkipIncompatibleAppCheck;
			if (previous.SkipWmiLogging) SkipWmiLogging = previous.SkipWmiLogging;

			// Compared against the new 1920 by 1080 fallback; any old size that differs, for
			// example 1440 by 900, is written through the private DefaultResolution setter.
			if (previous.VirtualDisplayInitialSize != VirtualDisplay.Defaults.DEFAULT_RESOLUTION)
				DefaultResolution = previous.VirtualDisplayInitialSize;

			// VirtualDisplay
			for (var index = 0; index < 4; index++)
			{
				// Maps indexes 0 to 3 onto the old display letters: 0 gives 'A' and 3 gives 'D'.
				var suffix = (char)('A' + index);
				// The false fallback means an old display with no entry reads as disabled.
				var enabled = previous.GetDisplayEnable(suffix, false);
				// Only values that differ from what the file holds are written, so an enabled old
				// display C produces Enable2=True and a disabled old display A Enable0=False.
				var isModified = enabled != GetDisplayEnable(index);

				if (isModified) SetDisplayEnable(index, enabled);
			}

			// Ensure known timestamp
			SchemaUpgradedOn = DateTime.Now;
		}

		#region Static Members

		/// <summary>
		/// General configuration schema
		/// </summary>
		private static class Schema
		{
			/// <summary>
			/// Section name in ini file
			/// </summary>
			public const string Section = "Schema";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary>
				/// Reserved for Version field indicating no schema yet created.
				/// </summary>
				public const int Version = -1;

				/// <summary>
				/// The version for this schema
				/// </summary>
				public const int ThisVersion = 3;

				/// <summary>
				/// Default for schema upgraded on datetime
				/// </summary>
				public static readonly DateTime UPGRADED_ON = DateTime.MinValue;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for Version in ini file
				public const string Version = nameof(Version);

				/// <summary> Key name for SchemaUpgradedOn in ini file
				public const string UpgradedOn = nameof(UpgradedOn);
			}
		}

		/// <summary>
		/// General configuration settings
		/// </summary>
		public static class General
		{
			/// <summary> Section name in ini file
			public const string Section = nameof(General);

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary> Default value for AgentSetupCompleted
				public const bool AgentSetupCompleted = false;

				/// <summary> Default value for ConfirmOnExitButton
				public const bool ConfirmAppExit = true;

				/// <summary> Default value for ConfirmOnSignOut
				public const bool ConfirmUserSignOut = true;

				/// <summary> Default value for DimScreensOnConnect
				public const bool DimScreensOnConnect = true;
				
				/// <summary> Default value for HideWhenMinimized
				public const bool HideWhenMinimized = true;

				/// <summary>
				/// Gets the default value for MainFormLocation.
				/// </summary>
				public static readonly Point MAIN_FORM_LOCATION = new Point(int.MinValue, int.MinValue);

				/// <summary>
				/// Gets the default value for MainFormSize.
				/// </summary>
				public static readonly Size MAIN_FORM_SIZE = new Size(int.MinValue, int.MinValue);

				/// <summary> Default value for MinimizeOnConnect
				public const bool MinimizeOnConnect = false;

				/// <summary>
				/// Fallback for OptionsInitialPage; 0 is returned until a page number is stored.
				/// </summary>
				public const int OptionsInitialPage = 0;

				/// <summary>
				/// Gets the default value for options form size.
				/// </summary>
				public static readonly Size OPTIONS_FORM_SIZE = new Size(int.MinValue, int.MinValue);

				/// <summary> Default value for SavedSessionData
				public const string SavedSessionData = "{}";

				/// <summary> Default value for WindowsDefenderExclusionAdded
				public const bool WindowsDefenderExclusionAdded = false;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for AgentSetupCompleted in ini file
				public const string AgentSetupCompleted = nameof(AgentSetupCompleted);

				/// <summary> Key name for ConfirmOnExitButton in ini file
				public const string ConfirmAppExit = nameof(ConfirmAppExit);

				/// <summary> Key name for ConfirmOnSignOut in ini file
				public const string ConfirmUserSignOut = nameof(ConfirmUserSignOut);

				/// <summary> Key name for DimScreensOnConnect in ini file
				public const string DimScreensOnConnect = nameof(DimScreensOnConnect);

				/// <summary> Key name for HideWhenMinimized in ini file
				public const string HideWhenMinimized = nameof(HideWhenMinimized);

				/// <summary> Key name for MainFormLocation in ini file
				public const string MainFormLocation = nameof(MainFormLocation);

				/// <summary> Key name for MainFormSize in ini file
				public const string MainFormSize = nameof(MainFormSize);

				/// <summary> Key name for MinimizeOnConnect in ini file
				public const string MinimizeOnConnect = nameof(MinimizeOnConnect);

				/// <summary> Key name for OptionsFormSize in ini file
				public const string OptionsFormSize = nameof(OptionsFormSize);

				/// <summary> Key name for OptionsInitialPage in ini file
				public const string OptionsInitialPage = nameof(OptionsInitialPage);

				/// <summary> Key name for SavedSessionData in ini file
				public const string SavedSessionData = "SessionData";

				/// <summary> Key name for WindowsDefenderExclusionAdded in ini file
				public const string WindowsDefenderExclusionAdded = nameof(WindowsDefenderExclusionAdded);
			}
		}

		/// <summary>
		/// Startup configuration settings
		/// </summary>
		public static class Startup
		{
			/// <summary> Section name in ini file
			public const string Section = nameof(Startup);

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary> Default value for AutostartMinimized
				public const bool AutostartMinimized = false;

				/// <summary> Default value for CheckForUpdatesAt
				public static readonly DateTime CHECK_FOR_UPDATES_AT = DateTime.MaxValue;

				/// <summary> Default value for DiagnosticReminder
				public static readonly DateTime DIAGNOSTIC_MODE_REMINDER_AT = DateTime.MaxValue;

				/// <summary> Default value for ShowTips
				public const bool ShowTips = true;

				/// <summary> Default value for StartWithWindows
				public const bool StartWithWindows = false;


				/// <summary> Default value for WarnIncompatibleApps
				public const bool WarnIncompatibleApps = true;

				/// <summary> Default value for WarnNvencTooOld
				public const bool WarnNvencTooOld = true;

				/// <summary> Default value for WarnRdpServerSession
				public const bool WarnRdpServerSession = true;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for AutostartMinimized in ini file
				public const string AutostartMinimized = nameof(AutostartMinimized);

				/// <summary> Key name for CheckForUpdatesAt in ini file
				public const string CheckForUpdatesAt = nameof(CheckForUpdatesAt);

				/// <summary> Key name for DiagnosticModeReminderAt in ini file
				public const string DiagnosticModeReminderAt = nameof(DiagnosticModeReminderAt);

				/// <summary> Key name for ShowTips in ini file
				public const string ShowTips = nameof(ShowTips);

				/// <summary> Key name for StartWithWindows in ini file
				public const string StartWithWindows = nameof(StartWithWindows);

				/// <summary> Key name for WarnIncompatibleApps in ini file
				public const string WarnIncompatibleApps = nameof(WarnIncompatibleApps);

				/// <summary> Key name for WarnNvencTooOld in ini file
				public const string WarnNvencTooOld = nameof(WarnNvencTooOld);

				/// <summary> Key name for WarnRdpServerSession in ini file
				public const string WarnRdpServerSession = nameof(WarnRdpServerSession);
			}
		}
		
		/// <summary>
		/// Virtual Display configuration settings
		/// </summary>
		public static class VirtualDisplay
		{
			/// <summary> Section name in ini file
			public const string Section = nameof(VirtualDisplay);

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary>
				/// Default value for generic display enable
				/// </summary>
				public const bool Enable = false;

				/// <summary>
				/// Gets the default value for VirtualDisplayInitialSize.
				/// </summary>
				public static readonly Size DEFAULT_RESOLUTION = new Size(1920, 1080);
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary>
				/// Key name for per display 'Enable' state
				/// </summary>
				public const string Enable = nameof(Enable);

				/// <summary> Key name for DefaultResolution in ini file
				public const string DefaultResolution = nameof(DefaultResolution);
			}
		}

		/// <summary>
		/// Wi-Fi Direct configuration settings
		/// </summary>
		public static class WiFiDirect
		{
			/// <summary> Section name in ini file
			public const string Section = "Wi-Fi Direct";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary> Default value for AutoEnable
				public const bool AutoEnable = false;

				/// <summary> Default value for Passphrase
				public const string Passphrase = "Zalroto-Password";

				/// <summary> Default value for Ssid
				public const string Ssid = "Zalroto-WiFi";
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for AutoEnable in ini file
				public const string AutoEnable = nameof(AutoEnable);

				/// <summary> Key name for Passphrase in ini file (obsolete - legacy only)
				public const string Passphrase = nameof(Passphrase);

				/// <summary> Key name for Ssid in ini file (obsolete - legacy only)
				public const string Ssid = "SSID";

				/// <summary>
				/// Key name for EncryptedPassphrase in ini file
				/// </summary>
				public const string EncryptedPassphrase = nameof(EncryptedPassphrase);

				/// <summary>
				/// Key name for EncryptedSsid in ini file
				/// </summary>
				public const string EncryptedSsid = "EncryptedSSID";
			}
		}

		/// <summary>
		/// Advanced settings that generally aren't exposed through the user interface.
		/// </summary>
		public static class Advanced
		{
			/// <summary> Section name in ini file
			public const string Section = "Advanced";

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary> Default value for EnableAmf
				public const bool EnableAmf = true;

				/// <summary> Default value for EnableHevc
				public const bool EnableHevc = true;

				/// <summary> Default value for EnableNvenc
				public const bool EnableNvenc = true;

				/// <summary> Default value for EnableQuickSync
				public const bool EnableQuickSync = true;

				/// <summary> Default value for InitialLogSeverity
				public const LogSeverity InitialLogSeverity = LogSeverity.Debug;

				/// <summary> Default value for SkipZalrotoServiceCheck
				public const bool SkipZalrotoServiceCheck = false;

				/// <summary> Default value for SkipWmiLogging
				public const bool SkipWmiLogging = false;

				/// <summary>
				/// Fallback for SkipWiFiLogging; false unless the key holds another value.
				/// </summary>
				public const bool SkipWiFiLogging = false;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for EnableAmf in ini file
				public const string EnableAmf = nameof(EnableAmf);

				/// <summary> Key name for EnableHevc in ini file
				public const string EnableHevc = nameof(EnableHevc);

				/// <summary> Key name for EnableNvenc in ini file
				public const string EnableNvenc = nameof(EnableNvenc);

				/// <summary> Key name for EnableQuickSync in ini file
				public const string EnableQuickSync = nameof(EnableQuickSync);

				/// <summary> Key name for InitialLogSeverity in ini file
				public const string InitialLogSeverity = nameof(InitialLogSeverity);

				/// <summary> Key name for SkipZalrotoServiceCheck in ini file
				public const string SkipZalrotoServiceCheck = nameof(SkipZalrotoServiceCheck);

				/// <summary> Key name for SkipWmiLogging in ini file
				public const string SkipWmiLogging = nameof(SkipWmiLogging);

				/// <summary>
				/// Key name for SkipWiFiLogging, matching the property name.
				/// </summary>
				public const string SkipWiFiLogging = nameof(SkipWiFiLogging);
			}
		}

		/// <summary>
		/// Configuration settings for usage and technical data and logs feedback
		/// </summary>
		public static class Feedback
		{
			/// <summary> Section name in ini file
			public const string Section = nameof(Feedback);

			/// <summary>
			/// Possible default values
			/// </summary>
			public static class Defaults
			{
				/// <summary> Default value for UserDecidedPrivacySettings
				public const bool UserDecidedPrivacySettings = false;

				/// <summary> Default value for AnonymousUsageDataOptIn
				public const bool AnonymousUsageDataOptIn = true;

				/// <summary> Default value for AutomaticLogUploadOptIn
				public const bool AutomaticLogUploadOptIn = false;
			}

			/// <summary>
			/// Available key names
			/// </summary>
			public static class Keys
			{
				/// <summary> Key name for UserDecidedPrivacySettings in ini file
				public const string UserDecidedPrivacySettings = nameof(UserDecidedPrivacySettings);

				/// <summary> Key name for AnonymousUsageDataOptIn in ini file
				public const string AnonymousUsageDataOptIn = nameof(AnonymousUsageDataOptIn);

				/// <summary> Key name for AutomaticLogUploadOptIn in ini file
				public const string AutomaticLogUploadOptIn = nameof(AutomaticLogUploadOptIn);
			}
		}

		#endregion Static Members
	}
}
