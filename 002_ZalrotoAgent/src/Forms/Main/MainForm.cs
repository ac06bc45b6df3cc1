/*
 * The main window: a menu and a status line. It creates the virtual-display state and menu
 * managers and connects them while the engine reports a session connected to the app, opens the
 * dialogs, answers the app service's ShowWindow and SetCredentials calls, starts the service
 * heartbeat and honours the stored window settings (hide when minimized, autostart minimized,
 * location and size, Wi-Fi Direct at start-up).
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Windows.Forms;
using Zalroto.Agent.Forms.LogUpload;
using Zalroto.Agent.Forms.ManualSignIn;
using Zalroto.Agent.Forms.Options;
using Zalroto.Agent.Forms.UnavailableRes;
using Zalroto.Agent.Forms.WiFiDirect;
using Zalroto.Agent.Properties;
using Zalroto.Agent.Service;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.Main
{
    internal partial class MainForm : Form
    {
        /// <summary>
        /// Created in the constructor with this form. It is connected while the engine reports
        /// ConnectedToApp and disconnected on most other session statuses. It is disposed in
        /// Form_FormClosed, after the menu manager built on it.
        /// </summary>
        private readonly VdStateManager _vdStateManager;
        /// <summary>
        /// Drives the four groups of virtual-display menu items plus the extra separator and item.
        /// The first group has no separator of its own.
        /// </summary>
        private readonly VdMenuManager _vdMenuManager;
        /// <summary>
        /// Non-null only while SignIn shows the manual sign-in dialog. SignIn uses it to send
        /// credentials that arrive during that time into the open dialog instead of opening a
        /// second one.
        /// </summary>
        private ManualSignInForm _signInForm;

        public MainForm()
        {
            InitializeComponent();
            Icon = _notifyIcon.Icon = Resources.Ico_Zalroto_Logo;

            // The stored location is used only when it differs from the schema default. At the
            // default, the designer's start position stays in force. Size is handled the same way
            // below.
            if (Program.Config.MainFormLocation != SchemaCurrent.General.Defaults.MAIN_FORM_LOCATION)
            {
                StartPosition = FormStartPosition.Manual;
                Location = Program.Config.MainFormLocation;
            }
            if (Program.Config.MainFormSize != SchemaCurrent.General.Defaults.MAIN_FORM_SIZE)
            {
                Size = Program.Config.MainFormSize;
            }

            _vdStateManager = new VdStateManager(Program.FeaturesManager, this);
            _vdMenuManager = new VdMenuManager(_vdStateManager, new[]
            {
                new VdMenuManager.VdMenuItemGroup { enableItem = _vd1EnableMenuItem, landscapeItem = _vd1LandscapeMenuItem, portraitItem = _vd1PortraitMenuItem },
                new VdMenuManager.VdMenuItemGroup { separator = _vd2Separator, enableItem = _vd2EnableMenuItem, landscapeItem = _vd2LandscapeMenuItem, portraitItem = _vd2PortraitMenuItem },
                new VdMenuManager.VdMenuItemGroup { separator = _vd3Separator, enableItem = _vd3EnableMenuItem, landscapeItem = _vd3LandscapeMenuItem, portraitItem = _vd3PortraitMenuItem },
                new VdMenuManager.VdMenuItemGroup { separator = _vd4Separator, enableItem = _vd4EnableMenuItem, landscapeItem = _vd4LandscapeMenuItem, portraitItem = _vd4PortraitMenuItem },
            }, _vdAdditionalSeparator, _vdAdditionalMenuItem);

            // Both handlers are removed in Form_FormClosed, because the static events would
            // otherwise keep calling into a closed form.
            Program.LoginStatusChanged += Program_LoginStatusChanged;
            Program.SessionStatusChanged += Program_SessionStatusChanged;
            if (Program.AppServiceHost != null)
            {
                // The app service may call these from its own threads. BeginInvoke queues the work
                // onto the UI thread and returns without waiting for it.
                Program.AppServiceHost.ShowWindowCallback = () => BeginInvoke((Action)ShowMainWindow);
                Program.AppServiceHost.SetCredentialsCallback = base64 => BeginInvoke((Action)(() => SetCredentials(base64)));
            }
            // Runs the handler once with the status already stored, so the virtual-display state
            // and the labels match a session the engine reported before this form subscribed.
            Program_SessionStatusChanged(Program.SessionStatus);
        }

        /// <summary>
        /// Returns true unless some chassis type reported by WMI is in
        /// ChassisTypes.NonTowerChassisTypes. If WMI lists no enclosures, the result stays true.
        /// Any exception, such as a failed query or a missing ChassisTypes array, gives false.
        /// </summary>
        internal bool IsTowerChassis()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT ChassisTypes FROM Win32_SystemEnclosure"))
                {
                    bool isTower = true;
                    foreach (ManagementBaseObject enclosure in searcher.Get())
                    {
                        foreach (ushort chassisType in (ushort[])enclosure["ChassisTypes"])
                        {
                            Trace.WriteLine($"Chassis type: {ChassisTypes.ChassisTypeToString(chassisType)}", "VERBOSE");
                            // The &= means one non-tower type anywhere makes the result false, and
                            // later types cannot turn it back to true.
                            isTower &= !ChassisTypes.NonTowerChassisTypes.Contains(chassisType);
                        }
                    }
                    return isTower;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Unable to read the chassis types from WMI ({e.Message}); taking it as no tower", "WARNING");
                return false;
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Hands the service this window's handle and the process id.
            new SvcOperationsProxy().StartHeartbeat(Handle, Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// This handler is async void so the Wi-Fi Direct start can be awaited without blocking the
        /// window. The code after the await resumes on the UI thread, which is why it can set the
        /// label.
        /// </summary>
        private async void Form_Shown(object sender, EventArgs e)
        {
            if (Program.IsAutostarted && Program.Config.StartupAutostartMinimized)
            {
                WindowState = FormWindowState.Minimized;
            }
            // Credentials from the command line are applied once the window is shown, because
            // SetCredentials may open the modal sign-in dialog owned by this form.
            if (Program.CredentialsBase64 != null)
            {
                SetCredentials(Program.CredentialsBase64);
            }
            if (Program.Config.WfdAutoEnable)
            {
                _messageLabel.Text = "Starting Wi-Fi Direct...";
                var result = await WlanHostedNetworkHelper.StartWiFiDirectAsync(Program.Config.WfdSsid, Program.Config.WfdPassphrase);
                // A null result reads "Wi-Fi Direct: unavailable". Otherwise the label shows the
                // name of the returned status.
                _messageLabel.Text = $"Wi-Fi Direct: {result?.Status.ToString() ?? "unavailable"}";
            }
        }

        private void Form_Resize(object sender, EventArgs e)
        {
            // Once hidden, the window comes back only through ShowMainWindow, from a notify-icon
            // double-click or the service's ShowWindow call.
            if (WindowState == FormWindowState.Minimized && Program.Config.HideWhenMinimized)
            {
                Hide();
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are saved only in the Normal state. Saving while minimized or maximized would
            // store those bounds instead of the restored ones.
            if (WindowState == FormWindowState.Normal)
            {
                Program.Config.MainFormLocation = Location;
                Program.Config.MainFormSize = Size;
            }
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LoginStatusChanged -= Program_LoginStatusChanged;
            Program.SessionStatusChanged -= Program_SessionStatusChanged;
            // The menu manager is disposed before the state manager it was built on.
            _vdMenuManager.Dispose();
            _vdStateManager.Dispose();
        }

        private void Program_LoginStatusChanged(LoginStatus status)
        {
            OnUiThread(UpdateStatus);
        }

        private void Program_SessionStatusChanged(SessionStatus status)
        {
            // Engine callbacks may arrive on other threads, so all UI and state work is routed
            // through OnUiThread.
            OnUiThread(() =>
            {
                // ConnectedToApp connects and may minimize the window. Suspend and Unknown leave
                // the virtual-display state as it is. Every other status disconnects.
                if (status == SessionStatus.ConnectedToApp)
                {
                    _vdStateManager.Connect();
                    if (Program.Config.MinimizeUponConnect)
                    {
                        WindowState = FormWindowState.Minimized;
                    }
                }
                else if (status != SessionStatus.Suspend && status != SessionStatus.Unknown)
                {
                    _vdStateManager.Disconnect();
                }
                UpdateStatus();
            });
        }

        /// <summary>
        /// Queues the action when called off the UI thread, or runs it at once on the UI thread.
        /// The constructor's call therefore runs synchronously.
        /// </summary>
        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void UpdateStatus()
        {
            _accountStatusLabel.Text = ZalrotoAgentApi.IsSignedIn() ? $"Signed in as {ZalrotoAgentApi.GetUsername()}" : "Not signed in";
            _sessionStatusLabel.Text = $"Session: {Program.SessionStatus}";
        }

        /// <summary>
        /// Shared by the notify icon and the service's ShowWindow callback. Show alone would leave
        /// a minimized window minimized, so the state is restored before the window is activated.
        /// </summary>
        private void ShowMainWindow()
        {
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        private void SetCredentials(string base64)
        {
            // If extraction fails, sign-in is not attempted and the reason is shown in the message
            // label.
            if (ZalrotoAgentApi.ExtractCredentials(base64, out string username, out string securePairingCode))
            {
                SignIn(username, securePairingCode, true);
            }
            else
            {
                Trace.WriteLine("Unable to extract the credentials handed in", "WARNING");
                _messageLabel.Text = "The credentials handed in could not be read";
            }
        }

        /// <summary>
        /// ShowDialog runs a modal message loop, so a SetCredentials queued through BeginInvoke can
        /// run while the dialog is open. The check below covers that re-entry.
        /// </summary>
        private void SignIn(string username, string securePairingCode, bool accept)
        {
            // Credentials handed in while the dialog is open go into that dialog.
            if (_signInForm != null)
            {
                _signInForm.FillValuesAndAccept(username, securePairingCode);
                return;
            }

            _signInForm = new ManualSignInForm(this, username, securePairingCode);
            if (accept)
            {
                // When accept is true, the dialog fills in the values and accepts itself as soon
                // as it appears, so the user does not have to confirm.
                _signInForm.Shown += (sender, e) => _signInForm.FillValuesAndAccept(username, securePairingCode);
            }
            bool isOk = _signInForm.ShowDialog() == DialogResult.OK;
            // The values are read back before the dialog is disposed, because the user may have
            // edited them.
            username = _signInForm.Username;
            securePairingCode = _signInForm.SecurePairingCode;
            _signInForm.Dispose();
            // Cleared so the next call opens a fresh dialog instead of reusing this disposed one.
            _signInForm = null;

            if (isOk)
            {
                int result = ZalrotoAgentApi.SignIn(username, securePairingCode);
                Trace.WriteLine($"SignIn({username}) => {result}", "INFORMATION");
                // A result of 0 clears the message. Any other code is shown, for example 5 gives
                // "Sign-in failed (error 5)".
                _messageLabel.Text = result == 0 ? string.Empty : $"Sign-in failed (error {result})";
            }
        }

        private void SignInMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the dialog with the current username, no pairing code, and no automatic
            // accept.
            SignIn(ZalrotoAgentApi.GetUsername(), null, false);
        }

        private void SignOutMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation box appears only when the setting is on. When it is off, the ||
            // short-circuits and sign-out happens at once.
            if (!Program.Config.ConfirmOnUserSignOut ||
                MessageBox.Show(this, "Sign out of Zalroto?", "Zalroto", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ZalrotoAgentApi.SignOut();
            }
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            if (!Program.Config.ConfirmOnExitButton ||
                MessageBox.Show(this, "Exit Zalroto?", "Zalroto", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Closing this form ends Application.Run in Program.Main, which then saves the
                // session JSON and stops the engine.
                Close();
            }
        }

        private void OptionsMenuItem_Click(object sender, EventArgs e)
        {
            // Each dialog is modal and owned by this form. The using block disposes it once it
            // closes.
            using (var form = new OptionsForm(this))
            {
                form.ShowDialog();
            }
        }

        private void WifiDirectMenuItem_Click(object sender, EventArgs e)
        {
            using (var form = new WifiDirectForm(this))
            {
                form.ShowDialog();
            }
        }

        private void UploadLogsMenuItem_Click(object sender, EventArgs e)
        {
            using (var form = new LogUploadForm(this))
            {
                form.ShowDialog();
            }
        }

        private void UnavailableResMenuItem_Click(object sender, EventArgs e)
        {
            using (var form = new UnavailableResForm(this))
            {
                form.ShowDialog();
            }
        }

        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            ShowMainWindow();
        }
    }
}
