namespace Zalroto.Agent.Forms.Options
{
  partial class Ppg4Notifications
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
      this._confirmOnAppExitButtonClickCheckBox = new System.Windows.Forms.CheckBox();
      this._confirmBeforeSigningOutCheckBox = new System.Windows.Forms.CheckBox();
      this._showTipsCheckBox = new System.Windows.Forms.CheckBox();
      this._warnNvidiaApiCheckBox = new System.Windows.Forms.CheckBox();
      this._warnIncompatibleAppsCheckBox = new System.Windows.Forms.CheckBox();
      this._warnRdpSessionCheckBox = new System.Windows.Forms.CheckBox();
      this._resetButton = new System.Windows.Forms.Button();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // _confirmOnAppExitButtonClickCheckBox
      // 
      this._confirmOnAppExitButtonClickCheckBox.AutoSize = true;
      this._confirmOnAppExitButtonClickCheckBox.Location = new System.Drawing.Point(13, 38);
      this._confirmOnAppExitButtonClickCheckBox.Name = "_confirmOnAppExitButtonClickCheckBox";
      this._confirmOnAppExitButtonClickCheckBox.Size = new System.Drawing.Size(192, 17);
      this._confirmOnAppExitButtonClickCheckBox.TabIndex = 1;
      this._confirmOnAppExitButtonClickCheckBox.Text = "Confirm on app Exit button click";
      this._toolTip.SetToolTip(this._confirmOnAppExitButtonClickCheckBox, "The [X] button at the top right no longer minimizes the app; there is a minimize" +
        " button for that now. When this setting is enabled, Zalroto will prompt for con" +
        "firmation before exiting.");
      this._confirmOnAppExitButtonClickCheckBox.UseVisualStyleBackColor = true;
      this._confirmOnAppExitButtonClickCheckBox.CheckedChanged += new System.EventHandler(this.ConfirmBeforeExitingAppCheckBox_CheckedChanged);
      // 
      // _confirmBeforeSigningOutCheckBox
      // 
      this._confirmBeforeSigningOutCheckBox.AutoSize = true;
      this._confirmBeforeSigningOutCheckBox.Location = new System.Drawing.Point(13, 13);
      this._confirmBeforeSigningOutCheckBox.Name = "_confirmBeforeSigningOutCheckBox";
      this._confirmBeforeSigningOutCheckBox.Size = new System.Drawing.Size(170, 17);
      this._confirmBeforeSigningOutCheckBox.TabIndex = 0;
      this._confirmBeforeSigningOutCheckBox.Text = "Confirm before Signing Out";
      this._toolTip.SetToolTip(this._confirmBeforeSigningOutCheckBox, "If enabled, Zalroto will prompt for confirmation before signing out of your acco" +
        "unt (it\'s not necessary to sign out before closing the app).");
      this._confirmBeforeSigningOutCheckBox.UseVisualStyleBackColor = true;
      this._confirmBeforeSigningOutCheckBox.CheckedChanged += new System.EventHandler(this.ConfirmBeforeSigningOutCheckBox_CheckedChanged);
      // 
      // _showTipsCheckBox
      // 
      this._showTipsCheckBox.AutoSize = true;
      this._showTipsCheckBox.Location = new System.Drawing.Point(13, 164);
      this._showTipsCheckBox.Name = "_showTipsCheckBox";
      this._showTipsCheckBox.Size = new System.Drawing.Size(133, 17);
      this._showTipsCheckBox.TabIndex = 5;
      this._showTipsCheckBox.Text = "Show Tips at Startup";
      this._toolTip.SetToolTip(this._showTipsCheckBox, "If enabled, displays usage tips at app startup.");
      this._showTipsCheckBox.UseVisualStyleBackColor = true;
      this._showTipsCheckBox.Visible = false;
      this._showTipsCheckBox.CheckedChanged += new System.EventHandler(this.ShowTipsCheckBox_CheckedChanged);
      // 
      // _warnNvidiaApiCheckBox
      // 
      this._warnNvidiaApiCheckBox.AutoSize = true;
      this._warnNvidiaApiCheckBox.Location = new System.Drawing.Point(13, 76);
      this._warnNvidiaApiCheckBox.Name = "_warnNvidiaApiCheckBox";
      this._warnNvidiaApiCheckBox.Size = new System.Drawing.Size(255, 17);
      this._warnNvidiaApiCheckBox.TabIndex = 2;
      this._warnNvidiaApiCheckBox.Text = "Warn if NVIDIA NVENC API version is too low";
      this._toolTip.SetToolTip(this._warnNvidiaApiCheckBox, "If enabled, displays a displays a warning popup at app startup if your NVIDIA dri" +
        "vers are out of date.");
      this._warnNvidiaApiCheckBox.UseVisualStyleBackColor = true;
      this._warnNvidiaApiCheckBox.CheckedChanged += new System.EventHandler(this.WarnNvidiaApiCheckBox_CheckedChanged);
      // 
      // _warnIncompatibleAppsCheckBox
      // 
      this._warnIncompatibleAppsCheckBox.AutoSize = true;
      this._warnIncompatibleAppsCheckBox.Location = new System.Drawing.Point(13, 101);
      this._warnIncompatibleAppsCheckBox.Name = "_warnIncompatibleAppsCheckBox";
      this._warnIncompatibleAppsCheckBox.Size = new System.Drawing.Size(210, 17);
      this._warnIncompatibleAppsCheckBox.TabIndex = 3;
      this._warnIncompatibleAppsCheckBox.Text = "Warn if incompatible apps detected";
      this._toolTip.SetToolTip(this._warnIncompatibleAppsCheckBox, "If enabled, displays a warning at app startup if a potentially incompatible app " +
        "is running.");
      this._warnIncompatibleAppsCheckBox.UseVisualStyleBackColor = true;
      this._warnIncompatibleAppsCheckBox.CheckedChanged += new System.EventHandler(this.WarnIncompatibleAppsCheckBox_CheckedChanged);
      // 
      // _warnRdpSessionCheckBox
      // 
      this._warnRdpSessionCheckBox.AutoSize = true;
      this._warnRdpSessionCheckBox.Location = new System.Drawing.Point(13, 126);
      this._warnRdpSessionCheckBox.Name = "_warnRdpSessionCheckBox";
      this._warnRdpSessionCheckBox.Size = new System.Drawing.Size(293, 17);
      this._warnRdpSessionCheckBox.TabIndex = 4;
      this._warnRdpSessionCheckBox.Text = "Warn if Windows Remote Desktop session detected";
      this._toolTip.SetToolTip(this._warnRdpSessionCheckBox, "If enabled, displays a compatibility warning if Zalroto is running on a computer" +
        " being accessed via Remote Desktop.");
      this._warnRdpSessionCheckBox.UseVisualStyleBackColor = true;
      this._warnRdpSessionCheckBox.CheckedChanged += new System.EventHandler(this.WarnRdpSessionCheckBox_CheckedChanged);
      // 
      // _resetButton
      // 
      this._resetButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this._resetButton.Location = new System.Drawing.Point(154, 167);
      this._resetButton.Name = "_resetButton";
      this._resetButton.Size = new System.Drawing.Size(60, 21);
      this._resetButton.TabIndex = 6;
      this._resetButton.Text = "Defaults";
      this._toolTip.SetToolTip(this._resetButton, "Resets settings to default values.");
      this._resetButton.UseVisualStyleBackColor = true;
      this._resetButton.Click += new System.EventHandler(this.DefaultsButton_Click);
      // 
      // Ppg4Notifications
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this._resetButton);
      this.Controls.Add(this._warnRdpSessionCheckBox);
      this.Controls.Add(this._warnIncompatibleAppsCheckBox);
      this.Controls.Add(this._warnNvidiaApiCheckBox);
      this.Controls.Add(this._showTipsCheckBox);
      this.Controls.Add(this._confirmOnAppExitButtonClickCheckBox);
      this.Controls.Add(this._confirmBeforeSigningOutCheckBox);
      this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "Ppg4Notifications";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.Size = new System.Drawing.Size(369, 229);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    private System.Windows.Forms.CheckBox _confirmOnAppExitButtonClickCheckBox;
    private System.Windows.Forms.CheckBox _confirmBeforeSigningOutCheckBox;
    private System.Windows.Forms.CheckBox _showTipsCheckBox;
    private System.Windows.Forms.CheckBox _warnNvidiaApiCheckBox;
    private System.Windows.Forms.CheckBox _warnIncompatibleAppsCheckBox;
    private System.Windows.Forms.CheckBox _warnRdpSessionCheckBox;
    private System.Windows.Forms.Button _resetButton;
    private System.Windows.Forms.ToolTip _toolTip;
  }
}
