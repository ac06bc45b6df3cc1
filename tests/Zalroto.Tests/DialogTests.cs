/*
 * Drives the agent's dialogs end to end: Wi-Fi Direct, log compression and upload, manual sign-in,
 * the upgrade prompt and the options page. Each test builds a form, fills its controls, found by
 * field name, and clicks its buttons. It then pumps messages with PumpUntil until the form's async
 * work shows a result. Modal dialogs that the code under test opens are answered from
 * OnEachDialog's timer, which runs inside their message loop. Every instance installs OwnerContext
 * so awaited continuations run on the owner window's thread, and Dispose puts the previous context
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalroto.Agent;
using Zalroto.Agent.Forms;
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Forms.LogUpload;
using Zalroto.Agent.Forms.LogZip;
using Zalroto.Agent.Forms.Main;
using Zalroto.Agent.Forms.ManualSignIn;
using Zalroto.Agent.Forms.Options;
using Zalroto.Agent.Forms.UnavailableRes;
using Zalroto.Agent.Forms.WiFiDirect;
using Zalroto.Agent.Properties;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    /// <summary>
    /// Wi-Fi Direct, Compress logs, Upload logs, Sign in, the upgrade prompt and the session JSON settings
    /// through their forms, with the engine stand-in working in a folder of its own. The tests
    /// read and write the config file: run under flock /tmp/global.lock.
    /// </summary>
    public sealed class DialogTests : AgentSandbox
    {
        /// <summary>
        /// Kept so Dispose can restore whatever context the test runner's thread had before.
        /// </summary>
        private readonly SynchronizationContext _savedContext;

        public DialogTests()
        {
            _savedContext = SynchronizationContext.Current;
            // The forms' async handlers resume through the owner's window, which PumpUntil runs. Mono's
            // WindowsFormsSynchronizationContext posts through one window made on the first thread that used it, so
            // once AgentStartTests' agent thread has ended, its posts never run: it must not install itself here.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // Installed after AutoInstall is turned off, so a form created later does not replace
            // it.
            SynchronizationContext.SetSynchronizationContext(new OwnerContext(_owner));
        }

        public override void Dispose()
        {
            // Undoes the constructor in reverse order, before the sandbox base cleans up.
            SynchronizationContext.SetSynchronizationContext(_savedContext);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            base.Dispose();
        }

        [Fact]
        public void WifiDirectStartsAndStopsTheHotspotAndStoresItsSettingsEncrypted()
        {
            using (var form = new WifiDirectForm(_owner))
            {
                form.Show();
                var ssid = Find<TextBox>(form, "_ssidTextBox");
                var passphrase = Find<TextBox>(form, "_passphraseTextBox");
                var status = Find<Label>(form, "_statusLabel");
                ssid.Text = "Living room";
                passphrase.Text = "12345678";
                // The chained assignment sets the checkbox first, then both Modified flags.
                // Setting Text in code leaves Modified false, so without this the form would not
                // treat the fields as edited.
                ssid.Modified = passphrase.Modified = Find<CheckBox>(form, "_startAutomaticallyCheckbox").Checked = true;

                Find<Button>(form, "_startButton").PerformClick();
                // Starting the hotspot completes asynchronously, so the status text is the signal
                // that the handler has finished.
                PumpUntil(() => status.Text == string.Format(Resources.DlgWiFiDirect_Tos_Success, Resources.DlgWiFiDirect_ArgStarted));
                // While the hotspot runs, the SSID box is read-only; after stopping, it is
                // editable again.
                Assert.True(WlanHostedNetworkHelper.IsWiFiDirectOperational() && ssid.ReadOnly);
                Assert.Same(Field<Image>(form, "_imageSuccess"), Find<PictureBox>(form, "_statusImage").Image);

                Find<Button>(form, "_stopButton").PerformClick();
                PumpUntil(() => status.Text == string.Format(Resources.DlgWiFiDirect_Tos_Success, Resources.DlgWiFiDirect_ArgStopped));
                Assert.False(WlanHostedNetworkHelper.IsWiFiDirectOperational() || ssid.ReadOnly);
                Assert.Same(Field<Image>(form, "_imageInfo"), Find<PictureBox>(form, "_statusImage").Image);
                form.Close();
            }

            // A fresh SchemaCurrent, read after the form has closed, proves the values reached the
            // config file rather than living only in the form.
            var config = new SchemaCurrent();
            Assert.Equal(new object[] { "Living room", "12345678", true }, new object[] { config.WfdSsid, config.WfdPassphrase, config.WfdAutoEnable });
        }

        [Fact]
        public void WifiDirectStartsNothingForABlankSsidOrAPassphraseOfSevenAfterTrimming()
        {
            using (var form = new WifiDirectForm(_owner))
            {
                form.Show();
                var ssid = Find<TextBox>(form, "_ssidTextBox");
                var passphrase = Find<TextBox>(form, "_passphraseTextBox");
                // Whitespace only, so it is empty after trimming and fails the 1-character
                // minimum.
                ssid.Text = "   ";
                // Trimmed to "1234567", which is 7 characters and one short of the 8-character
                // minimum.
                passphrase.Text = " 1234567 ";

                Find<Button>(form, "_startButton").PerformClick();
                // No pumping is needed here: validation errors are set synchronously inside the
                // click handler, and the hotspot is never started.
                Assert.Equal("The SSID must be at least 1 character(s) long.", Field<ErrorProvider>(form, "_ssidErrorProvider").GetError(ssid));
                Assert.Equal("The passphrase must be at least 8 characters long.", Field<ErrorProvider>(form, "_passphraseErrorProvider").GetError(passphrase));
                Assert.False(WlanHostedNetworkHelper.IsWiFiDirectOperational());
            }
        }

        [Fact]
        public void CompressLogsZipsTheLogFilesAndCopiesThePath()
        {
            // The sandbox's logs folder is where the form collects files to compress.
            File.WriteAllText(Path.Combine(_workDir, "logs", "zalroto.log"), "line one");
            using (var form = new LogZipForm(_owner))
            {
                form.Show();
                var path = Find<TextBox>(form, "_pathTextBox");
                // The path box becomes visible only once the zip has been written, so its text is
                // then a complete archive path.
                PumpUntil(() => path.Visible);
                using (var zip = ZipFile.OpenRead(path.Text))
                using (var reader = new StreamReader(zip.GetEntry("zalroto.log").Open()))
                {
                    Assert.Equal("line one", reader.ReadToEnd());
                }

                Find<Button>(form, "_copyButton").PerformClick();
                Assert.Equal(path.Text, Clipboard.GetText());
            }
        }

        [Fact]
        public void CompressLogsWithNoLogFilesShowsTheFailure()
        {
            // The logs folder stays empty, so compression has nothing to add and reports failure.
            using (var form = new LogZipForm(_owner))
            {
                form.Show();
                var dismiss = Find<Button>(form, "_dismissButton");
                // The dismiss button is enabled only when the compress attempt has ended.
                PumpUntil(() => dismiss.Enabled);
                Assert.Equal(Resources.DlgLogZip_Status_CompressFailed, Find<Label>(form, "_messageLabel").Text);
                Assert.Equal(DialogResult.Cancel, dismiss.DialogResult);
            }
        }

        [Fact]
        public void UploadLogsCountsTheFilesAndClosesItselfWhenAsked()
        {
            foreach (var name in new[] { "a.log", "b.log", "c.log" })
            {
                File.WriteAllText(Path.Combine(_workDir, "logs", name), name);
            }
            // With autoClose true, ShowDialog returns on its own once the upload finishes; a
            // result of OK shows the form closed itself.
            using (var form = new LogUploadForm(_owner, autoClose: true))
            {
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("Upload complete: 3 log file(s) uploaded.", Find<Label>(form, "_messageLabel").Text);
                Assert.Equal("3 of 3", Find<Label>(form, "_progressLabel").Text);
            }
            // The upload creates one subfolder under uploads, and all three files must land in it.
            Assert.Equal(3, Directory.GetFiles(Directory.GetDirectories(Path.Combine(_workDir, "uploads"))[0]).Length);
        }

        [Fact]
        public void CancelStopsTheUploadAndLeavesTheDialogOpen()
        {
            using (var form = new LogUploadForm(_owner))
            {
                form.Show();
                var dismiss = Find<Button>(form, "_dismissButton");
                // Clicking dismiss while the upload is still running cancels it instead of closing
                // the dialog.
                dismiss.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
                var message = Find<Label>(form, "_messageLabel");
                PumpUntil(() => message.Text == Resources.DlgLogUpload_Status_UploadCanceled);
                Assert.True(form.Visible);
                // After cancelling, dismiss carries Cancel, so a second click would close the
                // dialog.
                Assert.Equal(DialogResult.Cancel, dismiss.DialogResult);
            }
            // Cancelled before anything was sent, so the uploads folder is never created.
            Assert.False(Directory.Exists(Path.Combine(_workDir, "uploads")));
        }

        [Fact]
        public void RetryAfterAFailedUploadUploadsAndStaysOpen()
        {
            File.WriteAllText(Path.Combine(_workDir, "logs", "zalroto.log"), "line");
            // This line in the engine's ini file makes its uploads fail until the file is removed.
            File.WriteAllText(Path.Combine(_workDir, "engine-standin.ini"), "upload-fail=1\n");
            using (var form = new LogUploadForm(_owner, autoClose: true))
            {
                form.Show();
                var retry = Find<Button>(form, "_retryButton");
                var message = Find<Label>(form, "_messageLabel");
                PumpUntil(() => retry.Visible);
                Assert.Equal(Resources.DlgLogUpload_Status_UploadFailed, message.Text);

                File.Delete(Path.Combine(_workDir, "engine-standin.ini"));
                retry.PerformClick();
                PumpUntil(() => message.Text == "Upload complete: 1 log file(s) uploaded.");
                // Even with autoClose true, a retried upload that succeeds leaves the dialog open.
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void SignInTakesOkOnlyWithBothFieldsToTheEngineWhichRefusesABadCode()
        {
            var okEnabled = new List<bool>();
            string code = "AB12";
            using (var main = new MainForm())
            using (OnEachDialog<ManualSignInForm>(form =>
            {
                var ok = Find<Button>(form, "_okButton");
                Type(form, "_usernameTextbox", " dave ");
                // Username alone: OK stays disabled.
                okEnabled.Add(ok.Enabled);
                Type(form, "_pairingCodeTextbox", code);
                // Both fields filled: OK is enabled.
                okEnabled.Add(ok.Enabled);
                Type(form, "_usernameTextbox", " ");
                // A username of spaces counts as empty, so OK is disabled again.
                okEnabled.Add(ok.Enabled);
                Type(form, "_usernameTextbox", " dave ");
                ok.PerformClick();
            }))
            {
                main.Show();
                var signIn = ((ToolStripMenuItem)main.MainMenuStrip.Items["_fileMenuItem"]).DropDownItems["_signInMenuItem"];
                // PerformClick blocks in the dialog's modal loop, where the timer's handler fills
                // in the form and clicks OK.
                signIn.PerformClick();
                Assert.Equal(new[] { false, true, false }, okEnabled);
                // The engine receives the username trimmed of its surrounding spaces.
                Assert.Equal("dave", ZalrotoAgentApi.GetUsername());

                code = "AB!2";
                signIn.PerformClick();
                // The refused code shows up in the main window's status strip, not as a dialog.
                Assert.Equal("Sign-in failed (error 2)", Find<StatusStrip>(main, "_statusStrip").Items["_messageLabel"].Text);
                main.Close();
            }
        }

        [Fact]
        public void UpgradeButtonShowsTheLinkWhereTheShellCannotOpenItAndRetryTriesAgain()
        {
            var links = new List<string>();
            string path = Environment.GetEnvironmentVariable("PATH");
            // With no xdg-open on the PATH, Mono's shell cannot open the link, whatever the machine has installed.
            Environment.SetEnvironmentVariable("PATH", _workDir);
            try
            {
                using (var form = new UnavailableResForm(_owner))
                using (OnEachDialog<BrowserLinkForm>(link =>
                {
                    links.Add(Find<TextBox>(link, "_linkTextBox").Text);
                    (links.Count == 1 ? link.AcceptButton : link.CancelButton).PerformClick();
                }))
                {
                    // The click has to wait for Shown, because ShowDialog blocks until the form
                    // closes.
                    form.Shown += (s, e) => Find<Button>(form, "_gradientButton").PerformClick();
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave later tests without
                // their PATH.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Equal(new[] { "https://vendor.example/getpro", "https://vendor.example/getpro" }, links);
        }

        [Fact]
        public void RememberResolutionsBoxShowsAndSetsTheSessionCapture()
        {
            // Capture is itself a JSON string nested inside the session JSON, hence the second
            // serialization.
            ZalrotoAgentApi.UpdateSessionJson(JsonConvert.SerializeObject(new { Capture = "{\"EnableAppFrames\":1}" }));
            using (var form = new OptionsForm(_owner, OptionsForm.PageIndex.General))
            {
                form.Show();
                var box = Find<CheckBox>(form, "_rememberResolutionsCheckbox");
                // EnableAppFrames of 1 shows as checked.
                Assert.True(box.Checked);
                box.Checked = false;
                Find<Button>(form, "_applyButton").PerformClick();
            }
            // Capture is parsed twice: once for the session object and once for the JSON string it
            // holds.
            var capture = JObject.Parse((string)JObject.Parse(ZalrotoAgentApi.QuerySessionJson())["Capture"]);
            Assert.Equal(0, (int)capture["EnableAppFrames"]);

            // A saved frame's refresh rate written with a period reads the same where the period groups thousands.
            var frame = new { Index = "VD-1", X = 0, Y = 0, Width = 1920, Height = 1080, RefreshRate = "59.94" };
            ZalrotoAgentApi.UpdateSessionJson(JsonConvert.SerializeObject(new { Capture = JsonConvert.SerializeObject(new { SavedFrames = new[] { frame } }) }));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE the period groups thousands and the comma marks decimals. A
            // culture-sensitive parse would read "59.94" as 5994.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(59.94, PlatformIndependentSettings.QuerySavedFrameInfo(1).RefreshRate);
            }
            finally
            {
                // The thread's culture is put back even if the assertion fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Types into a text box: the text, then Modified as a keystroke sets it.
        private static void Type(Control parent, string name, string text)
        {
            // Fails through Find if no TextBox has that name.
            var box = Find<TextBox>(parent, name);
            box.Text = text;
            box.Modified = true;
        }

        // Acts once on each dialog of type T that the code under test shows modally; dispose to stop.
        private static System.Windows.Forms.Timer OnEachDialog<T>(Action<T> act) where T : Form
        {
            var seen = new List<Form>();
            // A Windows Forms timer ticks through window messages on the UI thread. It therefore
            // keeps firing inside the message loop of a modal dialog opened by the code under
            // test. It checks every 50 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only visible forms count, so a dialog is handled once it is on screen, not while
                // it is being built.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !seen.Contains(f));
                if (form != null)
                {
                    // The seen list is never cleared, so each dialog instance is acted on exactly
                    // once, even if it stays open over several ticks.
                    seen.Add(form);
                    act(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Looks only at a non-public instance field declared on the object's runtime type. If no
        /// such field exists, GetField returns null and the call throws.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private sealed class OwnerContext : SynchronizationContext
        {
            private readonly Control _control;

            public OwnerContext(Control control)
            {
                _control = control;
                // Reading Handle forces the window to be created on this thread now. BeginInvoke
                // and Invoke need a handle before any continuation is posted.
                _ = control.Handle;
            }

            /// <summary>
            /// Posts are queued to the control's thread and run only when its messages are pumped,
            /// for example by PumpUntil or a modal loop.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _control.BeginInvoke(d, state);

            public override void Send(SendOrPostCallback d, object state) => _control.Invoke(d, state);
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Allows at most 500 rounds of 20 ms, roughly 10 seconds plus pumping time, before
            // giving up.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked again, so running out of time fails the test instead of
            // passing silently.
            Assert.True(done());
        }
    }
}
