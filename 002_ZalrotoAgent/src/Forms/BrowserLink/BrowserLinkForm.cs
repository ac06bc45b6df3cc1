/*
 * Shown when the shell could not open a link: tells so, shows the link in a read-only box where it
 * can be selected, and copies it to the clipboard on Copy. Retry closes the dialog with
 * DialogResult.Retry, so that the caller tries to open the link again; Close (and Escape) closes
 * it with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace Zalroto.Agent.Forms.BrowserLink
{
    public partial class BrowserLinkForm : Form
    {
        public BrowserLinkForm(Form owner, Uri uri)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));

            InitializeComponent();

            _linkTextBox.Text = uri.AbsoluteUri;
        }

        private void BrowserLinkForm_Shown(object sender, EventArgs e)
        {
            _linkTextBox.Focus();
            _linkTextBox.SelectAll();
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(_linkTextBox.Text);
        }
    }
}
