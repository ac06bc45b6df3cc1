/*
 * Shows a modal, borderless form that paints its own gradient background and lets the user drag
 * the window by pressing anywhere on the main layout panel. The constructor requires a non-null
 * owner and builds the controls, then sizes the logo for the current DPI. Pressing the upgrade
 * button tries to open a purchase URI through Program.ShellOpenUri and falls back to a
 * BrowserLinkForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Properties;

namespace Zalroto.Agent.Forms.UnavailableRes
{
    public class UnavailableResForm : Form
    {
        public UnavailableResForm(Form owner)
        {
            // A null owner throws before any controls are created.
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));

            InitializeComponent();

            // This must run after InitializeComponent, because the picture box and its 40x40 size
            // exist only once that method has run.
            _logoPictureBox.Image = GetScaledBitmap(Resources.Ico_Zalroto_Logo, _logoPictureBox.Size);
        }

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        public const int HT_CAPTION = 0x2;
        public const int WM_NCLBUTTONDOWN = 0xA1;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A new brush is built on every paint so that it matches the current client size, and
            // the using block disposes it after the fill.
            using (var brush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(140, 31, 71), Color.FromArgb(37, 10, 48), LinearGradientMode.Horizontal))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
        {
            // The smaller side sets the square size, so at 144 DPI a 40x40 box gives 40*144/96 =
            // 60 device pixels.
            var deviceLength = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
            using (icon)
            using (var scaledIcon = new Icon(icon, new Size(deviceLength, deviceLength)))
            {
                return scaledIcon.ToBitmap();
            }
        }


        private void TlpV_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Windows treats this press as a title-bar click and runs its own move loop, which
                // drags the borderless form.
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void TlpV_MouseMove(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
        }

        private void TlpV_MouseUp(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
        }

        private void GradientButton_Click(object sender, EventArgs e)
        {
            var uri = new Uri("https://vendor.example/getpro");

            DialogResult result;

            // A successful shell open ends the loop, and the link dialog triggers another attempt
            // only when it returns Retry. Because the button's DialogResult is OK, the form closes
            // once this handler returns.
            do
            {
                if (!Program.ShellOpenUri(uri))
                {
                    using (var form = new BrowserLinkForm(FindForm(), uri))
                        result = form.ShowDialog();
                }
                else break;
            } while (result == DialogResult.Retry);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanelV;
        private TableLayoutPanel _tableLayoutPanelH;
        private PictureBox _logoPictureBox;
        private Label _labelCaption;
        private Button _closeButton;
        private Label _labelText;
        private Zalroto.Agent.Controls.GradientButton _gradientButton;

        private void InitializeComponent()
        {
            _tableLayoutPanelV = new TableLayoutPanel();
            _gradientButton = new Zalroto.Agent.Controls.GradientButton();
            _tableLayoutPanelH = new TableLayoutPanel();
            _closeButton = new Button();
            _logoPictureBox = new PictureBox();
            _labelCaption = new Label();
            _labelText = new Label();
            _tableLayoutPanelV.SuspendLayout();
            _tableLayoutPanelH.SuspendLayout();
            ((ISupportInitialize)_logoPictureBox).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanelV
            // 
            _tableLayoutPanelV.BackColor = Color.Transparent;
            _tableLayoutPanelV.ColumnCount = 3;
            _tableLayoutPanelV.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayoutPanelV.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanelV.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayoutPanelV.Controls.Add(_gradientButton, 1, 4);
            _tableLayoutPanelV.Controls.Add(_tableLayoutPanelH, 0, 0);
            _tableLayoutPanelV.Controls.Add(_labelText, 1, 2);
            _tableLayoutPanelV.Dock = DockStyle.Fill;
            _tableLayoutPanelV.Location = new Point(0, 0);
            _tableLayoutPanelV.Name = "_tableLayoutPanelV";
            _tableLayoutPanelV.RowCount = 6;
            _tableLayoutPanelV.RowStyles.Add(new RowStyle());
            _tableLayoutPanelV.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            _tableLayoutPanelV.RowStyles.Add(new RowStyle());
            _tableLayoutPanelV.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            _tableLayoutPanelV.RowStyles.Add(new RowStyle());
            _tableLayoutPanelV.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            _tableLayoutPanelV.Size = new Size(685, 404);
            _tableLayoutPanelV.TabIndex = 0;
            _tableLayoutPanelV.MouseDown += TlpV_MouseDown;
            _tableLayoutPanelV.MouseMove += TlpV_MouseDown;
            _tableLayoutPanelV.MouseUp += TlpV_MouseUp;
            // 
            // _gradientButton
            // 
            _gradientButton.DialogResult = DialogResult.OK;
            _gradientButton.FlatAppearance.BorderSize = 0;
            _gradientButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _gradientButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            _gradientButton.FlatStyle = FlatStyle.Flat;
            _gradientButton.Font = new Font("Bahnschrift", 27.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _gradientButton.Location = new Point(117, 256);
            _gradientButton.Name = "_gradientButton";
            _gradientButton.Size = new Size(450, 85);
            _gradientButton.TabIndex = 2;
            _gradientButton.Text = "GET ZALROTO PRO";
            _gradientButton.UseMnemonic = false;
            _gradientButton.Click += GradientButton_Click;
            // 
            // _tableLayoutPanelH
            // 
            _tableLayoutPanelH.AutoSize = true;
            _tableLayoutPanelH.ColumnCount = 3;
            _tableLayoutPanelV.SetColumnSpan(_tableLayoutPanelH, 3);
            _tableLayoutPanelH.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanelH.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanelH.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanelH.Controls.Add(_closeButton, 2, 0);
            _tableLayoutPanelH.Controls.Add(_labelCaption, 1, 0);
            _tableLayoutPanelH.Controls.Add(_logoPictureBox, 0, 0);
            _tableLayoutPanelH.Dock = DockStyle.Fill;
            _tableLayoutPanelH.Location = new Point(3, 3);
            _tableLayoutPanelH.Name = "_tableLayoutPanelH";
            _tableLayoutPanelH.RowCount = 1;
            _tableLayoutPanelH.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanelH.Size = new Size(679, 48);
            _tableLayoutPanelH.TabIndex = 0;
            // 
            // _closeButton
            // 
            _closeButton.BackColor = Color.Transparent;
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.FlatStyle = FlatStyle.Popup;
            _closeButton.Font = new Font("Bahnschrift", 26.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _closeButton.Location = new Point(631, 0);
            _closeButton.Margin = new Padding(0);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(48, 48);
            _closeButton.TabIndex = 3;
            _closeButton.Text = "✕";
            _closeButton.UseMnemonic = false;
            _closeButton.UseVisualStyleBackColor = false;
            // 
            // _logoPictureBox
            // 
            _logoPictureBox.BackColor = Color.Transparent;
            _logoPictureBox.Location = new Point(8, 8);
            _logoPictureBox.Margin = new Padding(8, 8, 8, 0);
            _logoPictureBox.Name = "_logoPictureBox";
            _logoPictureBox.Size = new Size(40, 40);
            _logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _logoPictureBox.TabIndex = 2;
            _logoPictureBox.TabStop = false;
            // 
            // _labelCaption
            // 
            _labelCaption.AutoSize = true;
            _labelCaption.Dock = DockStyle.Fill;
            _labelCaption.Font = new Font("Bahnschrift", 20.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labelCaption.Location = new Point(56, 4);
            _labelCaption.Margin = new Padding(0, 4, 0, 0);
            _labelCaption.Name = "_labelCaption";
            _labelCaption.Size = new Size(575, 44);
            _labelCaption.TabIndex = 0;
            _labelCaption.Text = "Get Zalroto PRO to use this resolution";
            _labelCaption.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelText
            // 
            _labelText.Dock = DockStyle.Fill;
            _labelText.Font = new Font("Bahnschrift", 30F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _labelText.Location = new Point(114, 113);
            _labelText.Margin = new Padding(0);
            _labelText.Name = "_labelText";
            _labelText.Size = new Size(456, 111);
            _labelText.TabIndex = 1;
            _labelText.Text = "This resolution is only available on PRO.";
            _labelText.TextAlign = ContentAlignment.MiddleCenter;
            _labelText.UseMnemonic = false;
            // 
            // UnavailableResForm
            // 
            AcceptButton = _gradientButton;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(76, 17, 57);
            CancelButton = _closeButton;
            ClientSize = new Size(685, 404);
            Controls.Add(_tableLayoutPanelV);
            Font = new Font("Bahnschrift SemiBold", 24F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ForeColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UnavailableResForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Get Zalroto PRO";
            _tableLayoutPanelV.ResumeLayout(false);
            _tableLayoutPanelV.PerformLayout();
            _tableLayoutPanelH.ResumeLayout(false);
            _tableLayoutPanelH.PerformLayout();
            ((ISupportInitialize)_logoPictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
