namespace Zalroto.Agent.Forms.BrowserLink
{
    partial class BrowserLinkForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._messageLabel = new System.Windows.Forms.Label();
            this._linkTextBox = new System.Windows.Forms.TextBox();
            this._copyButton = new System.Windows.Forms.Button();
            this._retryButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _messageLabel
            // 
            this._messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._messageLabel.Location = new System.Drawing.Point(12, 12);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.Size = new System.Drawing.Size(396, 40);
            this._messageLabel.TabIndex = 0;
            this._messageLabel.Text = "The link could not be opened in a web browser. Copy it into your browser\'s address bar, or open a browser and try again.";
            this._messageLabel.UseMnemonic = false;
            // 
            // _linkTextBox
            // 
            this._linkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._linkTextBox.Location = new System.Drawing.Point(12, 58);
            this._linkTextBox.Name = "_linkTextBox";
            this._linkTextBox.ReadOnly = true;
            this._linkTextBox.Size = new System.Drawing.Size(315, 22);
            this._linkTextBox.TabIndex = 1;
            // 
            // _copyButton
            // 
            this._copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._copyButton.Location = new System.Drawing.Point(333, 57);
            this._copyButton.Name = "_copyButton";
            this._copyButton.Size = new System.Drawing.Size(75, 23);
            this._copyButton.TabIndex = 2;
            this._copyButton.Text = "&Copy";
            this._copyButton.UseVisualStyleBackColor = true;
            this._copyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // _retryButton
            // 
            this._retryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._retryButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this._retryButton.Location = new System.Drawing.Point(252, 96);
            this._retryButton.Name = "_retryButton";
            this._retryButton.Size = new System.Drawing.Size(75, 23);
            this._retryButton.TabIndex = 3;
            this._retryButton.Text = "&Retry";
            this._retryButton.UseVisualStyleBackColor = true;
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(333, 96);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 4;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            // 
            // BrowserLinkForm
            // 
            this.AcceptButton = this._retryButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(420, 131);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._linkTextBox);
            this.Controls.Add(this._copyButton);
            this.Controls.Add(this._retryButton);
            this.Controls.Add(this._closeButton);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowserLinkForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zalroto - Open link";
            this.Shown += new System.EventHandler(this.BrowserLinkForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.TextBox _linkTextBox;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _retryButton;
        private System.Windows.Forms.Button _closeButton;
    }
}
