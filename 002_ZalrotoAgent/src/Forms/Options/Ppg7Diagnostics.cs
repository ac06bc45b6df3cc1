/*
 * Shows a page with a button that opens a log-zipping dialog and a checkbox for a diagnostic-mode
 * reminder. The reminder is stored as one time in the config: DateTime.MaxValue means off, and any
 * other value means on. The constructor derives the checkbox from that value. OnApply writes a new
 * time only when the on/off state changes.
 */
using Zalroto.Agent.Forms.LogZip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalroto.Agent.Forms.Options
{
    public class Ppg7Diagnostics : UserControl, IPropertyPage
    {
        #region Instance
        public Ppg7Diagnostics()
        {
            InitializeComponent();
            _diagnosticModeReminderCheckBox.Checked = Program.Config.StartupDiagnosticModeReminderAt != DateTime.MaxValue;
            Modified = false;
        }
        #endregion

        #region IPropertyPage Members
        public event EventHandler ModifiedChanged;
        private bool _modified;

        public bool Modified
        {
            get
            {
                return _modified;
            }
            private set
            {
                if (_modified != value)
                {
                    _modified = value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Ticking the box when the reminder is already on keeps the existing time rather than
        /// pushing it back. Turning it on sets now plus one day, so applying at 10:00 schedules
        /// 10:00 the next day. Always returns true.
        /// </summary>
        public bool OnApply()
        {
            bool oldValue = Program.Config.StartupDiagnosticModeReminderAt != DateTime.MaxValue;
            if (_diagnosticModeReminderCheckBox.Checked != oldValue)
            {
                Program.Config.StartupDiagnosticModeReminderAt = _diagnosticModeReminderCheckBox.Checked ? DateTime.Now.AddDays(1) : DateTime.MaxValue;
            }

            Modified = false;
            return true;
        }
        #endregion

        #region Private
        private void DiagnosticModeReminderCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// FindForm returns the form that hosts this page, or null if there is none. ShowDialog
        /// blocks until the dialog closes, and the using block then disposes it.
        /// </summary>
        private void CompressLocallyButton_Click(object sender, EventArgs e)
        {
            using (LogZipForm logZipForm = new LogZipForm(FindForm()))
            {
                logZipForm.ShowDialog();
            }
        }

        /// <summary>
        /// The shorter side is scaled to device pixels, so a 64x64 logical box at 120 DPI yields an
        /// 80-pixel square bitmap.
        /// </summary>
        private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
        {
            int size = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
            using (icon)
            using (var scaledIcon = new Icon(icon, new Size(size, size)))
            {
                return scaledIcon.ToBitmap();
            }
        }
        #endregion

        #region Windows Designer
        /// <summary>
        /// The components container owns the tooltip, so disposing it removes the tooltip along
        /// with the page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ppg7Diagnostics));
            this._uploadLogsLabel = new System.Windows.Forms.Label();
            this._logFilesGroupBox = new System.Windows.Forms.GroupBox();
            this._compressLocallyButton = new System.Windows.Forms.Button();
            this._diagnosticModeReminderCheckBox = new System.Windows.Forms.CheckBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._diagnosticModeNoticeLabel = new System.Windows.Forms.Label();
            this._logFilesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _uploadLogsLabel
            // 
            this._uploadLogsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._uploadLogsLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._uploadLogsLabel.Location = new System.Drawing.Point(11, 20);
            this._uploadLogsLabel.Margin = new System.Windows.Forms.Padding(0);
            this._uploadLogsLabel.Name = "_uploadLogsLabel";
            this._uploadLogsLabel.Size = new System.Drawing.Size(389, 60);
            this._uploadLogsLabel.TabIndex = 0;
            this._uploadLogsLabel.Text = resources.GetString("_uploadLogsLabel.Text");
            // 
            // _logFilesGroupBox
            // 
            this._logFilesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._logFilesGroupBox.Controls.Add(this._compressLocallyButton);
            this._logFilesGroupBox.Controls.Add(this._uploadLogsLabel);
            this._logFilesGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._logFilesGroupBox.Location = new System.Drawing.Point(13, 9);
            this._logFilesGroupBox.Name = "_logFilesGroupBox";
            this._logFilesGroupBox.Size = new System.Drawing.Size(411, 125);
            this._logFilesGroupBox.TabIndex = 0;
            this._logFilesGroupBox.TabStop = false;
            this._logFilesGroupBox.Text = "Log Files";
            // 
            // _compressLocallyButton
            // 
            this._compressLocallyButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._compressLocallyButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._compressLocallyButton.Location = new System.Drawing.Point(150, 91);
            this._compressLocallyButton.Margin = new System.Windows.Forms.Padding(0);
            this._compressLocallyButton.Name = "_compressLocallyButton";
            this._compressLocallyButton.Size = new System.Drawing.Size(111, 23);
            this._compressLocallyButton.TabIndex = 2;
            this._compressLocallyButton.Text = "Compress Locally";
            this._toolTip.SetToolTip(this._compressLocallyButton, "ZIPs your log files locally so you can upload them (upon request) to a support re" +
        "presentative.");
            this._compressLocallyButton.UseVisualStyleBackColor = true;
            this._compressLocallyButton.Click += new System.EventHandler(this.CompressLocallyButton_Click);
            // 
            // _diagnosticModeReminderCheckBox
            // 
            this._diagnosticModeReminderCheckBox.AutoSize = true;
            this._diagnosticModeReminderCheckBox.Location = new System.Drawing.Point(15, 215);
            this._diagnosticModeReminderCheckBox.Name = "_diagnosticModeReminderCheckBox";
            this._diagnosticModeReminderCheckBox.Size = new System.Drawing.Size(228, 17);
            this._diagnosticModeReminderCheckBox.TabIndex = 2;
            this._diagnosticModeReminderCheckBox.Text = "Remind me to disable Diagnostic Mode";
            this._toolTip.SetToolTip(this._diagnosticModeReminderCheckBox, "If enabled, Zalroto will remind you to turn off Diagnostic Mode if it\'s been on f" +
        "or a while.");
            this._diagnosticModeReminderCheckBox.UseVisualStyleBackColor = true;
            this._diagnosticModeReminderCheckBox.CheckedChanged += new System.EventHandler(this.DiagnosticModeReminderCheckBox_CheckedChanged);
            // 
            // _diagnosticModeNoticeLabel
            // 
            this._diagnosticModeNoticeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._diagnosticModeNoticeLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._diagnosticModeNoticeLabel.Location = new System.Drawing.Point(13, 147);
            this._diagnosticModeNoticeLabel.Name = "_diagnosticModeNoticeLabel";
            this._diagnosticModeNoticeLabel.Size = new System.Drawing.Size(411, 59);
            this._diagnosticModeNoticeLabel.TabIndex = 1;
            this._diagnosticModeNoticeLabel.Text = "When enabled, Diagnostic Mode consumes significantly more disk space and CPU cycle" +
    "s. For best performance, remember to turn Diagnostic Mode back off once an issue" +
    " has been resolved.";
            // 
            // Ppg7Diagnostics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._diagnosticModeNoticeLabel);
            this.Controls.Add(this._diagnosticModeReminderCheckBox);
            this.Controls.Add(this._logFilesGroupBox);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ppg7Diagnostics";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(438, 267);
            this._logFilesGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label _uploadLogsLabel;
        private System.Windows.Forms.GroupBox _logFilesGroupBox;
        private System.Windows.Forms.Button _compressLocallyButton;
        private System.Windows.Forms.CheckBox _diagnosticModeReminderCheckBox;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Label _diagnosticModeNoticeLabel;
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
