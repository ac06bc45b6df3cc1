/*
 * Shows the connection settings page: two on-connect checkboxes, a button that opens the Wi-Fi
 * Direct dialog, and a checked list of USB headsets reported by the agent API as JSON. The
 * constructor loads current values from Program.Config and the device list. The change handlers
 * only raise the Modified flag, which the hosting dialog watches through ModifiedChanged. OnApply
 * later writes the checkbox values back to Program.Config, sends each device's checked state to
 * the API, and clears the flag.
 */
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Forms.WiFiDirect;
using Zalroto.Agent.Properties;
using Zalroto.Common.Interop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalroto.Agent.Forms.Options
{
    public class Ppg2Connection : UserControl, IPropertyPage
    {
        /// <summary>
        /// Backing field for Modified. It is set by the change handlers and cleared only by
        /// OnApply.
        /// </summary>
        private bool _modified;
        private IContainer components;
        private OpenFileDialog _openFileDialog;
        private ToolTip _toolTip;
        private TableLayoutPanel _tableLayoutPanel;
        private GroupBox _usbWiredModeGroupBox;
        private Label _usbWiredModeBlurbLabel;
        private PictureBox _usbWiredModePictureBox;
        private Label _usbWiredModeStatusLabel;
        private Button _onConnectionDefaultsButton;
        private Label _connectedDevicesLabel;
        private CheckedListBox _connectedDevicesCheckedListBox;
        private GroupBox _onConnectionGroupBox;
        private CheckBox _dimScreensOnConnectCheckBox;
        private CheckBox _minimizeOnConnectCheckBox;
        private GroupBox _wiFiDirectGroupBox;
        private Label _wiFiDirectBlurbLabel;
        private PictureBox _wiFiDirectPictureBox;
        private Button _configureWiFiDirectButton;
        private LinkLabel _usbWiredModeLearnMoreLinkLabel;

        public Ppg2Connection()
        {
            // Must run first. It creates every control and wires the change handlers, so the
            // assignments below can raise CheckedChanged and set Modified, which the last line
            // clears: loading is no edit.
            InitializeComponent();

            // Scaled bitmaps and icons
            _usbWiredModePictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg2Connection_Usb, _usbWiredModePictureBox.Size);

            // Initialize config-driven UI
            _dimScreensOnConnectCheckBox.Checked = Program.Config.DimScreensOnConnect;
            _minimizeOnConnectCheckBox.Checked = Program.Config.MinimizeUponConnect;

            // Clears the designer's placeholder strings, so afterwards the list holds only
            // AdbDevice items, which OnApply depends on.
            PopulateAdbDeviceCheckedListBox();
            Modified = false;
        }

        public event EventHandler ModifiedChanged;

        /// <summary>
        /// ModifiedChanged fires only on a real transition, so setting true repeatedly while
        /// editing raises the event once.
        /// </summary>
        public bool Modified
        {
            get => _modified;
            private set
            {
                if( _modified != value )
                {
                    _modified = value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Always returns true. Config properties are written only when they differ from the
        /// checkbox, so unchanged settings are not reassigned.
        /// </summary>
        public bool OnApply()
        {
            if( Program.Config.DimScreensOnConnect != _dimScreensOnConnectCheckBox.Checked )
            {
                Program.Config.DimScreensOnConnect = _dimScreensOnConnectCheckBox.Checked;
            }

            if( Program.Config.MinimizeUponConnect != _minimizeOnConnectCheckBox.Checked )
            {
                Program.Config.MinimizeUponConnect = _minimizeOnConnectCheckBox.Checked;
            }

            // When the adb path check fails, device selections are not sent, but the checkbox
            // settings above are still saved.
            if( ZalrotoAgentApi.IsAdbExePathValid() )
            {
                for( int i = 0; i < _connectedDevicesCheckedListBox.Items.Count; i++ )
                {
                    // The cast holds because PopulateAdbDeviceCheckedListBox fills the list only
                    // with AdbDevice. The checked state is read at apply time, not from
                    // AdbDevice.Selected.
                    ZalrotoAgentApi.SelectAdbDevice(
                        ( (AdbDevice)_connectedDevicesCheckedListBox.Items[i] ).Name,
                        _connectedDevicesCheckedListBox.GetItemChecked(i)
                    );
                }
            }

            Modified = false;

            return true;
        }

        private void DimScreensOnConnectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void MinimizeOnConnectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void OnConnectionDefaultsButton_Click(object sender, EventArgs e)
        {
            _dimScreensOnConnectCheckBox.Checked = true;
            _minimizeOnConnectCheckBox.Checked = false;

            // Set explicitly because assigning Checked raises no CheckedChanged when the box
            // already holds that value. Defaults still count as an edit.
            Modified = true;
        }

        private void ConfigureWiFiDirectButton_Click(object sender, EventArgs e)
        {
            ZalrotoAgentApi.TrackEvent("wifiDirect", null);

            // Open Wi-Fi Direct config dialog
            using( WifiDirectForm wfdForm = new WifiDirectForm(FindForm()) )
                wfdForm.ShowDialog();
        }

        private void ConnectedDevicesCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the new state is stored, but only the flag is needed here.
            Modified = true;
        }

        private void LearnMoreLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Open link in user's default browser or the in-app fallback
            Uri uri = new Uri("https://help.example/article/24-usb-wired-mode-beta");
            DialogResult dlgResult = DialogResult.None;

            // Tries the system shell first. If that fails, it shows the fallback dialog. Choosing
            // Retry repeats the shell attempt, and any other result ends the loop.
            while( !Program.ShellOpenUri(uri) )
            {
                using( BrowserLinkForm dlg = new BrowserLinkForm(FindForm(), uri) )
                    dlgResult = dlg.ShowDialog();

                if( dlgResult != DialogResult.Retry )
                    break;
            }
        }

        /// <summary>
        /// Re-renders the USB icon for the new DPI, because the bitmap was rasterized at a fixed
        /// pixel size.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            _usbWiredModePictureBox.Image?.Dispose();
            _usbWiredModePictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg2Connection_Usb, _usbWiredModePictureBox.Size);
        }

        /// <summary>
        /// Uses the smaller side, so the result is square. For example, a 48x48 logical box at 150%
        /// scaling gives 72x72 pixels, and the Icon constructor picks the closest image the icon
        /// contains.
        /// </summary>
        private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
        {
            int adjustedWidth = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
            using( icon )
            using( Icon iconScaled = new Icon(icon, adjustedWidth, adjustedWidth) )
                return iconScaled.ToBitmap();
        }

        private void PopulateAdbDeviceCheckedListBox()
        {
            // A JSON "null" deserializes to null and is replaced by an empty list. Each entry must
            // have "Name" and "Selected" keys, or the lookups below throw KeyNotFoundException.
            var adbDevices = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(ZalrotoAgentApi.GetAdbDevicesJson()) ?? new List<Dictionary<string, string>>();

            _connectedDevicesCheckedListBox.Items.Clear();
            // With no devices, the list is hidden and the status label explains why. The message
            // depends on whether the adb path is valid.
            if( adbDevices.Count == 0 )
            {
                _connectedDevicesLabel.Visible = false;
                _connectedDevicesCheckedListBox.Visible = false;
                _usbWiredModeStatusLabel.Visible = true;

                if( ZalrotoAgentApi.IsAdbExePathValid() )
                {
                    _usbWiredModeStatusLabel.ForeColor = SystemColors.ControlText;
                    _usbWiredModeStatusLabel.Text = "No Development-Mode-enabled headset detected. Please connect via USB for wired mode.";
                }
                else
                {
                    _usbWiredModeStatusLabel.ForeColor = Color.DarkRed;
                    _usbWiredModeStatusLabel.Text = "❗ adb.exe is not found in the directory. Please reinstall zalroto.";
                }
            }
            else
            {
                _connectedDevicesLabel.Visible = true;
                _connectedDevicesCheckedListBox.Visible = true;
                _usbWiredModeStatusLabel.Visible = false;

                foreach( var adbDevice in adbDevices )
                {
                    string name = adbDevice["Name"];
                    // The comparison is case-sensitive, so only the exact text "true" selects a
                    // device. For example, "True" leaves it unchecked.
                    bool selected = adbDevice["Selected"] == "true";
                    _connectedDevicesCheckedListBox.Items.Add(
                        new AdbDevice(name, selected),
                        selected ? CheckState.Checked : CheckState.Unchecked
                    );
                }
            }
        }

        /// <summary>
        /// Immutable snapshot of one device as reported when the list was filled. Selected does not
        /// follow later checkbox changes.
        /// </summary>
        sealed public class AdbDevice
        {
            public AdbDevice(string name, bool selected)
            {
                Name = name;
                Selected = selected;
            }

            public string Name { get; }

            public bool Selected { get; }

            /// <summary>
            /// Picks one of two format resources by Selected and inserts Name. The checked list box
            /// shows this text for each item.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    Selected
                        ? Resources.DlgOptions_PpgConnection_AdbDeviceSelected_f
                        : Resources.DlgOptions_PpgConnection_AdbDevice_f,
                    Name
                );
            }
        }

        #region Component Designer generated code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip. Child controls are disposed through base.Dispose.
            if( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _openFileDialog = new System.Windows.Forms.OpenFileDialog();
            _toolTip = new System.Windows.Forms.ToolTip(components);
            _dimScreensOnConnectCheckBox = new System.Windows.Forms.CheckBox();
            _minimizeOnConnectCheckBox = new System.Windows.Forms.CheckBox();
            _onConnectionDefaultsButton = new System.Windows.Forms.Button();
            _configureWiFiDirectButton = new System.Windows.Forms.Button();
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _onConnectionGroupBox = new System.Windows.Forms.GroupBox();
            _usbWiredModeGroupBox = new System.Windows.Forms.GroupBox();
            _usbWiredModeLearnMoreLinkLabel = new System.Windows.Forms.LinkLabel();
            _usbWiredModeBlurbLabel = new System.Windows.Forms.Label();
            _usbWiredModePictureBox = new System.Windows.Forms.PictureBox();
            _usbWiredModeStatusLabel = new System.Windows.Forms.Label();
            _connectedDevicesLabel = new System.Windows.Forms.Label();
            _connectedDevicesCheckedListBox = new System.Windows.Forms.CheckedListBox();
            _wiFiDirectGroupBox = new System.Windows.Forms.GroupBox();
            _wiFiDirectBlurbLabel = new System.Windows.Forms.Label();
            _wiFiDirectPictureBox = new System.Windows.Forms.PictureBox();
            _tableLayoutPanel.SuspendLayout();
            _onConnectionGroupBox.SuspendLayout();
            _usbWiredModeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_usbWiredModePictureBox)).BeginInit();
            _wiFiDirectGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_wiFiDirectPictureBox)).BeginInit();
            SuspendLayout();
            // 
            // _openFileDialog
            // 
            _openFileDialog.DefaultExt = "exe";
            _openFileDialog.FileName = "adb.exe";
            _openFileDialog.Filter = "ADB binary (*adb.exe)|*adb.exe";
            _openFileDialog.RestoreDirectory = true;
            _openFileDialog.Title = "Zalroto - Locate the adb.exe file";
            // 
            // _dimScreensOnConnectCheckBox
            // 
            _dimScreensOnConnectCheckBox.AutoSize = true;
            _dimScreensOnConnectCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _dimScreensOnConnectCheckBox.Location = new System.Drawing.Point(11, 23);
            _dimScreensOnConnectCheckBox.Name = "_dimScreensOnConnectCheckBox";
            _dimScreensOnConnectCheckBox.Size = new System.Drawing.Size(87, 17);
            _dimScreensOnConnectCheckBox.TabIndex = 0;
            _dimScreensOnConnectCheckBox.Text = "Dim screens";
            _toolTip.SetToolTip(_dimScreensOnConnectCheckBox, "Automatically dim/restore your physical screens when you connect/disconnect from VR.");
            _dimScreensOnConnectCheckBox.UseVisualStyleBackColor = true;
            _dimScreensOnConnectCheckBox.CheckedChanged += DimScreensOnConnectionCheckBox_CheckedChanged;
            // 
            // _minimizeOnConnectCheckBox
            // 
            _minimizeOnConnectCheckBox.AutoSize = true;
            _minimizeOnConnectCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _minimizeOnConnectCheckBox.Location = new System.Drawing.Point(123, 23);
            _minimizeOnConnectCheckBox.Name = "_minimizeOnConnectCheckBox";
            _minimizeOnConnectCheckBox.Size = new System.Drawing.Size(160, 17);
            _minimizeOnConnectCheckBox.TabIndex = 1;
            _minimizeOnConnectCheckBox.Text = "Minimize the app window";
            _toolTip.SetToolTip(_minimizeOnConnectCheckBox, "Automatically minimize this app when you connect to VR.");
            _minimizeOnConnectCheckBox.UseVisualStyleBackColor = true;
            _minimizeOnConnectCheckBox.CheckedChanged += MinimizeOnConnectionCheckBox_CheckedChanged;
            // 
            // _onConnectionDefaultsButton
            // 
            _onConnectionDefaultsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _onConnectionDefaultsButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _onConnectionDefaultsButton.Location = new System.Drawing.Point(318, 19);
            _onConnectionDefaultsButton.Name = "_onConnectionDefaultsButton";
            _onConnectionDefaultsButton.Size = new System.Drawing.Size(71, 23);
            _onConnectionDefaultsButton.TabIndex = 2;
            _onConnectionDefaultsButton.Text = "Defaults";
            _toolTip.SetToolTip(_onConnectionDefaultsButton, "Resets settings to default values.");
            _onConnectionDefaultsButton.UseVisualStyleBackColor = true;
            _onConnectionDefaultsButton.Click += OnConnectionDefaultsButton_Click;
            // 
            // _configureWiFiDirectButton
            // 
            _configureWiFiDirectButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _configureWiFiDirectButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _configureWiFiDirectButton.Location = new System.Drawing.Point(294, 64);
            _configureWiFiDirectButton.Name = "_configureWiFiDirectButton";
            _configureWiFiDirectButton.Size = new System.Drawing.Size(95, 23);
            _configureWiFiDirectButton.TabIndex = 1;
            _configureWiFiDirectButton.Text = "Configure...";
            _toolTip.SetToolTip(_configureWiFiDirectButton, "Configure Wi-Fi Direct (mobile hotspot)");
            _configureWiFiDirectButton.UseVisualStyleBackColor = true;
            _configureWiFiDirectButton.Click += ConfigureWiFiDirectButton_Click;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_onConnectionGroupBox, 0, 0);
            _tableLayoutPanel.Controls.Add(_usbWiredModeGroupBox, 0, 2);
            _tableLayoutPanel.Controls.Add(_wiFiDirectGroupBox, 0, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(397, 322);
            _tableLayoutPanel.TabIndex = 3;
            // 
            // _onConnectionGroupBox
            // 
            _onConnectionGroupBox.Controls.Add(_dimScreensOnConnectCheckBox);
            _onConnectionGroupBox.Controls.Add(_minimizeOnConnectCheckBox);
            _onConnectionGroupBox.Controls.Add(_onConnectionDefaultsButton);
            _onConnectionGroupBox.Dock = DockStyle.Fill;
            _onConnectionGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _onConnectionGroupBox.Location = new System.Drawing.Point(0, 0);
            _onConnectionGroupBox.Margin = new Padding(0, 0, 0, 5);
            _onConnectionGroupBox.Name = "_onConnectionGroupBox";
            _onConnectionGroupBox.Size = new System.Drawing.Size(397, 50);
            _onConnectionGroupBox.TabIndex = 0;
            _onConnectionGroupBox.TabStop = false;
            _onConnectionGroupBox.Text = "On connection to VR";
            // 
            // _usbWiredModeGroupBox
            // 
            _usbWiredModeGroupBox.Controls.Add(_usbWiredModeLearnMoreLinkLabel);
            _usbWiredModeGroupBox.Controls.Add(_usbWiredModeBlurbLabel);
            _usbWiredModeGroupBox.Controls.Add(_usbWiredModePictureBox);
            _usbWiredModeGroupBox.Controls.Add(_usbWiredModeStatusLabel);
            _usbWiredModeGroupBox.Controls.Add(_connectedDevicesLabel);
            _usbWiredModeGroupBox.Controls.Add(_connectedDevicesCheckedListBox);
            _usbWiredModeGroupBox.Dock = DockStyle.Fill;
            _usbWiredModeGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _usbWiredModeGroupBox.Location = new System.Drawing.Point(0, 166);
            _usbWiredModeGroupBox.Margin = new Padding(0, 5, 0, 0);
            _usbWiredModeGroupBox.Name = "_usbWiredModeGroupBox";
            _usbWiredModeGroupBox.Size = new System.Drawing.Size(397, 156);
            _usbWiredModeGroupBox.TabIndex = 2;
            _usbWiredModeGroupBox.TabStop = false;
            _usbWiredModeGroupBox.Text = "USB Wired Mode (BETA)";
            // 
            // _usbWiredModeLearnMoreLinkLabel
            // 
            _usbWiredModeLearnMoreLinkLabel.AutoSize = true;
            _usbWiredModeLearnMoreLinkLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _usbWiredModeLearnMoreLinkLabel.Location = new System.Drawing.Point(16, 127);
            _usbWiredModeLearnMoreLinkLabel.Name = "_usbWiredModeLearnMoreLinkLabel";
            _usbWiredModeLearnMoreLinkLabel.Size = new System.Drawing.Size(64, 13);
            _usbWiredModeLearnMoreLinkLabel.TabIndex = 4;
            _usbWiredModeLearnMoreLinkLabel.TabStop = true;
            _usbWiredModeLearnMoreLinkLabel.Text = "Learn more";
            _usbWiredModeLearnMoreLinkLabel.LinkClicked += LearnMoreLinkLabel_LinkClicked;
            // 
            // _usbWiredModeBlurbLabel
            // 
            _usbWiredModeBlurbLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _usbWiredModeBlurbLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _usbWiredModeBlurbLabel.Location = new System.Drawing.Point(65, 21);
            _usbWiredModeBlurbLabel.Name = "_usbWiredModeBlurbLabel";
            _usbWiredModeBlurbLabel.Size = new System.Drawing.Size(324, 48);
            _usbWiredModeBlurbLabel.TabIndex = 0;
            _usbWiredModeBlurbLabel.Text = "Stream the contents of your virtual displays over a wired USB connection.";
            _usbWiredModeBlurbLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _usbWiredModePictureBox
            // 
            _usbWiredModePictureBox.Location = new System.Drawing.Point(11, 21);
            _usbWiredModePictureBox.Name = "_usbWiredModePictureBox";
            _usbWiredModePictureBox.Size = new System.Drawing.Size(48, 48);
            _usbWiredModePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _usbWiredModePictureBox.TabIndex = 34;
            _usbWiredModePictureBox.TabStop = false;
            // 
            // _usbWiredModeStatusLabel
            // 
            _usbWiredModeStatusLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _usbWiredModeStatusLabel.BackColor = Color.Transparent;
            _usbWiredModeStatusLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _usbWiredModeStatusLabel.Location = new System.Drawing.Point(10, 74);
            _usbWiredModeStatusLabel.Name = "_usbWiredModeStatusLabel";
            _usbWiredModeStatusLabel.Size = new System.Drawing.Size(377, 53);
            _usbWiredModeStatusLabel.TabIndex = 3;
            _usbWiredModeStatusLabel.Text = "No Development-Mode-enabled headset detected. Please connect via USB for wired mode.";
            _usbWiredModeStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _connectedDevicesLabel
            // 
            _connectedDevicesLabel.AutoSize = true;
            _connectedDevicesLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _connectedDevicesLabel.Location = new System.Drawing.Point(10, 74);
            _connectedDevicesLabel.Name = "_connectedDevicesLabel";
            _connectedDevicesLabel.Size = new System.Drawing.Size(106, 13);
            _connectedDevicesLabel.TabIndex = 4;
            _connectedDevicesLabel.Text = "Connected devices:";
            // 
            // _connectedDevicesCheckedListBox
            // 
            _connectedDevicesCheckedListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _connectedDevicesCheckedListBox.FormattingEnabled = true;
            _connectedDevicesCheckedListBox.IntegralHeight = false;
            _connectedDevicesCheckedListBox.Items.AddRange(new object[] {
            "09031FDD40047N",
            "1C161FDF600KTM",
            "4D45LVBQYLB6T4TC",
            "YT9102N05S"});
            _connectedDevicesCheckedListBox.Location = new System.Drawing.Point(123, 72);
            _connectedDevicesCheckedListBox.Name = "_connectedDevicesCheckedListBox";
            _connectedDevicesCheckedListBox.Size = new System.Drawing.Size(264, 72);
            _connectedDevicesCheckedListBox.TabIndex = 2;
            _connectedDevicesCheckedListBox.ItemCheck += ConnectedDevicesCheckedListBox_ItemCheck;
            // 
            // _wiFiDirectGroupBox
            // 
            _wiFiDirectGroupBox.Controls.Add(_configureWiFiDirectButton);
            _wiFiDirectGroupBox.Controls.Add(_wiFiDirectBlurbLabel);
            _wiFiDirectGroupBox.Controls.Add(_wiFiDirectPictureBox);
            _wiFiDirectGroupBox.Dock = DockStyle.Fill;
            _wiFiDirectGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _wiFiDirectGroupBox.Location = new System.Drawing.Point(0, 60);
            _wiFiDirectGroupBox.Margin = new Padding(0, 5, 0, 5);
            _wiFiDirectGroupBox.Name = "_wiFiDirectGroupBox";
            _wiFiDirectGroupBox.Size = new System.Drawing.Size(397, 96);
            _wiFiDirectGroupBox.TabIndex = 1;
            _wiFiDirectGroupBox.TabStop = false;
            _wiFiDirectGroupBox.Text = "Wi-Fi Direct (hotspot)";
            // 
            // _wiFiDirectBlurbLabel
            // 
            _wiFiDirectBlurbLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _wiFiDirectBlurbLabel.AutoEllipsis = true;
            _wiFiDirectBlurbLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            _wiFiDirectBlurbLabel.ForeColor = SystemColors.ControlText;
            _wiFiDirectBlurbLabel.Location = new System.Drawing.Point(65, 21);
            _wiFiDirectBlurbLabel.Name = "_wiFiDirectBlurbLabel";
            _wiFiDirectBlurbLabel.Size = new System.Drawing.Size(324, 48);
            _wiFiDirectBlurbLabel.TabIndex = 0;
            _wiFiDirectBlurbLabel.Text = "Wi-Fi Direct is a connection that allows for peer-to-peer communication between your VR headset and this computer.";
            _wiFiDirectBlurbLabel.TextAlign = ContentAlignment.MiddleLeft;
            _wiFiDirectBlurbLabel.UseMnemonic = false;
            // 
            // _wiFiDirectPictureBox
            // 
            _wiFiDirectPictureBox.Image = Resources.img_wfd_logo;
            _wiFiDirectPictureBox.Location = new System.Drawing.Point(11, 21);
            _wiFiDirectPictureBox.Name = "_wiFiDirectPictureBox";
            _wiFiDirectPictureBox.Size = new System.Drawing.Size(48, 48);
            _wiFiDirectPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _wiFiDirectPictureBox.TabIndex = 20;
            _wiFiDirectPictureBox.TabStop = false;
            // 
            // Ppg2Connection
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(_tableLayoutPanel);
            Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Margin = new Padding(0);
            Name = "Ppg2Connection";
            Padding = new Padding(10);
            Size = new System.Drawing.Size(417, 342);
            _tableLayoutPanel.ResumeLayout(false);
            _onConnectionGroupBox.ResumeLayout(false);
            _onConnectionGroupBox.PerformLayout();
            _usbWiredModeGroupBox.ResumeLayout(false);
            _usbWiredModeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_usbWiredModePictureBox)).EndInit();
            _wiFiDirectGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_wiFiDirectPictureBox)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
