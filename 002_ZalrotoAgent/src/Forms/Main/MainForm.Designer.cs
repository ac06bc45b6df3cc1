namespace Zalroto.Agent.Forms.Main
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip _menuStrip;
        private System.Windows.Forms.ToolStripMenuItem _fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _signInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _signOutMenuItem;
        private System.Windows.Forms.ToolStripSeparator _fileSeparator;
        private System.Windows.Forms.ToolStripMenuItem _exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _virtualDisplaysMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd1EnableMenuItem;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd1LandscapeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd1LandscapeUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd1LandscapeUnlockSeparator;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd1PortraitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd1PortraitUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd1PortraitUnlockSeparator;
        private System.Windows.Forms.ToolStripSeparator _vd2Separator;
        private System.Windows.Forms.ToolStripMenuItem _vd2EnableMenuItem;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd2LandscapeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd2LandscapeUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd2LandscapeUnlockSeparator;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd2PortraitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd2PortraitUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd2PortraitUnlockSeparator;
        private System.Windows.Forms.ToolStripSeparator _vd3Separator;
        private System.Windows.Forms.ToolStripMenuItem _vd3EnableMenuItem;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd3LandscapeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd3LandscapeUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd3LandscapeUnlockSeparator;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd3PortraitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd3PortraitUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd3PortraitUnlockSeparator;
        private System.Windows.Forms.ToolStripSeparator _vd4Separator;
        private System.Windows.Forms.ToolStripMenuItem _vd4EnableMenuItem;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd4LandscapeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd4LandscapeUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd4LandscapeUnlockSeparator;
        private Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem _vd4PortraitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _vd4PortraitUnlockMenuItem;
        private System.Windows.Forms.ToolStripSeparator _vd4PortraitUnlockSeparator;
        private System.Windows.Forms.ToolStripSeparator _vdAdditionalSeparator;
        private System.Windows.Forms.ToolStripMenuItem _vdAdditionalMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _toolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _wifiDirectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _uploadLogsMenuItem;
        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _accountStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _sessionStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _messageLabel;
        private System.Windows.Forms.NotifyIcon _notifyIcon;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _menuStrip = new System.Windows.Forms.MenuStrip();
            _fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _signInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _signOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _fileSeparator = new System.Windows.Forms.ToolStripSeparator();
            _exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _virtualDisplaysMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd1EnableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd1LandscapeMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd1LandscapeUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd1LandscapeUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd1PortraitMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd1PortraitUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd1PortraitUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd2Separator = new System.Windows.Forms.ToolStripSeparator();
            _vd2EnableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd2LandscapeMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd2LandscapeUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd2LandscapeUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd2PortraitMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd2PortraitUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd2PortraitUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd3Separator = new System.Windows.Forms.ToolStripSeparator();
            _vd3EnableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd3LandscapeMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd3LandscapeUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd3LandscapeUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd3PortraitMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd3PortraitUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd3PortraitUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd4Separator = new System.Windows.Forms.ToolStripSeparator();
            _vd4EnableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd4LandscapeMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd4LandscapeUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd4LandscapeUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vd4PortraitMenuItem = new Zalroto.Agent.Controls.ToolStripRadioButtonMenuItem();
            _vd4PortraitUnlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _vd4PortraitUnlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vdAdditionalSeparator = new System.Windows.Forms.ToolStripSeparator();
            _vdAdditionalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _wifiDirectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _uploadLogsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _statusStrip = new System.Windows.Forms.StatusStrip();
            _accountStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            _sessionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            _messageLabel = new System.Windows.Forms.ToolStripStatusLabel();
            _notifyIcon = new System.Windows.Forms.NotifyIcon(components);
            _menuStrip.SuspendLayout();
            _statusStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _menuStrip
            // 
            _menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _fileMenuItem, _virtualDisplaysMenuItem, _toolsMenuItem });
            _menuStrip.Name = "_menuStrip";
            _menuStrip.Location = new System.Drawing.Point(0, 0);
            // 
            // _fileMenuItem
            // 
            _fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _signInMenuItem, _signOutMenuItem, _fileSeparator, _exitMenuItem });
            _fileMenuItem.Name = "_fileMenuItem";
            _fileMenuItem.Text = "&File";
            // 
            // _signInMenuItem
            // 
            _signInMenuItem.Name = "_signInMenuItem";
            _signInMenuItem.Text = "Sign &in...";
            _signInMenuItem.Click += SignInMenuItem_Click;
            // 
            // _signOutMenuItem
            // 
            _signOutMenuItem.Name = "_signOutMenuItem";
            _signOutMenuItem.Text = "Sign &out";
            _signOutMenuItem.Click += SignOutMenuItem_Click;
            // 
            // _fileSeparator
            // 
            _fileSeparator.Name = "_fileSeparator";
            // 
            // _exitMenuItem
            // 
            _exitMenuItem.Name = "_exitMenuItem";
            _exitMenuItem.Text = "E&xit";
            _exitMenuItem.Click += ExitMenuItem_Click;
            // 
            // _virtualDisplaysMenuItem
            // 
            _virtualDisplaysMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd1EnableMenuItem, _vd1LandscapeMenuItem, _vd1PortraitMenuItem, _vd2Separator, _vd2EnableMenuItem, _vd2LandscapeMenuItem, _vd2PortraitMenuItem, _vd3Separator, _vd3EnableMenuItem, _vd3LandscapeMenuItem, _vd3PortraitMenuItem, _vd4Separator, _vd4EnableMenuItem, _vd4LandscapeMenuItem, _vd4PortraitMenuItem, _vdAdditionalSeparator, _vdAdditionalMenuItem });
            _virtualDisplaysMenuItem.Name = "_virtualDisplaysMenuItem";
            _virtualDisplaysMenuItem.Text = "&Virtual Displays";
            // 
            // _vd1EnableMenuItem
            // 
            _vd1EnableMenuItem.Name = "_vd1EnableMenuItem";
            _vd1EnableMenuItem.CheckOnClick = true;
            _vd1EnableMenuItem.Text = "Virtual Display 1";
            // 
            // _vd1LandscapeMenuItem
            // 
            _vd1LandscapeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd1LandscapeUnlockMenuItem, _vd1LandscapeUnlockSeparator });
            _vd1LandscapeMenuItem.Name = "_vd1LandscapeMenuItem";
            _vd1LandscapeMenuItem.Text = "Landscape";
            // 
            // _vd1LandscapeUnlockMenuItem
            // 
            _vd1LandscapeUnlockMenuItem.Name = "_vd1LandscapeUnlockMenuItem";
            _vd1LandscapeUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd1LandscapeUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd1LandscapeUnlockSeparator
            // 
            _vd1LandscapeUnlockSeparator.Name = "_vd1LandscapeUnlockSeparator";
            // 
            // _vd1PortraitMenuItem
            // 
            _vd1PortraitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd1PortraitUnlockMenuItem, _vd1PortraitUnlockSeparator });
            _vd1PortraitMenuItem.Name = "_vd1PortraitMenuItem";
            _vd1PortraitMenuItem.Text = "Portrait";
            // 
            // _vd1PortraitUnlockMenuItem
            // 
            _vd1PortraitUnlockMenuItem.Name = "_vd1PortraitUnlockMenuItem";
            _vd1PortraitUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd1PortraitUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd1PortraitUnlockSeparator
            // 
            _vd1PortraitUnlockSeparator.Name = "_vd1PortraitUnlockSeparator";
            // 
            // _vd2Separator
            // 
            _vd2Separator.Name = "_vd2Separator";
            // 
            // _vd2EnableMenuItem
            // 
            _vd2EnableMenuItem.Name = "_vd2EnableMenuItem";
            _vd2EnableMenuItem.CheckOnClick = true;
            _vd2EnableMenuItem.Text = "Virtual Display 2";
            // 
            // _vd2LandscapeMenuItem
            // 
            _vd2LandscapeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd2LandscapeUnlockMenuItem, _vd2LandscapeUnlockSeparator });
            _vd2LandscapeMenuItem.Name = "_vd2LandscapeMenuItem";
            _vd2LandscapeMenuItem.Text = "Landscape";
            // 
            // _vd2LandscapeUnlockMenuItem
            // 
            _vd2LandscapeUnlockMenuItem.Name = "_vd2LandscapeUnlockMenuItem";
            _vd2LandscapeUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd2LandscapeUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd2LandscapeUnlockSeparator
            // 
            _vd2LandscapeUnlockSeparator.Name = "_vd2LandscapeUnlockSeparator";
            // 
            // _vd2PortraitMenuItem
            // 
            _vd2PortraitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd2PortraitUnlockMenuItem, _vd2PortraitUnlockSeparator });
            _vd2PortraitMenuItem.Name = "_vd2PortraitMenuItem";
            _vd2PortraitMenuItem.Text = "Portrait";
            // 
            // _vd2PortraitUnlockMenuItem
            // 
            _vd2PortraitUnlockMenuItem.Name = "_vd2PortraitUnlockMenuItem";
            _vd2PortraitUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd2PortraitUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd2PortraitUnlockSeparator
            // 
            _vd2PortraitUnlockSeparator.Name = "_vd2PortraitUnlockSeparator";
            // 
            // _vd3Separator
            // 
            _vd3Separator.Name = "_vd3Separator";
            // 
            // _vd3EnableMenuItem
            // 
            _vd3EnableMenuItem.Name = "_vd3EnableMenuItem";
            _vd3EnableMenuItem.CheckOnClick = true;
            _vd3EnableMenuItem.Text = "Virtual Display 3";
            // 
            // _vd3LandscapeMenuItem
            // 
            _vd3LandscapeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd3LandscapeUnlockMenuItem, _vd3LandscapeUnlockSeparator });
            _vd3LandscapeMenuItem.Name = "_vd3LandscapeMenuItem";
            _vd3LandscapeMenuItem.Text = "Landscape";
            // 
            // _vd3LandscapeUnlockMenuItem
            // 
            _vd3LandscapeUnlockMenuItem.Name = "_vd3LandscapeUnlockMenuItem";
            _vd3LandscapeUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd3LandscapeUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd3LandscapeUnlockSeparator
            // 
            _vd3LandscapeUnlockSeparator.Name = "_vd3LandscapeUnlockSeparator";
            // 
            // _vd3PortraitMenuItem
            // 
            _vd3PortraitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd3PortraitUnlockMenuItem, _vd3PortraitUnlockSeparator });
            _vd3PortraitMenuItem.Name = "_vd3PortraitMenuItem";
            _vd3PortraitMenuItem.Text = "Portrait";
            // 
            // _vd3PortraitUnlockMenuItem
            // 
            _vd3PortraitUnlockMenuItem.Name = "_vd3PortraitUnlockMenuItem";
            _vd3PortraitUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd3PortraitUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd3PortraitUnlockSeparator
            // 
            _vd3PortraitUnlockSeparator.Name = "_vd3PortraitUnlockSeparator";
            // 
            // _vd4Separator
            // 
            _vd4Separator.Name = "_vd4Separator";
            // 
            // _vd4EnableMenuItem
            // 
            _vd4EnableMenuItem.Name = "_vd4EnableMenuItem";
            _vd4EnableMenuItem.CheckOnClick = true;
            _vd4EnableMenuItem.Text = "Virtual Display 4";
            // 
            // _vd4LandscapeMenuItem
            // 
            _vd4LandscapeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd4LandscapeUnlockMenuItem, _vd4LandscapeUnlockSeparator });
            _vd4LandscapeMenuItem.Name = "_vd4LandscapeMenuItem";
            _vd4LandscapeMenuItem.Text = "Landscape";
            // 
            // _vd4LandscapeUnlockMenuItem
            // 
            _vd4LandscapeUnlockMenuItem.Name = "_vd4LandscapeUnlockMenuItem";
            _vd4LandscapeUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd4LandscapeUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd4LandscapeUnlockSeparator
            // 
            _vd4LandscapeUnlockSeparator.Name = "_vd4LandscapeUnlockSeparator";
            // 
            // _vd4PortraitMenuItem
            // 
            _vd4PortraitMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _vd4PortraitUnlockMenuItem, _vd4PortraitUnlockSeparator });
            _vd4PortraitMenuItem.Name = "_vd4PortraitMenuItem";
            _vd4PortraitMenuItem.Text = "Portrait";
            // 
            // _vd4PortraitUnlockMenuItem
            // 
            _vd4PortraitUnlockMenuItem.Name = "_vd4PortraitUnlockMenuItem";
            _vd4PortraitUnlockMenuItem.Text = "Unlock more resolutions...";
            _vd4PortraitUnlockMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _vd4PortraitUnlockSeparator
            // 
            _vd4PortraitUnlockSeparator.Name = "_vd4PortraitUnlockSeparator";
            // 
            // _vdAdditionalSeparator
            // 
            _vdAdditionalSeparator.Name = "_vdAdditionalSeparator";
            // 
            // _vdAdditionalMenuItem
            // 
            _vdAdditionalMenuItem.Name = "_vdAdditionalMenuItem";
            _vdAdditionalMenuItem.Text = "Additional virtual displays...";
            _vdAdditionalMenuItem.Click += UnavailableResMenuItem_Click;
            // 
            // _toolsMenuItem
            // 
            _toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _optionsMenuItem, _wifiDirectMenuItem, _uploadLogsMenuItem });
            _toolsMenuItem.Name = "_toolsMenuItem";
            _toolsMenuItem.Text = "&Tools";
            // 
            // _optionsMenuItem
            // 
            _optionsMenuItem.Name = "_optionsMenuItem";
            _optionsMenuItem.Text = "&Options...";
            _optionsMenuItem.Click += OptionsMenuItem_Click;
            // 
            // _wifiDirectMenuItem
            // 
            _wifiDirectMenuItem.Name = "_wifiDirectMenuItem";
            _wifiDirectMenuItem.Text = "&Wi-Fi Direct...";
            _wifiDirectMenuItem.Click += WifiDirectMenuItem_Click;
            // 
            // _uploadLogsMenuItem
            // 
            _uploadLogsMenuItem.Name = "_uploadLogsMenuItem";
            _uploadLogsMenuItem.Text = "&Upload logs...";
            _uploadLogsMenuItem.Click += UploadLogsMenuItem_Click;
            // 
            // _statusStrip
            // 
            _statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _accountStatusLabel, _sessionStatusLabel, _messageLabel });
            _statusStrip.Name = "_statusStrip";
            // 
            // _accountStatusLabel
            // 
            _accountStatusLabel.Name = "_accountStatusLabel";
            // 
            // _sessionStatusLabel
            // 
            _sessionStatusLabel.Name = "_sessionStatusLabel";
            // 
            // _messageLabel
            // 
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Spring = true;
            _messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _notifyIcon
            // 
            _notifyIcon.Text = "Zalroto";
            _notifyIcon.Visible = true;
            _notifyIcon.DoubleClick += NotifyIcon_DoubleClick;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(480, 160);
            Controls.Add(_statusStrip);
            Controls.Add(_menuStrip);
            MainMenuStrip = _menuStrip;
            Name = "MainForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Zalroto";
            FormClosing += Form_FormClosing;
            FormClosed += Form_FormClosed;
            Load += Form_Load;
            Resize += Form_Resize;
            Shown += Form_Shown;
            _menuStrip.ResumeLayout(false);
            _menuStrip.PerformLayout();
            _statusStrip.ResumeLayout(false);
            _statusStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
