/*
 * A modal sign-in dialog that collects a username and pairing code. The constructor stores the
 * trimmed starting values, Load copies them into the textboxes, and each edit re-evaluates whether
 * OK is enabled. OK's Click copies the trimmed text back into the public properties before the
 * dialog closes. FillValuesAndAccept lets code fill the fields and click OK if both are filled.
 */
using Zalroto.Common.Interop;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalroto.Agent.Forms.ManualSignIn
{
    internal sealed class ManualSignInForm : Form
    {
        private const int EM_SETCUEBANNER = 0x1501;

        /// <summary>
        /// Set by FormClosed so that FillValuesAndAccept ignores calls that arrive after the dialog
        /// has closed.
        /// </summary>
        private bool _isClosed;

        private IContainer components;
        private Button _okButton;
        private Button _cancelButton;
        private Label _messageLabel;
        private ToolTip _toolTip;
        private Label _spcLabel;
        private Label _usernameLabel;
        private TextBox _pairingCodeTextbox;
        private TextBox _usernameTextbox;

        public ManualSignInForm(Form owner, string username, string securePairingCode)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));

            InitializeComponent();

            // Null becomes empty. The textboxes are filled only on Load, which replaces the
            // designer's placeholder text.
            Username = username?.Trim() ?? string.Empty;
            SecurePairingCode = securePairingCode?.Trim() ?? string.Empty;
        }

        public string Username { get; private set; }
        public string SecurePairingCode { get; private set; }

        private void Form_Load(object sender, EventArgs e)
        {
            _usernameTextbox.Text = Username;
            _pairingCodeTextbox.Text = SecurePairingCode;

            User32Dll.SendMessage(_usernameTextbox.Handle, EM_SETCUEBANNER, 
                IntPtr.Zero, Properties.Resources.DlgManualSignIn_CueBanner_Username);

            User32Dll.SendMessage(_pairingCodeTextbox.Handle, EM_SETCUEBANNER, 
                IntPtr.Zero, Properties.Resources.DlgManualSignIn_CueBanner_PairingCode);

            UpdateControlStates();
        }

        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            _isClosed = true;
        }

        private void UnOrSpc_ModifiedChanged(object sender, EventArgs e)
        {
            // ModifiedChanged fires only when Modified changes, so resetting it lets the next
            // keystroke raise the event again.
            _usernameTextbox.Modified = _pairingCodeTextbox.Modified = false;
            UpdateControlStates();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // OK's DialogResult closes the dialog, so the properties must be updated here. Cancel
            // keeps the constructor values.
            Username = _usernameTextbox.Text.Trim();
            SecurePairingCode = _pairingCodeTextbox.Text.Trim();
        }

        internal void FillValuesAndAccept(string username, string securePairingCode)
        {
            if (_isClosed)
                return;

            // Null or empty arguments leave the existing text in place.
            if (!string.IsNullOrEmpty(username))
                _usernameTextbox.Text = username.Trim();

            if (!string.IsNullOrEmpty(securePairingCode))
                _pairingCodeTextbox.Text = securePairingCode.Trim().ToUpper();

            // Called directly because setting Text from code does not count as a user edit.
            UpdateControlStates();

            // For example, if the username is still blank, OK stays disabled and the dialog
            // remains open.
            if (_okButton.Enabled)
                _okButton.PerformClick();
        }

        private void UpdateControlStates()
        {
            // Text that is only whitespace counts as empty.
            _okButton.Enabled = _usernameTextbox.Text.Trim().Length > 0 
                && _pairingCodeTextbox.Text.Trim().Length > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            _okButton = new Button();
            _cancelButton = new Button();
            _messageLabel = new Label();
            _toolTip = new ToolTip(components);
            _spcLabel = new Label();
            _usernameLabel = new Label();
            _pairingCodeTextbox = new TextBox();
            _usernameTextbox = new TextBox();
            SuspendLayout();
            // 
            // _okButton
            // 
            _okButton.Anchor = AnchorStyles.Bottom;
            _okButton.AutoSize = true;
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(92, 127);
            _okButton.Margin = new Padding(0, 8, 0, 5);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(70, 24);
            _okButton.TabIndex = 5;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Bottom;
            _cancelButton.AutoSize = true;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(178, 127);
            _cancelButton.Margin = new Padding(8, 0, 0, 0);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(70, 24);
            _cancelButton.TabIndex = 6;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _messageLabel
            // 
            _messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _messageLabel.Location = new Point(8, 9);
            _messageLabel.Margin = new Padding(0, 3, 0, 3);
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Size = new Size(325, 32);
            _messageLabel.TabIndex = 0;
            _messageLabel.Text = "Your username and pairing code can be found in the Zalroto VR app, on the Computers tab.";
            _messageLabel.TextAlign = ContentAlignment.MiddleLeft;
            _messageLabel.UseMnemonic = false;
            // 
            // _spcLabel
            // 
            _spcLabel.Anchor = AnchorStyles.Bottom;
            _spcLabel.AutoSize = true;
            _spcLabel.Location = new Point(55, 86);
            _spcLabel.Margin = new Padding(0, 0, 3, 0);
            _spcLabel.Name = "_spcLabel";
            _spcLabel.Size = new Size(71, 13);
            _spcLabel.TabIndex = 3;
            _spcLabel.Text = "&Pairing code";
            _spcLabel.TextAlign = ContentAlignment.MiddleRight;
            _toolTip.SetToolTip(_spcLabel, "See the \"Computers\" tab in the VR app for your current secure pairing code");
            // 
            // _usernameLabel
            // 
            _usernameLabel.Anchor = AnchorStyles.Bottom;
            _usernameLabel.AutoSize = true;
            _usernameLabel.Location = new Point(55, 59);
            _usernameLabel.Margin = new Padding(0, 0, 3, 0);
            _usernameLabel.Name = "_usernameLabel";
            _usernameLabel.Size = new Size(58, 13);
            _usernameLabel.TabIndex = 1;
            _usernameLabel.Text = "&Username";
            _usernameLabel.TextAlign = ContentAlignment.MiddleRight;
            _toolTip.SetToolTip(_usernameLabel, "Your Zalroto account username");
            // 
            // _pairingCodeTextbox
            // 
            _pairingCodeTextbox.Anchor = AnchorStyles.Bottom;
            _pairingCodeTextbox.CharacterCasing = CharacterCasing.Upper;
            _pairingCodeTextbox.Location = new Point(129, 83);
            _pairingCodeTextbox.Margin = new Padding(0);
            _pairingCodeTextbox.Name = "_pairingCodeTextbox";
            _pairingCodeTextbox.Size = new Size(50, 22);
            _pairingCodeTextbox.TabIndex = 4;
            _pairingCodeTextbox.Text = "XXXX";
            _toolTip.SetToolTip(_pairingCodeTextbox, "See the \"Computers\" tab in the VR app for your current secure pairing code");
            _pairingCodeTextbox.ModifiedChanged += UnOrSpc_ModifiedChanged;
            // 
            // _usernameTextbox
            // 
            _usernameTextbox.Anchor = AnchorStyles.Bottom;
            _usernameTextbox.Location = new Point(130, 56);
            _usernameTextbox.Margin = new Padding(0);
            _usernameTextbox.Name = "_usernameTextbox";
            _usernameTextbox.Size = new Size(155, 22);
            _usernameTextbox.TabIndex = 2;
            _usernameTextbox.Text = "Username";
            _toolTip.SetToolTip(_usernameTextbox, "Your Zalroto account username");
            _usernameTextbox.ModifiedChanged += UnOrSpc_ModifiedChanged;
            // 
            // ManualSignInForm
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = _cancelButton;
            ClientSize = new Size(341, 161);
            Controls.Add(_pairingCodeTextbox);
            Controls.Add(_usernameTextbox);
            Controls.Add(_messageLabel);
            Controls.Add(_usernameLabel);
            Controls.Add(_spcLabel);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(2);
            MaximizeBox = false;
            MaximumSize = new Size(423, 218);
            MinimizeBox = false;
            MinimumSize = new Size(323, 197);
            Name = "ManualSignInForm";
            Padding = new Padding(8);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Zalroto - Manual Sign In";
            FormClosed += Form_Closed;
            Load += Form_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
