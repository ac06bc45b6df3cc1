#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Zalroto.Agent.Forms.Options
{
    partial class Ppg6Encoding
    {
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
            //
            // Init user control components
            //
            this.components = new System.ComponentModel.Container();

            this._enableAmfCheckBox = new System.Windows.Forms.CheckBox();
            this._enableHevcCheckBox = new System.Windows.Forms.CheckBox();
            this._enableNvencCheckBox = new System.Windows.Forms.CheckBox();
            this._enableQuickSyncCheckBox = new System.Windows.Forms.CheckBox();
            this._encoderOptionsDefaultsButton = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._restartNoticeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            //
            // _enableAmfCheckBox
            //
            this._enableAmfCheckBox.AutoSize = true;
            this._enableAmfCheckBox.Location = new System.Drawing.Point(13, 13);
            this._enableAmfCheckBox.Name = "_enableAmfCheckBox";
            this._enableAmfCheckBox.Size = new System.Drawing.Size(269, 17);
            this._enableAmfCheckBox.TabIndex = 0;
            this._enableAmfCheckBox.Text = "Enable AMF (AMD Advanced Media Framework)";
            this._toolTip.SetToolTip(this._enableAmfCheckBox, "If enabled, Zalroto may use AMF hardware acceleration if available on your system.");
            this._enableAmfCheckBox.UseVisualStyleBackColor = true;
            this._enableAmfCheckBox.CheckedChanged += new System.EventHandler(this.EncodingCheckBox_CheckedChanged);

            //
            // _enableHevcCheckBox
            //
            this._enableHevcCheckBox.AutoSize = true;
            this._enableHevcCheckBox.Location = new System.Drawing.Point(13, 36);
            this._enableHevcCheckBox.Name = "_enableHevcCheckBox";
            this._enableHevcCheckBox.Size = new System.Drawing.Size(251, 17);
            this._enableHevcCheckBox.TabIndex = 1;
            this._enableHevcCheckBox.Text = "Enable HEVC (High Efficiency Video Coding)";
            this._toolTip.SetToolTip(this._enableHevcCheckBox, "If enabled, Zalroto may use HEVC hardware encoding support if available on your system.");
            this._enableHevcCheckBox.UseVisualStyleBackColor = true;
            this._enableHevcCheckBox.CheckedChanged += new System.EventHandler(this.EncodingCheckBox_CheckedChanged);

            //
            // _enableNvencCheckBox
            //
            this._enableNvencCheckBox.AutoSize = true;
            this._enableNvencCheckBox.Location = new System.Drawing.Point(13, 59);
            this._enableNvencCheckBox.Name = "_enableNvencCheckBox";
            this._enableNvencCheckBox.Size = new System.Drawing.Size(186, 17);
            this._enableNvencCheckBox.TabIndex = 2;
            this._enableNvencCheckBox.Text = "Enable NVENC (Nvidia Encoder)";
            this._toolTip.SetToolTip(this._enableNvencCheckBox, "If enabled, Zalroto may use NVIDIA hardware accelerated video encoding if available on your system.");
            this._enableNvencCheckBox.UseVisualStyleBackColor = true;
            this._enableNvencCheckBox.CheckedChanged += new System.EventHandler(this.EncodingCheckBox_CheckedChanged);

            //
            // _enableQuickSyncCheckBox
            //
            this._enableQuickSyncCheckBox.AutoSize = true;
            this._enableQuickSyncCheckBox.Location = new System.Drawing.Point(13, 82);
            this._enableQuickSyncCheckBox.Name = "_enableQuickSyncCheckBox";
            this._enableQuickSyncCheckBox.Size = new System.Drawing.Size(239, 17);
            this._enableQuickSyncCheckBox.TabIndex = 3;
            this._enableQuickSyncCheckBox.Text = "Enable QuickSync (Intel Quick Sync Video)";
            this._toolTip.SetToolTip(this._enableQuickSyncCheckBox, "If enabled, Zalroto may use a dedicated hardware core for video encoding if you have an Intel CPU that supports it.");
            this._enableQuickSyncCheckBox.UseVisualStyleBackColor = true;
            this._enableQuickSyncCheckBox.CheckedChanged += new System.EventHandler(this.EncodingCheckBox_CheckedChanged);

            //
            // _encoderOptionsDefaultsButton
            //
            this._encoderOptionsDefaultsButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._encoderOptionsDefaultsButton.Location = new System.Drawing.Point(115, 115);
            this._encoderOptionsDefaultsButton.Name = "_encoderOptionsDefaultsButton";
            this._encoderOptionsDefaultsButton.Size = new System.Drawing.Size(60, 21);
            this._encoderOptionsDefaultsButton.TabIndex = 4;
            this._encoderOptionsDefaultsButton.Text = "Defaults";
            this._toolTip.SetToolTip(this._encoderOptionsDefaultsButton, "Resets settings to default values.");
            this._encoderOptionsDefaultsButton.UseVisualStyleBackColor = true;
            this._encoderOptionsDefaultsButton.Click += new System.EventHandler(this.EncoderOptionsDefaultsButton_Click);

            //
            // _restartNoticeLabel
            //
            this._restartNoticeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this._restartNoticeLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._restartNoticeLabel.Location = new System.Drawing.Point(13, 147);
            this._restartNoticeLabel.Name = "_restartNoticeLabel";
            this._restartNoticeLabel.Size = new System.Drawing.Size(380, 20);
            this._restartNoticeLabel.Text = "Any change made above will only take effect after you restart the agent.";

            //
            // Ppg6Encoding
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._enableAmfCheckBox);
            this.Controls.Add(this._enableHevcCheckBox);
            this.Controls.Add(this._enableNvencCheckBox);
            this.Controls.Add(this._enableQuickSyncCheckBox);
            this.Controls.Add(this._encoderOptionsDefaultsButton);
            this.Controls.Add(this._restartNoticeLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ppg6Encoding";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(407, 180);

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Component Designer generated code

        private IContainer components;
        private CheckBox _enableAmfCheckBox;
        private CheckBox _enableHevcCheckBox;
        private CheckBox _enableNvencCheckBox;
        private CheckBox _enableQuickSyncCheckBox;
        private Button _encoderOptionsDefaultsButton;
        private ToolTip _toolTip;
        private Label _restartNoticeLabel;

        #endregion
    }
}
