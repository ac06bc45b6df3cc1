/*
 * Fills the check boxes from the stored settings when the page is built, then tracks edits through
 * a Modified flag that each box's CheckedChanged handler raises. OnApply writes back only the
 * values that differ from what is stored, and sends a usage event for two of them. The update
 * check is stored as a date rather than a flag: the Defaults.CHECK_FOR_UPDATES_AT value means off,
 * and any other date means on. The Configure button opens a Wi-Fi dialog that may change the
 * auto-enable setting itself, after which the page updates its box to match. The link label tries
 * to open its address through the shell and otherwise falls back to a dialog that can retry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Forms.WiFiDirect;
using static Zalroto.Common.Config.SchemaCurrent.Startup;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.Options
{
    public class Ppg1General : UserControl, IPropertyPage
    {
        private bool _modified;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CheckBox _autostartAtLoginCheckBox;
        private CheckBox _autoStartMinimizedCheckBox;
        private CheckBox _collectAnonymousUsageDataCheckBox;
        private GroupBox _helpImproveZalrotoGroupBox;
        private LinkLabel _learnMoreLinkLabel;
        private GroupBox _startupGroupBox;
        private CheckBox _rememberResolutionsCheckbox;
        private CheckBox _startWfdAtStartupCheckBox;
        private Button _wiFiDirectButton;
        private CheckBox _startupCheckForUpdatesCheckBox;
        private ToolTip _toolTip;
        private CheckBox _hideWhenMinimizedCheckBox;
        private CheckBox _automaticLogUploadCheckBox;
        private Label _collectAnonymousUsageDataLabel;

        public Ppg1General()
        {
            InitializeComponent();

            _rememberResolutionsCheckbox.Checked = PlatformIndependentSettings.QueryEnableRememberResolutions();
            _hideWhenMinimizedCheckBox.Checked = Program.Config.HideWhenMinimized;
            // Checked means a next-check date other than the default is stored.
            _startupCheckForUpdatesCheckBox.Checked = Program.Config.StartupCheckForUpdatesAt != Defaults.CHECK_FOR_UPDATES_AT;
            _autostartAtLoginCheckBox.Checked = Program.Config.StartupStartWithWindows;
            _autoStartMinimizedCheckBox.Checked = Program.Config.StartupAutostartMinimized;

            _startWfdAtStartupCheckBox.Checked = Program.Config.WfdAutoEnable;
            Modified = false;
        }

        public event EventHandler ModifiedChanged;
        public bool Modified
        {
            get => _modified;

            private set
            {
                // Raising ModifiedChanged only on a real transition means a burst of edits
                // notifies once, and OnApply's reset to false notifies once.
                if (_modified != value)
                {
                    _modified = value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Always returns true and clears Modified. Settings whose box matches the stored value are
        /// left untouched and report no event.
        /// </summary>
        public bool OnApply()
        {
            if (PlatformIndependentSettings.QueryEnableRememberResolutions() != _rememberResolutionsCheckbox.Checked)
            {
                PlatformIndependentSettings.UpdateEnableRememberResolutions(_rememberResolutionsCheckbox.Checked);
                // Doubled braces are literal braces, and a bool formats as True or False, so
                // enabling sends {"isEnabled":"True" }.
                ZalrotoAgentApi.TrackEvent("enableCustomDisplaySize", $"{{\"isEnabled\":\"{_rememberResolutionsCheckbox.Checked}\" }}");
            }

            if (Program.Config.HideWhenMinimized != _hideWhenMinimizedCheckBox.Checked)
            {
                Program.Config.HideWhenMinimized = _hideWhenMinimizedCheckBox.Checked;
            }

            // This evaluates left to right as (stored date != default) != Checked, so it is true
            // when the box disagrees with the current state. For example, if the default is stored
            // and the box is checked, false != true holds and a date is written.
            if (Program.Config.StartupCheckForUpdatesAt != Defaults.CHECK_FOR_UPDATES_AT != _startupCheckForUpdatesCheckBox.Checked)
            {
                // Turning the check on schedules it one day from now, and turning it off restores
                // the default date that means off.
                Program.Config.StartupCheckForUpdatesAt = _startupCheckForUpdatesCheckBox.Checked ? DateTime.Now.AddDays(1) : Defaults.CHECK_FOR_UPDATES_AT;
            }

            if (Program.Config.StartupStartWithWindows != _autostartAtLoginCheckBox.Checked)
            {
                Program.Config.StartupStartWithWindows = _autostartAtLoginCheckBox.Checked;
                ZalrotoAgentApi.TrackEvent("launchAtLogin", $"{{\"isEnabled\":\"{_autostartAtLoginCheckBox.Checked}\" }}");
            }

            if (Program.Config.StartupAutostartMinimized != _autoStartMinimizedCheckBox.Checked)
            {
                Program.Config.StartupAutostartMinimized = _autoStartMinimizedCheckBox.Checked;
            }

            if (Program.Config.WfdAutoEnable != _startWfdAtStartupCheckBox.Checked)
            {
                Program.Config.WfdAutoEnable = _startWfdAtStartupCheckBox.Checked;
            }

            // Cleared after the writes so the host sees this page as saved.
            Modified = false;
            return true;
        }

        private void RememberResolutionsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void HideWhenMinimized_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void CheckForUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void AutostartAtLoginCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void AutostartMinimized_CheckChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void StartWfdAtStartupCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void ConfigureWiFiDirectButton_Click(object sender, EventArgs e)
        {
            ZalrotoAgentApi.TrackEvent("wifiDirect", null);

            // The dialog can set WfdAutoEnable directly, so the value is captured before and
            // compared after.
            bool oldWfdAutoEnable = Program.Config.WfdAutoEnable;
            using (WifiDirectForm wifiDialog = new WifiDirectForm(FindForm()))
            {
                wifiDialog.ShowDialog();
            }

            if (Program.Config.WfdAutoEnable != oldWfdAutoEnable)
            {
                // Assigning here fires the box's handler and marks the page Modified. This only
                // happens when the dialog actually changed the value.
                _startWfdAtStartupCheckBox.Checked = Program.Config.WfdAutoEnable;
            }
        }

        private void CollectAnonymousUsageDataCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void AutomaticLogUploadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void LearnMoreLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Uri uri = new Uri("https://www.vendor.example/privacy");
            DialogResult dlgResult;
            // Each pass first tries the shell. If that fails, the dialog is shown, and only a
            // Retry result loops back to the shell again.
            do
            {
                if (Program.ShellOpenUri(uri))
                {
                    // Breaking here skips the while test, which is why dlgResult can stay
                    // unassigned on this path.
                    break;
                }

                // The using block disposes each dialog before the next pass can create another
                // one.
                using (BrowserLinkForm dlg = new BrowserLinkForm(FindForm(), uri))
                {
                    dlgResult = dlg.ShowDialog();
                }
            } while (dlgResult == DialogResult.Retry);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip with the page.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._autostartAtLoginCheckBox = new System.Windows.Forms.CheckBox();
            this._autoStartMinimizedCheckBox = new System.Windows.Forms.CheckBox();
            this._collectAnonymousUsageDataCheckBox = new System.Windows.Forms.CheckBox();
            this._helpImproveZalrotoGroupBox = new System.Windows.Forms.GroupBox();
            this._learnMoreLinkLabel = new System.Windows.Forms.LinkLabel();
            this._automaticLogUploadCheckBox = new System.Windows.Forms.CheckBox();
            this._startupGroupBox = new System.Windows.Forms.GroupBox();
            this._wiFiDirectButton = new System.Windows.Forms.Button();
            this._startWfdAtStartupCheckBox = new System.Windows.Forms.CheckBox();
            this._startupCheckForUpdatesCheckBox = new System.Windows.Forms.CheckBox();
            this._rememberResolutionsCheckbox = new System.Windows.Forms.CheckBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._hideWhenMinimizedCheckBox = new System.Windows.Forms.CheckBox();
            this._collectAnonymousUsageDataLabel = new System.Windows.Forms.Label();
            this._startupGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _autostartAtLoginCheckBox
            // 
            this._autostartAtLoginCheckBox.AutoSize = true;
            this._autostartAtLoginCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._autostartAtLoginCheckBox.Location = new System.Drawing.Point(11, 44);
            this._autostartAtLoginCheckBox.Name = "_autostartAtLoginCheckBox";
            this._autostartAtLoginCheckBox.Size = new System.Drawing.Size(258, 17);
            this._autostartAtLoginCheckBox.TabIndex = 1;
            this._autostartAtLoginCheckBox.Text = "Autostart at Windows Login (requires restart)";
            this._toolTip.SetToolTip(this._autostartAtLoginCheckBox, "Start Zalroto automatically when you log into Windows.");
            this._autostartAtLoginCheckBox.UseVisualStyleBackColor = true;
            this._autostartAtLoginCheckBox.CheckedChanged += new System.EventHandler(this.AutostartAtLoginCheckBox_CheckedChanged);
            // 
            // _autoStartMinimizedCheckBox
            // 
            this._autoStartMinimizedCheckBox.AutoSize = true;
            this._autoStartMinimizedCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._autoStartMinimizedCheckBox.Location = new System.Drawing.Point(31, 64);
            this._autoStartMinimizedCheckBox.Name = "_autoStartMinimizedCheckBox";
            this._autoStartMinimizedCheckBox.Size = new System.Drawing.Size(171, 17);
            this._autoStartMinimizedCheckBox.TabIndex = 2;
            this._autoStartMinimizedCheckBox.Text = "Minimize when auto-started";
            this._toolTip.SetToolTip(this._autoStartMinimizedCheckBox, "When auto-starting Zalroto at login, start minimized.");
            this._autoStartMinimizedCheckBox.UseVisualStyleBackColor = true;
            this._autoStartMinimizedCheckBox.CheckedChanged += new System.EventHandler(this.AutostartMinimized_CheckChanged);
            // 
            // _collectAnonymousUsageDataCheckBox
            // 
            this._collectAnonymousUsageDataCheckBox.AutoSize = true;
            this._collectAnonymousUsageDataCheckBox.Enabled = false;
            this._collectAnonymousUsageDataCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._collectAnonymousUsageDataCheckBox.Location = new System.Drawing.Point(11, 23);
            this._collectAnonymousUsageDataCheckBox.Name = "_collectAnonymousUsageDataCheckBox";
            this._collectAnonymousUsageDataCheckBox.Size = new System.Drawing.Size(320, 17);
            this._collectAnonymousUsageDataCheckBox.TabIndex = 0;
            this._collectAnonymousUsageDataCheckBox.Text = "Collect anonymous usage data to help improve Zalroto";
            this._toolTip.SetToolTip(this._collectAnonymousUsageDataCheckBox, "Click on \"Learn more\" below for details.");
            this._collectAnonymousUsageDataCheckBox.UseVisualStyleBackColor = true;
            this._collectAnonymousUsageDataCheckBox.Visible = false;
            this._collectAnonymousUsageDataCheckBox.CheckedChanged += new System.EventHandler(this.CollectAnonymousUsageDataCheckBox_CheckedChanged);
            // 
            // _helpImproveZalrotoGroupBox
            // 
            this._helpImproveZalrotoGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._helpImproveZalrotoGroupBox.Enabled = false;
            this._helpImproveZalrotoGroupBox.Controls.Add(this._collectAnonymousUsageDataLabel);
            this._helpImproveZalrotoGroupBox.Controls.Add(this._learnMoreLinkLabel);
            this._helpImproveZalrotoGroupBox.Controls.Add(this._automaticLogUploadCheckBox);
            this._helpImproveZalrotoGroupBox.Controls.Add(this._collectAnonymousUsageDataCheckBox);
            this._helpImproveZalrotoGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._helpImproveZalrotoGroupBox.Location = new System.Drawing.Point(10, 194);
            this._helpImproveZalrotoGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this._helpImproveZalrotoGroupBox.Name = "_helpImproveZalrotoGroupBox";
            this._helpImproveZalrotoGroupBox.Size = new System.Drawing.Size(364, 96);
            this._helpImproveZalrotoGroupBox.TabIndex = 3;
            this._helpImproveZalrotoGroupBox.TabStop = false;
            this._helpImproveZalrotoGroupBox.Text = "Data Usage / Privacy";
            this._helpImproveZalrotoGroupBox.Visible = false;
            // 
            // _learnMoreLinkLabel
            // 
            this._learnMoreLinkLabel.AutoSize = true;
            this._learnMoreLinkLabel.Enabled = false;
            this._learnMoreLinkLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._learnMoreLinkLabel.Location = new System.Drawing.Point(34, 69);
            this._learnMoreLinkLabel.Name = "_learnMoreLinkLabel";
            this._learnMoreLinkLabel.Size = new System.Drawing.Size(64, 13);
            this._learnMoreLinkLabel.TabIndex = 3;
            this._learnMoreLinkLabel.TabStop = true;
            this._learnMoreLinkLabel.Text = "Learn more";
            this._learnMoreLinkLabel.Visible = false;
            this._learnMoreLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LearnMoreLinkLabel_LinkClicked);
            // 
            // _automaticLogUploadCheckBox
            // 
            this._automaticLogUploadCheckBox.AutoSize = true;
            this._automaticLogUploadCheckBox.Enabled = false;
            this._automaticLogUploadCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._automaticLogUploadCheckBox.Location = new System.Drawing.Point(11, 46);
            this._automaticLogUploadCheckBox.Name = "_automaticLogUploadCheckBox";
            this._automaticLogUploadCheckBox.Size = new System.Drawing.Size(281, 17);
            this._automaticLogUploadCheckBox.TabIndex = 2;
            this._automaticLogUploadCheckBox.Text = "Automated periodic log upload (for support only)";
            this._toolTip.SetToolTip(this._automaticLogUploadCheckBox, "Click on \"Learn more\" below for details.");
            this._automaticLogUploadCheckBox.UseVisualStyleBackColor = true;
            this._automaticLogUploadCheckBox.Visible = false;
            this._automaticLogUploadCheckBox.CheckedChanged += new System.EventHandler(this.AutomaticLogUploadCheckBox_CheckedChanged);
            // 
            // _startupGroupBox
            // 
            this._startupGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._startupGroupBox.Controls.Add(this._wiFiDirectButton);
            this._startupGroupBox.Controls.Add(this._autoStartMinimizedCheckBox);
            this._startupGroupBox.Controls.Add(this._startWfdAtStartupCheckBox);
            this._startupGroupBox.Controls.Add(this._startupCheckForUpdatesCheckBox);
            this._startupGroupBox.Controls.Add(this._autostartAtLoginCheckBox);
            this._startupGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._startupGroupBox.Location = new System.Drawing.Point(10, 65);
            this._startupGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this._startupGroupBox.Name = "_startupGroupBox";
            this._startupGroupBox.Size = new System.Drawing.Size(364, 121);
            this._startupGroupBox.TabIndex = 2;
            this._startupGroupBox.TabStop = false;
            this._startupGroupBox.Text = "App Startup";
            // 
            // _wiFiDirectButton
            // 
            this._wiFiDirectButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._wiFiDirectButton.Location = new System.Drawing.Point(265, 85);
            this._wiFiDirectButton.Name = "_wiFiDirectButton";
            this._wiFiDirectButton.Size = new System.Drawing.Size(89, 23);
            this._wiFiDirectButton.TabIndex = 4;
            this._wiFiDirectButton.Text = "Configure...";
            this._toolTip.SetToolTip(this._wiFiDirectButton, "Configure Wi-Fi Direct (mobile hotspot)");
            this._wiFiDirectButton.UseVisualStyleBackColor = true;
            this._wiFiDirectButton.Click += new System.EventHandler(this.ConfigureWiFiDirectButton_Click);
            // 
            // _startWfdAtStartupCheckBox
            // 
            this._startWfdAtStartupCheckBox.AutoSize = true;
            this._startWfdAtStartupCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._startWfdAtStartupCheckBox.Location = new System.Drawing.Point(11, 89);
            this._startWfdAtStartupCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this._startWfdAtStartupCheckBox.Name = "_startWfdAtStartupCheckBox";
            this._startWfdAtStartupCheckBox.Size = new System.Drawing.Size(234, 17);
            this._startWfdAtStartupCheckBox.TabIndex = 3;
            this._startWfdAtStartupCheckBox.Text = "Start Wi-Fi Direct (hotspot) automatically";
            this._toolTip.SetToolTip(this._startWfdAtStartupCheckBox, "Start Wi-Fi direct automatically at app startup.");
            this._startWfdAtStartupCheckBox.UseVisualStyleBackColor = true;
            this._startWfdAtStartupCheckBox.CheckedChanged += new System.EventHandler(this.StartWfdAtStartupCheckBox_CheckedChanged);
            // 
            // _startupCheckForUpdatesCheckBox
            // 
            this._startupCheckForUpdatesCheckBox.AutoSize = true;
            this._startupCheckForUpdatesCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._startupCheckForUpdatesCheckBox.Location = new System.Drawing.Point(11, 21);
            this._startupCheckForUpdatesCheckBox.Name = "_startupCheckForUpdatesCheckBox";
            this._startupCheckForUpdatesCheckBox.Size = new System.Drawing.Size(120, 17);
            this._startupCheckForUpdatesCheckBox.TabIndex = 0;
            this._startupCheckForUpdatesCheckBox.Text = "Check for updates";
            this._toolTip.SetToolTip(this._startupCheckForUpdatesCheckBox, "Automatically check for software updates (once per day) at app startup.");
            this._startupCheckForUpdatesCheckBox.UseVisualStyleBackColor = true;
            this._startupCheckForUpdatesCheckBox.CheckedChanged += new System.EventHandler(this.CheckForUpdatesCheckBox_CheckedChanged);
            // 
            // _rememberResolutionsCheckbox
            // 
            this._rememberResolutionsCheckbox.AutoSize = true;
            this._rememberResolutionsCheckbox.Location = new System.Drawing.Point(12, 13);
            this._rememberResolutionsCheckbox.Margin = new System.Windows.Forms.Padding(2);
            this._rememberResolutionsCheckbox.Name = "_rememberResolutionsCheckbox";
            this._rememberResolutionsCheckbox.Size = new System.Drawing.Size(141, 17);
            this._rememberResolutionsCheckbox.TabIndex = 0;
            this._rememberResolutionsCheckbox.Text = "Remember resolutions";
            this._toolTip.SetToolTip(this._rememberResolutionsCheckbox, "When enabled, Zalroto saves your display sizes and positions between sessions.");
            this._rememberResolutionsCheckbox.UseVisualStyleBackColor = true;
            this._rememberResolutionsCheckbox.CheckedChanged += new System.EventHandler(this.RememberResolutionsCheckbox_CheckedChanged);
            // 
            // _hideWhenMinimizedCheckBox
            // 
            this._hideWhenMinimizedCheckBox.AutoSize = true;
            this._hideWhenMinimizedCheckBox.Location = new System.Drawing.Point(12, 39);
            this._hideWhenMinimizedCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this._hideWhenMinimizedCheckBox.Name = "_hideWhenMinimizedCheckBox";
            this._hideWhenMinimizedCheckBox.Size = new System.Drawing.Size(137, 17);
            this._hideWhenMinimizedCheckBox.TabIndex = 1;
            this._hideWhenMinimizedCheckBox.Text = "Hide when minimized";
            this._toolTip.SetToolTip(this._hideWhenMinimizedCheckBox, "When minimized, Zalroto will appear as an icon in the notification area, instead" +
        " of on the taskbar.");
            this._hideWhenMinimizedCheckBox.UseVisualStyleBackColor = true;
            this._hideWhenMinimizedCheckBox.CheckedChanged += new System.EventHandler(this.HideWhenMinimized_CheckedChanged);
            // 
            // _collectAnonymousUsageDataLabel
            // 
            this._collectAnonymousUsageDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._collectAnonymousUsageDataLabel.AutoSize = true;
            this._collectAnonymousUsageDataLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._collectAnonymousUsageDataLabel.Location = new System.Drawing.Point(11, 25);
            this._collectAnonymousUsageDataLabel.Name = "_collectAnonymousUsageDataLabel";
            this._collectAnonymousUsageDataLabel.Size = new System.Drawing.Size(324, 13);
            this._collectAnonymousUsageDataLabel.TabIndex = 1;
            this._collectAnonymousUsageDataLabel.Text = "Anonymous usage data is collected to help improve Zalroto";
            // 
            // Ppg1General
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._hideWhenMinimizedCheckBox);
            this.Controls.Add(this._rememberResolutionsCheckbox);
            this.Controls.Add(this._startupGroupBox);
            this.Controls.Add(this._helpImproveZalrotoGroupBox);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ppg1General";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(384, 300);
            this._startupGroupBox.ResumeLayout(false);
            this._startupGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
