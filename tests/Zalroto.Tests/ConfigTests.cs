/*
 * Tests SchemaCurrent's config file on disk: creating a fresh file, round-tripping values through
 * a second instance, importing the legacy config.ini, falling back on malformed values, and
 * storing the Wi-Fi Direct name and passphrase encrypted. The constructor saves and removes both
 * the current and the legacy file so each test starts with neither, and Dispose puts back what was
 * saved. UpgradeFromPreviousSchema(true) returns true in the tests where the legacy file is
 * imported and false otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    /// <summary>
    /// SchemaCurrent over the kernel32 stand-in. Its files have fixed paths (CommonApplicationData/Zalroto),
    /// so each test saves them first and puts them back after; run the tests under flock /tmp/global.lock.
    /// </summary>
    public class ConfigTests : IDisposable
    {
        private static readonly string Current = SchemaCurrent.DefaultFullPath;
        /// <summary>
        /// The legacy file sits beside the current one under the fixed name config.ini.
        /// </summary>
        private static readonly string Legacy = Path.Combine(Path.GetDirectoryName(Current), "config.ini");
        private readonly Dictionary<string, byte[]> _saved = new Dictionary<string, byte[]>();
        /// <summary>
        /// Recorded before the constructor creates the folder, so Dispose removes only a folder the
        /// test run made.
        /// </summary>
        private readonly bool _folderExisted = Directory.Exists(Path.GetDirectoryName(Current));

        public ConfigTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Current));
            foreach (var path in new[] { Current, Legacy })
            {
                _saved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
                // Both files are deleted so the test sees neither; a null entry marks one that did
                // not exist.
                File.Delete(path);
            }
        }

        public void Dispose()
        {
            foreach (var saved in _saved)
            {
                File.Delete(saved.Key);
                if (saved.Value != null) File.WriteAllBytes(saved.Key, saved.Value);
            }
            // The folder goes only if it was absent before and is now empty, leaving any other
            // content alone.
            if (!_folderExisted && Directory.GetFileSystemEntries(Path.GetDirectoryName(Current)).Length == 0)
            {
                Directory.Delete(Path.GetDirectoryName(Current));
            }
        }

        [Fact]
        public void FreshConfigIsCreatedAndReadsBackWhatIsWritten()
        {
            var config = new SchemaCurrent();
            // With no legacy file there is nothing to import, so the call returns false, and the
            // file now exists.
            Assert.False(config.UpgradeFromPreviousSchema(true));

            var bytes = File.ReadAllBytes(Current);
            // FF FE is the UTF-16 little-endian byte order mark, matching the Encoding.Unicode
            // read.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });
            Assert.Contains("[Wi-Fi Direct]", Encoding.Unicode.GetString(bytes));
            Assert.Equal(3, config.SchemaVersion);
            Assert.True(config.GetDisplayEnable(0) && config.GetDisplayEnable(1));
            Assert.False(config.GetDisplayEnable(2));

            config.OptionsInitialPage = 4;
            config.HideWhenMinimized = false;
            config.StartupCheckForUpdatesAt = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            config.MainFormLocation = new Point(-10, 20);
            config.MainFormSize = new Size(800, 600);
            config.InitialLogSeverity = LogSeverity.Warning;
            config.SessionJson = "{\"k\":\"v\"}";

            // A second instance reads everything back from the file with no save step in between:
            // negative coordinates, a UTC date, the enum and the JSON string all survive.
            var reread = new SchemaCurrent();
            Assert.Equal(4, reread.OptionsInitialPage);
            Assert.False(reread.HideWhenMinimized);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), reread.StartupCheckForUpdatesAt);
            Assert.Equal(new Point(-10, 20), reread.MainFormLocation);
            Assert.Equal(new Size(800, 600), reread.MainFormSize);
            Assert.Equal(LogSeverity.Warning, reread.InitialLogSeverity);
            Assert.Equal("{\"k\":\"v\"}", reread.SessionJson);
        }

        [Fact]
        public void LegacyConfigIsImportedWithItsRulesAndDeleted()
        {
            // Legacy sections map to the new keys: displayA to displayD become displays 0 to 3,
            // and the Disable and Skip flags are inverted into Enable and Warn settings.
            File.WriteAllText(Legacy, "[settings]\nDisableAMF=true\nDisableHEVC=false\nShowTips=0\nShowNVENCVersionAlert=3\n"
                                      + "IsVerboseMode=true\nIsDebugMode=true\nWifi Name=OldNet\n[overrides]\n"
                                      + "SkipTerminalServerSessionCheck=true\nSkipIncompatibleAppCheck=true\n[displayA]\nEnable=false\n[displayB]\nEnable=true\n"
                                      + "[displayC]\nEnable=true\n[displayD]\nEnable=1\n");

            var config = new SchemaCurrent();
            Assert.True(config.UpgradeFromPreviousSchema(true));

            Assert.False(File.Exists(Legacy));
            Assert.Equal(3, config.SchemaVersion);
            Assert.False(config.EnableAmf);
            Assert.True(config.EnableHevc);
            Assert.False(config.StartupShowTips);
            // ShowNVENCVersionAlert=3 reads as true, so a nonzero number counts, while ShowTips=0
            // reads as false.
            Assert.True(config.StartupWarnNvencTooOld);
            // IsVerboseMode and IsDebugMode both true give LogSeverity.Verbose.
            Assert.Equal(LogSeverity.Verbose, config.InitialLogSeverity);
            Assert.Equal("OldNet", config.WfdSsid);
            Assert.False(config.StartupWarnRdpServerSession);
            Assert.False(config.StartupWarnIncompatibleApps);
            // Enable=1 in displayD reads as true like Enable=true.
            Assert.True(config.GetDisplayEnable(2) && config.GetDisplayEnable(3));
            Assert.False(config.GetDisplayEnable(0));
            Assert.True(config.GetDisplayEnable(1));
        }

        [Fact]
        public void MalformedValuesFallBackToDefaultsWithAWarning()
        {
            var config = new SchemaCurrent();
            config.UpgradeFromPreviousSchema(true);
            // Raw strings are written that the typed getters cannot parse.
            config.ConfigAdapter.Write(SchemaCurrent.General.Section, SchemaCurrent.General.Keys.OptionsInitialPage, "two");
            config.ConfigAdapter.Write(SchemaCurrent.Advanced.Section, SchemaCurrent.Advanced.Keys.InitialLogSeverity, "warn");

            var warnings = new StringWriter();
            var listener = new TextWriterTraceListener(warnings);
            Trace.Listeners.Add(listener);
            try
            {
                // The text two falls back to page 0 and warn to LogSeverity.Warning.
                Assert.Equal(0, config.OptionsInitialPage);
                Assert.Equal(LogSeverity.Warning, config.InitialLogSeverity);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // The warning names section, key, raw value and the expected type.
            Assert.Contains("WARNING: [General] OptionsInitialPage=two : Ignoring malformed int", warnings.ToString());
        }

        [Fact]
        public void WfdSecretsAreStoredEncryptedAndPlainKeysStillRead()
        {
            var config = new SchemaCurrent();
            config.UpgradeFromPreviousSchema(true);
            // A plain Ssid key, written without encryption, is still read.
            config.ConfigAdapter.Write(SchemaCurrent.WiFiDirect.Section, SchemaCurrent.WiFiDirect.Keys.Ssid, "PlainNet");
            Assert.Equal("PlainNet", config.WfdSsid);

            // Setting either value writes the Encrypted keys; the plain text appears nowhere in
            // the file, yet the getters hand it back.
            config.WfdSsid = "Hidden Net";
            config.WfdPassphrase = "s3cret pass";

            var text = Encoding.Unicode.GetString(File.ReadAllBytes(Current));
            Assert.Contains("EncryptedSSID=", text);
            Assert.Contains("EncryptedPassphrase=", text);
            Assert.DoesNotContain("Hidden Net", text);
            Assert.DoesNotContain("s3cret pass", text);
            Assert.Equal("Hidden Net", config.WfdSsid);
            Assert.Equal("s3cret pass", config.WfdPassphrase);
        }

        [Fact]
        public void LegacyFileIsImportedOnlyIntoAFileWithoutSchemaVersion()
        {
            // This first upgrade writes the schema version into the fresh file.
            new SchemaCurrent().UpgradeFromPreviousSchema(true);
            File.WriteAllText(Legacy, "[settings]\nDisableAMF=true\n");

            var config = new SchemaCurrent();
            // With the version present the legacy file is left as it is: nothing imported,
            // EnableAmf keeps true and config.ini stays.
            Assert.False(config.UpgradeFromPreviousSchema(true));
            Assert.True(config.EnableAmf);
            Assert.True(File.Exists(Legacy));

            // Rewriting the file without SchemaVersion makes the same instance import on its next
            // call.
            File.WriteAllText(Current, "[General]\nHideWhenMinimized=false\n");
            Assert.True(config.UpgradeFromPreviousSchema(true));
            Assert.False(File.Exists(Legacy));
            Assert.Equal(3, config.SchemaVersion);
            Assert.False(config.EnableAmf);
            // HideWhenMinimized=false, already in the current file, survives the import.
            Assert.False(config.HideWhenMinimized);
        }
    }
}
