/*
 * Shows a page that turns audio streaming on or off, with speaker and microphone icons sized for
 * the current DPI. The constructor reads the feature flag and the stored setting once. Checking
 * the box only marks the page modified. The setting is written only when the dialog calls OnApply.
 * The icons are rebuilt whenever the DPI changes.
 */
using Zalroto.Agent.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.Options
{
    public class Ppg3Audio : UserControl, IPropertyPage
    {
        public Ppg3Audio()
        {
            InitializeComponent();

            _speakerPictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg3Audio_Speaker, _speakerPictureBox.Size);
            _microphonePictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg3Audio_Microphone, _microphonePictureBox.Size);

            // When the feature is not allowed, the box is unchecked and greyed out whatever the
            // stored value is. Applying the page then writes false if the stored value was true.
            bool canStreamAudio = Program.FeaturesManager.Features.CanStreamAudio;
            _enableAudioCheckBox.Checked = canStreamAudio && PlatformIndependentSettings.QueryEnableAudio();
            _enableAudioCheckBox.Enabled = canStreamAudio;
            Modified = false;
        }

        #region IPropertyPage Members
        public event EventHandler ModifiedChanged;
        private bool _modified;

        /// <summary>
        /// ModifiedChanged fires only on a real transition, so several toggles raise it once until
        /// OnApply clears the flag.
        /// </summary>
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
        /// Compares against the stored value rather than the box's first state. Toggling on and
        /// back off therefore writes nothing and sends no event. Always returns true.
        /// </summary>
        public bool OnApply()
        {
            if (PlatformIndependentSettings.QueryEnableAudio() != _enableAudioCheckBox.Checked)
            {
                PlatformIndependentSettings.UpdateEnableAudio(_enableAudioCheckBox.Checked);
                // The value is the bool's ToString, so the JSON holds "True" or "False" as a
                // quoted string.
                ZalrotoAgentApi.TrackEvent("enableAudio", $"{{\"isEnabled\":\"{_enableAudioCheckBox.Checked}\" }}");
            }

            Modified = false;
            return true;
        }
        #endregion

        #region Private Event
        /// <summary>
        /// Any toggle counts, even one back to the start value; OnApply decides whether anything
        /// really changed.
        /// </summary>
        private void EnableAudioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// The base call runs first so that LogicalToDeviceUnits in GetScaledBitmap sees the new
        /// DPI.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            _speakerPictureBox.Image?.Dispose();
            _speakerPictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg3Audio_Speaker, _speakerPictureBox.Size);
            _microphonePictureBox.Image?.Dispose();
            _microphonePictureBox.Image = GetScaledBitmap(Resources.Ico_Options_Ppg3Audio_Microphone, _microphonePictureBox.Size);
        }

        /// <summary>
        /// Uses the shorter side so the icon stays square. For example, a 64x64 box at 144 DPI
        /// gives 96, and the icon's closest 96-pixel image becomes the bitmap that Zoom then fits.
        /// Both icons are disposed: each read of a resource icon gives a new one.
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
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _speakerPictureBox.Image?.Dispose();
                _microphonePictureBox.Image?.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._headerLabel = new System.Windows.Forms.Label();
            this._microphonePictureBox = new System.Windows.Forms.PictureBox();
            this._speakerPictureBox = new System.Windows.Forms.PictureBox();
            this._enableAudioCheckBox = new System.Windows.Forms.CheckBox();
            this._inputAudioLabel = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._microphonePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._speakerPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._headerLabel.AutoEllipsis = true;
            this._headerLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._headerLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this._headerLabel.Location = new System.Drawing.Point(85, 13);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(302, 49);
            this._headerLabel.TabIndex = 0;
            this._headerLabel.Text = "Zalroto can stream audio from your PC to your VR headset.";
            this._headerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._headerLabel.UseMnemonic = false;
            // 
            // _microphonePictureBox
            // 
            this._microphonePictureBox.Location = new System.Drawing.Point(13, 97);
            this._microphonePictureBox.Name = "_microphonePictureBox";
            this._microphonePictureBox.Size = new System.Drawing.Size(64, 64);
            this._microphonePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._microphonePictureBox.TabIndex = 16;
            this._microphonePictureBox.TabStop = false;
            // 
            // _speakerPictureBox
            // 
            this._speakerPictureBox.Location = new System.Drawing.Point(13, 13);
            this._speakerPictureBox.Name = "_speakerPictureBox";
            this._speakerPictureBox.Size = new System.Drawing.Size(64, 64);
            this._speakerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._speakerPictureBox.TabIndex = 16;
            this._speakerPictureBox.TabStop = false;
            // 
            // _enableAudioCheckBox
            // 
            this._enableAudioCheckBox.AutoSize = true;
            this._enableAudioCheckBox.Location = new System.Drawing.Point(88, 62);
            this._enableAudioCheckBox.Name = "_enableAudioCheckBox";
            this._enableAudioCheckBox.Size = new System.Drawing.Size(94, 17);
            this._enableAudioCheckBox.TabIndex = 1;
            this._enableAudioCheckBox.Text = "Enable audio";
            this._toolTip.SetToolTip(this._enableAudioCheckBox, "Having trouble? Make sure your default Windows audio output device is selected, a" +
        "nd then toggle this setting off and back on.");
            this._enableAudioCheckBox.UseVisualStyleBackColor = true;
            this._enableAudioCheckBox.CheckedChanged += new System.EventHandler(this.EnableAudioCheckBox_CheckedChanged);
            // 
            // _inputAudioLabel
            // 
            this._inputAudioLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._inputAudioLabel.AutoEllipsis = true;
            this._inputAudioLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this._inputAudioLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this._inputAudioLabel.Location = new System.Drawing.Point(88, 97);
            this._inputAudioLabel.Name = "_inputAudioLabel";
            this._inputAudioLabel.Size = new System.Drawing.Size(299, 64);
            this._inputAudioLabel.TabIndex = 3;
            this._inputAudioLabel.Text = "Zalroto currently doesn’t support input audio from the headset into a video conf" +
    "erencing call. Enabling your sound input on your computer to go through your com" +
    "puter or headphones will solve this.";
            this._inputAudioLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._inputAudioLabel.UseMnemonic = false;
            // 
            // Ppg3Audio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._microphonePictureBox);
            this.Controls.Add(this._headerLabel);
            this.Controls.Add(this._speakerPictureBox);
            this.Controls.Add(this._inputAudioLabel);
            this.Controls.Add(this._enableAudioCheckBox);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ppg3Audio";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(400, 175);
            this._toolTip.SetToolTip(this, "Having trouble? Make sure your default audio output device is selected in Windows" +
        ", and then toggle this setting off and back on.");
            ((System.ComponentModel.ISupportInitialize)(this._microphonePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._speakerPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.PictureBox _speakerPictureBox;
        private System.Windows.Forms.CheckBox _enableAudioCheckBox;
        private System.Windows.Forms.Label _inputAudioLabel;
        private System.ComponentModel.IContainer components;
        private PictureBox _microphonePictureBox;
        private ToolTip _toolTip;
        #endregion
    }
}
