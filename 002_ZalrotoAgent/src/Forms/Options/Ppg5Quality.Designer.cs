namespace Zalroto.Agent.Forms.Options
{
  partial class Ppg5Quality
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ppg5Quality));
      this._encodeQualityLabel = new System.Windows.Forms.Label();
      this._encodeQualityTrackBar = new System.Windows.Forms.TrackBar();
      this._encodeQualityDefaultButton = new System.Windows.Forms.Button();
      this._encodeQualityBlurbLabel = new System.Windows.Forms.Label();
      this._encodeQualityGroupBox = new System.Windows.Forms.GroupBox();
      this._warningPictureBox = new System.Windows.Forms.PictureBox();
      this._warningLabel = new System.Windows.Forms.Label();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._restartNoticeLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this._encodeQualityTrackBar)).BeginInit();
      this._encodeQualityGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._warningPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // _encodeQualityLabel
      // 
      this._encodeQualityLabel.BackColor = System.Drawing.Color.Transparent;
      this._encodeQualityLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._encodeQualityLabel.Location = new System.Drawing.Point(8, 21);
      this._encodeQualityLabel.Name = "_encodeQualityLabel";
      this._encodeQualityLabel.Size = new System.Drawing.Size(124, 20);
      this._encodeQualityLabel.TabIndex = 0;
      this._encodeQualityLabel.Text = "Medium [0.5]";
      this._encodeQualityLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      // 
      // _encodeQualityTrackBar
      // 
      this._encodeQualityTrackBar.AutoSize = false;
      this._encodeQualityTrackBar.BackColor = System.Drawing.SystemColors.Window;
      this._encodeQualityTrackBar.LargeChange = 1;
      this._encodeQualityTrackBar.Location = new System.Drawing.Point(8, 43);
      this._encodeQualityTrackBar.Maximum = 4;
      this._encodeQualityTrackBar.Minimum = 0;
      this._encodeQualityTrackBar.Name = "_encodeQualityTrackBar";
      this._encodeQualityTrackBar.Size = new System.Drawing.Size(124, 32);
      this._encodeQualityTrackBar.TabIndex = 1;
      this._encodeQualityTrackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
      this._encodeQualityTrackBar.Value = 2;
      this._encodeQualityTrackBar.ValueChanged += new System.EventHandler(this.EncodeQualityTrackBar_ValueChanged);
      // 
      // _encodeQualityDefaultButton
      // 
      this._encodeQualityDefaultButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._encodeQualityDefaultButton.Location = new System.Drawing.Point(43, 87);
      this._encodeQualityDefaultButton.Name = "_encodeQualityDefaultButton";
      this._encodeQualityDefaultButton.Size = new System.Drawing.Size(55, 21);
      this._encodeQualityDefaultButton.TabIndex = 2;
      this._encodeQualityDefaultButton.Text = "Default";
      this._toolTip.SetToolTip(this._encodeQualityDefaultButton, "Resets settings to default values.");
      this._encodeQualityDefaultButton.UseVisualStyleBackColor = true;
      this._encodeQualityDefaultButton.Click += new System.EventHandler(this.EncodeQualityDefaultButton_Click);
      // 
      // _encodeQualityBlurbLabel
      // 
      this._encodeQualityBlurbLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._encodeQualityBlurbLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._encodeQualityBlurbLabel.Location = new System.Drawing.Point(143, 16);
      this._encodeQualityBlurbLabel.Margin = new System.Windows.Forms.Padding(8, 8, 3, 3);
      this._encodeQualityBlurbLabel.Name = "_encodeQualityBlurbLabel";
      this._encodeQualityBlurbLabel.Size = new System.Drawing.Size(219, 94);
      this._encodeQualityBlurbLabel.TabIndex = 3;
      this._encodeQualityBlurbLabel.Text = resources.GetString("_encodeQualityBlurbLabel.Text");
      // 
      // _encodeQualityGroupBox
      // 
      this._encodeQualityGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._encodeQualityGroupBox.Controls.Add(this._encodeQualityLabel);
      this._encodeQualityGroupBox.Controls.Add(this._encodeQualityTrackBar);
      this._encodeQualityGroupBox.Controls.Add(this._encodeQualityDefaultButton);
      this._encodeQualityGroupBox.Controls.Add(this._encodeQualityBlurbLabel);
      this._encodeQualityGroupBox.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._encodeQualityGroupBox.Location = new System.Drawing.Point(10, 55);
      this._encodeQualityGroupBox.Margin = new System.Windows.Forms.Padding(0);
      this._encodeQualityGroupBox.Name = "_encodeQualityGroupBox";
      this._encodeQualityGroupBox.Size = new System.Drawing.Size(369, 119);
      this._encodeQualityGroupBox.TabIndex = 1;
      this._encodeQualityGroupBox.TabStop = false;
      this._encodeQualityGroupBox.Text = "Encode Quality";
      // 
      // _warningPictureBox
      // 
      this._warningPictureBox.Location = new System.Drawing.Point(10, 13);
      this._warningPictureBox.Name = "_warningPictureBox";
      this._warningPictureBox.Size = new System.Drawing.Size(32, 32);
      this._warningPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this._warningPictureBox.TabIndex = 10;
      this._warningPictureBox.TabStop = false;
      // 
      // _warningLabel
      // 
      this._warningLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._warningLabel.Location = new System.Drawing.Point(48, 13);
      this._warningLabel.Name = "_warningLabel";
      this._warningLabel.Size = new System.Drawing.Size(331, 32);
      this._warningLabel.TabIndex = 0;
      this._warningLabel.Text = "Proceed with Caution! Changing quality settings can impact performance and may af" +
    "fect stability in some cases.";
      this._warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _restartNoticeLabel
      // 
      this._restartNoticeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._restartNoticeLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._restartNoticeLabel.Location = new System.Drawing.Point(13, 187);
      this._restartNoticeLabel.Name = "_restartNoticeLabel";
      this._restartNoticeLabel.Size = new System.Drawing.Size(370, 40);
      this._restartNoticeLabel.Text = "Any change made above will only take effect after you restart the agent.";
      // 
      // Ppg5Quality
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this._warningPictureBox);
      this.Controls.Add(this._warningLabel);
      this.Controls.Add(this._encodeQualityGroupBox);
      this.Controls.Add(this._restartNoticeLabel);
      this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "Ppg5Quality";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.Size = new System.Drawing.Size(389, 314);
      ((System.ComponentModel.ISupportInitialize)(this._encodeQualityTrackBar)).EndInit();
      this._encodeQualityGroupBox.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._warningPictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    private System.Windows.Forms.Label _encodeQualityLabel;
    private System.Windows.Forms.TrackBar _encodeQualityTrackBar;
    private System.Windows.Forms.Button _encodeQualityDefaultButton;
    private System.Windows.Forms.Label _encodeQualityBlurbLabel;
    private System.Windows.Forms.GroupBox _encodeQualityGroupBox;
    private System.Windows.Forms.PictureBox _warningPictureBox;
    private System.Windows.Forms.Label _warningLabel;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.Label _restartNoticeLabel;
  }
}
