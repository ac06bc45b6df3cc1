/*
 * Uploads the logs on a worker thread while showing per-file progress, with cancel, retry after a
 * failure, and optional self-closing. A one-shot timer started from Load or the retry button runs
 * ZalrotoAgentApi.UploadLogs off the UI thread. Each progress report arrives through a delegate
 * that marshals to the UI thread and answers whether to continue. One CancellationTokenSource is
 * shared by the dismiss button, the closing handler and that delegate. The return value selects
 * Canceled, Failed or Succeeded, and SetMode with UpdateControlStates rewires the dismiss button
 * for each mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Zalroto.Agent.Properties;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.LogUpload
{
    internal sealed class LogUploadForm : System.Windows.Forms.Form
    {
        public enum FormMode
        {
            Initial = 0,
            Uploading,
            Canceled,
            Failed,
            Succeeded,
        }

        /// <summary>
        /// Return codes of UploadLogs as this form reads them; any other value is taken as the
        /// number of files uploaded.
        /// </summary>
        private const int CanceledResult = -2;
        private const int FailedResult = -1;
        private readonly System.Windows.Forms.Timer _startUploadTimer;
        private readonly ZalrotoAgentApi.UploadLogsStatusCb _uploadLogsStatusCb;
        /// <summary>
        /// Never reset, so a cancellation request lasts for the dialog's whole life. Retry is
        /// offered only in Failed, which is reached only when no cancellation was requested.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// When true, the dismiss button is clicked automatically once an attempt ends. It comes
        /// from the constructor, is forced on by a close attempt during an upload, and is cleared
        /// on failure.
        /// </summary>
        private bool _autoClose;
        private FormMode _formMode;
        private int _totalFilesUploaded;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.PictureBox _logoPictureBox;
        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Label _progressLabel;
        private System.Windows.Forms.Button _retryButton;
        private System.Windows.Forms.Button _dismissButton;

        public LogUploadForm(System.Windows.Forms.Form owner, bool autoClose = false)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _autoClose = autoClose;

            InitializeComponent();

            _logoPictureBox.Image = GetScaledBitmap(Resources.Ico_Zalroto_Logo, _logoPictureBox.Size);

            // InitializeComponent creates no container in this form, so it is made here, and the
            // timer registered in it is disposed with the form.
            if (components == null) components = new System.ComponentModel.Container();
            _startUploadTimer = new System.Windows.Forms.Timer(components)
            {
                Interval = 350
            };
            _startUploadTimer.Tick += OnStartUploadTimerTick;
            // Called on the worker thread. Invoke runs UploadLogsStatusCb on the UI thread and
            // blocks the worker until it returns, so controls are touched only from the UI thread
            // and the bool goes back to UploadLogs.
            _uploadLogsStatusCb = (current, total) =>
                (bool) Invoke(new System.Func<bool>(() => UploadLogsStatusCb(current, total)));
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Start the upload after our window has "gotten settled"
            SetMode(FormMode.Initial);
            _startUploadTimer.Start();
        }

        private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // While an attempt is pending or running, closing is refused and cancellation is
            // requested instead. Setting auto-close makes the tick handler close the dialog once
            // UploadLogs returns.
            if (_formMode == FormMode.Initial || _formMode == FormMode.Uploading)
            {
                _cancellationTokenSource.Cancel();
                _autoClose = true;
                e.Cancel = true;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Only requests cancellation; in Initial the dismiss button's DialogResult is None, so
            // this click does not close the dialog.
            _cancellationTokenSource.Cancel();
        }

        private void RetryButton_Click(object sender, EventArgs e)
        {
            SetMode(FormMode.Initial);
            _startUploadTimer.Start();
        }

        private async void OnStartUploadTimerTick(object sender, EventArgs e)
        {
            _startUploadTimer.Stop();

            SetMode(FormMode.Uploading);

            var result = CanceledResult;
            // A cancel or close request during the timer delay skips the upload and goes straight
            // to Canceled.
            if (!_cancellationTokenSource.Token.IsCancellationRequested)
            {
                result = await Task.Run(() => ZalrotoAgentApi.UploadLogs(_uploadLogsStatusCb));
                // A cancellation requested while UploadLogs ran takes precedence over whatever it
                // returned, including a file count.
                if (_cancellationTokenSource.Token.IsCancellationRequested) result = CanceledResult;
            }

            if (result == CanceledResult)
            {
                SetMode(FormMode.Canceled);
            }
            else if (result == FailedResult)
            {
                // A failure stays on screen with the retry button even if auto-close was asked
                // for, and the flag stays off for later retries.
                _autoClose = false;
                SetMode(FormMode.Failed);
            }
            else
            {
                _totalFilesUploaded = result;
                SetMode(FormMode.Succeeded);
            }

            // The dismiss button's DialogResult closes the dialog: Cancel after a cancellation, OK
            // after success. The closing handler no longer refuses, because the mode is now past
            // Uploading.
            if (_autoClose)
                // ReSharper disable once PossibleNullReferenceException
                _dismissButton.PerformClick();
        }

        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            _logoPictureBox.Image?.Dispose();
            _logoPictureBox.Image = GetScaledBitmap(Resources.Ico_Zalroto_Logo, _logoPictureBox.Size);
        }

        private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
        {
            var deviceLength = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
            using (icon)
            using (var scaledIcon = new Icon(icon, new Size(deviceLength, deviceLength)))
            {
                return scaledIcon.ToBitmap();
            }
        }

        private void SetMode(FormMode newMode)
        {
            _formMode = newMode;

            UpdateControlStates();
        }

        private void UpdateControlStates()
        {
            switch (_formMode)
            {
                case FormMode.Initial:
                    _messageLabel.ForeColor = SystemColors.ControlText;
                    _messageLabel.Text = Resources.DlgLogUpload_Status_UploadingPleaseWait;
                    _progressBar.Value = 0;
                    _progressLabel.Text = string.Format(Resources.General_NofM, 0, 0);
                    _totalFilesUploaded = 0;
                    _retryButton.Hide();
                    // Subscribed here and removed in every final mode, so after Failed and a retry
                    // the handler is attached exactly once.
                    _dismissButton.Click += CancelButton_Click;
                    // None stops the button from closing the form, and making it the CancelButton
                    // gives Esc the same cancel-only behaviour. None is set after CancelButton,
                    // whose setter turns a button's None into Cancel.
                    CancelButton = _dismissButton;
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.None;
                    _dismissButton.Text = Resources.General_ButtonText_Cancel;
                    AcceptButton = null;
                    break;
                case FormMode.Uploading:
                    break;
                case FormMode.Canceled:
                    _messageLabel.Text = Resources.DlgLogUpload_Status_UploadCanceled;
                    _dismissButton.Click -= CancelButton_Click;
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _dismissButton.Text = Resources.General_ButtonText_Close;
                    CancelButton = null;
                    AcceptButton = _dismissButton;
                    break;
                case FormMode.Failed:
                    _messageLabel.ForeColor = Color.Red;
                    _messageLabel.Text = Resources.DlgLogUpload_Status_UploadFailed;
                    _retryButton.Show();
                    _dismissButton.Click -= CancelButton_Click;
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    AcceptButton = null;
                    CancelButton = _dismissButton;
                    break;
                case FormMode.Succeeded:
                    _messageLabel.Text = string.Format(Resources.DlgLogUpload_Status_UploadSuccessful,
                        _totalFilesUploaded);
                    // With zero files, the bar is filled to 100 and the label reset to 0 of 0, so
                    // an empty upload still shows as complete.
                    if (_totalFilesUploaded == 0)
                    {
                        _progressBar.Value = 100;
                        _progressLabel.Text = string.Format(Resources.General_NofM, 0, 0);
                    }

                    _dismissButton.Click -= CancelButton_Click;
                    _dismissButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                    _dismissButton.Text = Resources.General_ButtonText_Close;
                    CancelButton = null;
                    AcceptButton = _dismissButton;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(_formMode), _formMode, null);
            }
        }

        private bool UploadLogsStatusCb(int current, int total)
        {
            _progressLabel.Text = string.Format(Resources.General_NofM, current, total);

            // Percentage of files done on the bar's default 0 to 100 range; for example, current 3
            // of total 4 gives 300.0 / 4 = 75. A total of zero leaves the bar unchanged.
            if (total != 0) _progressBar.Value = (int) (100.0 * current / total);

            // Returns false once cancellation has been requested; this is the value the worker
            // receives back from Invoke.
            return !_cancellationTokenSource.Token.IsCancellationRequested;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._logoPictureBox = new System.Windows.Forms.PictureBox();
            this._messageLabel = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._progressLabel = new System.Windows.Forms.Label();
            this._retryButton = new System.Windows.Forms.Button();
            this._dismissButton = new System.Windows.Forms.Button();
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
            this._messageLabel.Size = new System.Drawing.Size(299, 67);
            this._messageLabel.TabIndex = 0;
            this._messageLabel.Text = "Please wait while your logs are uploaded.";
            this._messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._progressBar.Location = new System.Drawing.Point(90, 83);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(299, 13);
            this._progressBar.TabIndex = 1;
            // 
            // _progressLabel
            // 
            this._progressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._progressLabel.Location = new System.Drawing.Point(90, 100);
            this._progressLabel.Name = "_progressLabel";
            this._progressLabel.Size = new System.Drawing.Size(299, 15);
            this._progressLabel.TabIndex = 2;
            this._progressLabel.Text = "<--N of M-->";
            this._progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._progressLabel.UseMnemonic = false;
            // 
            // _retryButton
            // 
            this._retryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._retryButton.Location = new System.Drawing.Point(227, 125);
            this._retryButton.Name = "_retryButton";
            this._retryButton.Size = new System.Drawing.Size(75, 23);
            this._retryButton.TabIndex = 3;
            this._retryButton.Text = "Retry";
            this._retryButton.UseVisualStyleBackColor = true;
            this._retryButton.Click += RetryButton_Click;
            // 
            // _dismissButton
            // 
            this._dismissButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._dismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._dismissButton.Location = new System.Drawing.Point(314, 125);
            this._dismissButton.Name = "_dismissButton";
            this._dismissButton.Size = new System.Drawing.Size(75, 23);
            this._dismissButton.TabIndex = 4;
            this._dismissButton.Text = "Cancel";
            this._dismissButton.UseVisualStyleBackColor = true;
            // 
            // LogUploadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(400, 159);
            this.Controls.Add(this._dismissButton);
            this.Controls.Add(this._retryButton);
            this.Controls.Add(this._progressLabel);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._logoPictureBox);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(672, 246);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 175);
            this.Name = "LogUploadForm";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zalroto - Upload Log Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
