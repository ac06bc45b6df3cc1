/*
 * Packs the app's logs into an archive on a worker thread, then shows the result. The form moves
 * through the FormMode states Initial, Compressing, and then Failed or Succeeded. Form_Load shows
 * the waiting layout and starts a one-shot timer. Its tick runs ZalrotoAgentApi.ZipLogFiles off
 * the UI thread, puts the returned path in the read-only text box and picks the final mode. Every
 * visible change goes through SetMode and UpdateControlStates; after success, the copy and open
 * buttons act on the text box's path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using Zalroto.Agent.Properties;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.LogZip
{
    internal sealed class LogZipForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// One-shot delay between Load and the start of compression; the tick handler stops it
        /// before doing any work.
        /// </summary>
        private readonly System.Windows.Forms.Timer _startCompressTimer;
        private FormMode _formMode;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.PictureBox _logoPictureBox;
        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.TextBox _pathTextBox;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _openButton;
        private System.Windows.Forms.Button _dismissButton;
        private System.Windows.Forms.ImageList _copyBtnImageList;
        private System.Windows.Forms.ImageList _openBtnImageList;
        private System.Windows.Forms.ToolTip _toolTip;

        public LogZipForm(System.Windows.Forms.Form owner)
        {
            Owner = owner;

            InitializeComponent();

            // The logo is drawn from the icon at device pixel size instead of being stretched by
            // the picture box; OnDpiChangedAfterParent repeats this when the DPI changes.
            _logoPictureBox.Image = GetScaledBitmap(Resources.Ico_Zalroto_Logo, _logoPictureBox.Size);

            _copyBtnImageList.Images.Add(Resources.btn_copy_normal);
            _copyBtnImageList.Images.Add(Resources.btn_copy_hover);
            _copyBtnImageList.Images.Add(Resources.btn_copy_disabled);
            // Image order is fixed: 0 is normal, 1 is hover and 2 is disabled, and the mouse and
            // EnabledChanged handlers pick images by these indices. The open button's list has no
            // disabled image.
            _copyButton.ImageIndex = 0;

            _openBtnImageList.Images.Add(Resources.folder_normal);
            _openBtnImageList.Images.Add(Resources.folder_hover);
            _openButton.ImageIndex = 0;

            // InitializeComponent already creates the container, so this only guards. Registering
            // the timer with it lets Dispose release the timer together with the image lists and
            // tooltip.
            if (components == null) components = new System.ComponentModel.Container();
            _startCompressTimer = new System.Windows.Forms.Timer(components) { Interval = 750 };
            _startCompressTimer.Tick += OnTimerTick;
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Start the compression after our window has "gotten settled"
            SetMode(FormMode.Initial);
            _startCompressTimer.Start();
        }

        private async void OnTimerTick(object sender, EventArgs e)
        {
            // Stopped first so the 750 ms interval cannot fire again while the awaited compression
            // is still running.
            _startCompressTimer.Stop();

            SetMode(FormMode.Compressing);

            var zipOutputFile = string.Empty;

            Trace.WriteLine("Calling ZalrotoAgentApi.ZipLogFiles", "DEBUG");
            // The lambda captures zipOutputFile, so the path written through the ref parameter on
            // the thread-pool thread can be read here after the await returns to the UI thread.
            var result = await Task.Run(() => ZalrotoAgentApi.ZipLogFiles(ref zipOutputFile));

            _pathTextBox.Text = zipOutputFile;

            // A zero return code alone is not accepted: if no file exists at the reported path,
            // the result is forced to failure.
            if (!System.IO.File.Exists(_pathTextBox.Text)) result = -1;

            SetMode(result == 0 ? FormMode.Succeeded : FormMode.Failed);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (sender == _copyButton)
            {
                System.Windows.Forms.Clipboard.SetText(_pathTextBox.Text);
                // Clears the selection that entering Succeeded made with SelectAll.
                _pathTextBox.SelectionLength = 0;
            }
            else if (sender == _openButton)
            {
                // Explorer's /select switch opens the containing folder with the archive
                // highlighted; the quotes keep a path with spaces as one argument.
                Process.Start("explorer.exe", "/select,\"" + _pathTextBox.Text + "\"");
            }
        }

        private void Button_MouseEnter(object sender, EventArgs e)
        {
            if (sender == _copyButton)
            {
                _copyButton.ImageIndex = 1;
            }
            else if (sender == _openButton)
            {
                _openButton.ImageIndex = 1;
            }
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (sender == _copyButton)
            {
                _copyButton.ImageIndex = 0;
            }
            else if (sender == _openButton)
            {
                _openButton.ImageIndex = 0;
            }
        }

        private void Button_EnabledChanged(object sender, EventArgs e)
        {
            if (sender == _copyButton)
            {
                // Handle copy button image index just in case EnabledChanged happens while mouse is hovering
                _copyButton.ImageIndex = _copyButton.Enabled ? 0 : 2;
            }
        }

        private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Once compression has succeeded, the dialog reports OK however it is closed,
            // including the title bar close box, which would otherwise give Cancel.
            if (_formMode == FormMode.Succeeded && DialogResult != System.Windows.Forms.DialogResult.OK)
                DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            _logoPictureBox.Image?.Dispose();
            _logoPictureBox.Image = GetScaledBitmap(Resources.Ico_Zalroto_Logo, _logoPictureBox.Size);
        }

        private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
        {
            // Uses the smaller side so the icon stays square. For example, the 64 by 64 logical
            // box at 144 DPI gives LogicalToDeviceUnits(64) = 96, so a 96 pixel image is
            // requested.
            var deviceLength = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
            using (icon)
            using (var scaledIcon = new Icon(icon, new Size(deviceLength, deviceLength)))
            {
                return scaledIcon.ToBitmap();
            }
        }

        private void SetMode(FormMode newMode)
        {
            // Computed before _formMode is overwritten, so focus moves to the open button only on
            // the transition into Succeeded.
            var logHasFinished = _formMode != FormMode.Succeeded && newMode == FormMode.Succeeded;

            _formMode = newMode;

            UpdateControlStates();

            if (logHasFinished)
            {
                ActiveControl = _openButton;
            }
        }

        private void UpdateControlStates()
        {
            switch (_formMode)
            {
                case FormMode.Initial:
                    _messageLabel.ForeColor = SystemColors.ControlText;
                    _messageLabel.Text = Resources.DlgLogZip_Status_CompressingPleaseWait;
                    _progressBar.Visible = true;
                    _pathTextBox.Text = string.Empty;
                    _pathTextBox.Visible = false;
                    _copyButton.Visible = false;
                    _openButton.Visible = false;
                    // The dismiss button stays disabled until a result is known, so it cannot
                    // close the dialog mid-compression. Failed later switches it to Cancel, while
                    // Succeeded keeps OK.
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _dismissButton.Enabled = false;
                    _dismissButton.Text = Resources.General_ButtonText_Close;
                    break;
                case FormMode.Compressing:
                    break;
                case FormMode.Failed:
                    _messageLabel.ForeColor = Color.Red;
                    _messageLabel.Text = Resources.DlgLogZip_Status_CompressFailed;
                    // Halts the marquee by switching to continuous style at zero speed, so the bar
                    // stays visible but still.
                    _progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                    _progressBar.MarqueeAnimationSpeed = 0;
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _dismissButton.Enabled = true;
                    _dismissButton.Text = Resources.General_ButtonText_Cancel;
                    break;
                case FormMode.Succeeded:
                    _messageLabel.Text = Resources.DlgLogZip_Status_CompressSuccessful;
                    _progressBar.Visible = false;
                    _pathTextBox.Visible = true;
                    _pathTextBox.SelectAll();
                    _copyButton.Visible = true;
                    _openButton.Visible = true;
                    _dismissButton.Enabled = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(_formMode), _formMode, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the timer, both image lists and the tooltip
            // registered with it.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._logoPictureBox = new System.Windows.Forms.PictureBox();
            this._messageLabel = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._pathTextBox = new System.Windows.Forms.TextBox();
            this._copyButton = new System.Windows.Forms.Button();
            this._openButton = new System.Windows.Forms.Button();
            this._copyBtnImageList = new System.Windows.Forms.ImageList(this.components);
            this._openBtnImageList = new System.Windows.Forms.ImageList(this.components);
            this._dismissButton = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _logoPictureBox
            // 
            this._logoPictureBox.Location = new System.Drawing.Point(11, 11);
            this._logoPictureBox.Name = "_logoPictureBox";
            this._logoPictureBox.Size = new System.Drawing.Size(64, 64);
            this._logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._logoPictureBox.TabIndex = 0;
            this._logoPictureBox.TabStop = false;
            // 
            // _messageLabel
            // 
            this._messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._messageLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._messageLabel.Location = new System.Drawing.Point(90, 11);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.Size = new System.Drawing.Size(310, 64);
            this._messageLabel.TabIndex = 1;
            this._messageLabel.Text = "Please wait while your logs are being compressed.";
            this._messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._progressBar.Location = new System.Drawing.Point(90, 94);
            this._progressBar.MarqueeAnimationSpeed = 1;
            this._progressBar.Maximum = 30;
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(308, 13);
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this._progressBar.TabIndex = 2;
            // 
            // _pathTextBox
            // 
            this._pathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._pathTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this._pathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._pathTextBox.Location = new System.Drawing.Point(90, 94);
            this._pathTextBox.Name = "_pathTextBox";
            this._pathTextBox.ReadOnly = true;
            this._pathTextBox.Size = new System.Drawing.Size(254, 15);
            this._pathTextBox.TabIndex = 3;
            this._pathTextBox.Text = "<--zip file path (selectable/copyable)-->";
            this._toolTip.SetToolTip(this._pathTextBox, "Path of the created ZIP archive");
            // 
            // _copyButton
            // 
            this._copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._copyButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._copyButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this._copyButton.FlatAppearance.BorderSize = 0;
            this._copyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._copyButton.ImageList = this._copyBtnImageList;
            this._copyButton.Location = new System.Drawing.Point(346, 88);
            this._copyButton.Margin = new System.Windows.Forms.Padding(0);
            this._copyButton.Name = "_copyButton";
            this._copyButton.Size = new System.Drawing.Size(27, 25);
            this._copyButton.TabIndex = 4;
            this._toolTip.SetToolTip(this._copyButton, "Copy Path to Clipboard");
            this._copyButton.UseVisualStyleBackColor = true;
            this._copyButton.EnabledChanged += Button_EnabledChanged;
            this._copyButton.Click += Button_Click;
            this._copyButton.MouseEnter += Button_MouseEnter;
            this._copyButton.MouseLeave += Button_MouseLeave;
            // 
            // _openButton
            // 
            this._openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._openButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._openButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this._openButton.FlatAppearance.BorderSize = 0;
            this._openButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._openButton.ImageList = this._openBtnImageList;
            this._openButton.Location = new System.Drawing.Point(373, 88);
            this._openButton.Margin = new System.Windows.Forms.Padding(0);
            this._openButton.Name = "_openButton";
            this._openButton.Size = new System.Drawing.Size(27, 25);
            this._openButton.TabIndex = 5;
            this._toolTip.SetToolTip(this._openButton, "Open Containing Folder");
            this._openButton.UseVisualStyleBackColor = true;
            this._openButton.Click += Button_Click;
            this._openButton.MouseEnter += Button_MouseEnter;
            this._openButton.MouseLeave += Button_MouseLeave;
            // 
            // _copyBtnImageList
            // 
            this._copyBtnImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._copyBtnImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._copyBtnImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _openBtnImageList
            // 
            this._openBtnImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._openBtnImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._openBtnImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _dismissButton
            // 
            this._dismissButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._dismissButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._dismissButton.Location = new System.Drawing.Point(323, 121);
            this._dismissButton.Name = "_dismissButton";
            this._dismissButton.Size = new System.Drawing.Size(75, 23);
            this._dismissButton.TabIndex = 0;
            this._dismissButton.Text = "<--dismiss-->";
            this._dismissButton.UseVisualStyleBackColor = true;
            // 
            // LogZipForm
            // 
            this.AcceptButton = this._dismissButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(409, 155);
            this.Controls.Add(this._copyButton);
            this.Controls.Add(this._openButton);
            this.Controls.Add(this._pathTextBox);
            this.Controls.Add(this._dismissButton);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._logoPictureBox);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(550, 247);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 150);
            this.Name = "LogZipForm";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zalroto - Compress (ZIP) Log Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private enum FormMode
        {
            Initial = 0,
            Compressing,
            Failed,
            Succeeded,
        }
    }
}
