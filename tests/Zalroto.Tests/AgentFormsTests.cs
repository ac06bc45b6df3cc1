/*
 * Drives three agent UI pieces in-process and checks their rules through the controls' names: the
 * options dialog's Apply button following a page's modified flag, radio menu items grouped between
 * separators, and the browser link dialog copying its link and closing with Retry. The options
 * test swaps in a fresh Program.Config and restores the config file's bytes afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zalroto.Agent;
using Zalroto.Agent.Controls;
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Forms.Options;
using Zalroto.Common.Config;

namespace Zalroto.Tests
{
    /// <summary>
    /// Rules of the agent's small classes that the virtual displays, the options dialog and the browser link rest on.
    /// The OptionsForm test reads and writes the config file: run it under flock /tmp/global.lock.
    /// </summary>
    public class AgentFormsTests
    {
        [Fact]
        public void OptionsFormEnablesApplyOnlyWhileAPageIsModified()
        {
            // The file's bytes are kept, or null when there is none, so the finally block can put
            // back exactly what was there.
            string path = SchemaCurrent.DefaultFullPath;
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                // Program.Config is replaced through reflection with a new SchemaCurrent, so the
                // dialog reads the file's current content.
                typeof(Program).GetProperty(nameof(Program.Config)).SetValue(null, new SchemaCurrent());
                using (var owner = new Form())
                using (var form = new OptionsForm(owner, OptionsForm.PageIndex.Notifications))
                {
                    form.Show();
                    var page = (Ppg4Notifications)form.Controls.Find("_tabPage4Notifications", true)[0].Controls[0];
                    var tips = (CheckBox)page.Controls.Find("_showTipsCheckBox", true)[0];
                    var apply = (Button)form.Controls.Find("_applyButton", true)[0];
                    Assert.False(apply.Enabled);
                    int changes = 0;
                    page.ModifiedChanged += (s, e) => changes++;

                    // Toggling twice leaves the box as it began, yet the page stays modified and
                    // ModifiedChanged fires once: the flag tracks edits, not a comparison with the
                    // saved value.
                    tips.Checked = !tips.Checked;
                    tips.Checked = !tips.Checked;
                    Assert.True(page.Modified && apply.Enabled);
                    Assert.Equal(1, changes);

                    // Apply clears the flag, which fires ModifiedChanged a second time and
                    // disables the button again.
                    apply.PerformClick();
                    Assert.False(page.Modified || apply.Enabled);
                    Assert.Equal(2, changes);
                }

                // The diagnostic-mode reminder box marks its page modified like the other boxes.
                using (var diagnostics = new Ppg7Diagnostics())
                {
                    var reminder = (CheckBox)diagnostics.Controls.Find("_diagnosticModeReminderCheckBox", true)[0];
                    reminder.Checked = !reminder.Checked;
                    Assert.True(diagnostics.Modified);
                }
            }
            finally
            {
                // Deleting first and rewriting only saved bytes leaves no file behind when none
                // existed before the test.
                File.Delete(path);
                if (saved != null) File.WriteAllBytes(path, saved);
            }
        }

        [Fact]
        public void CheckingARadioItemUnchecksTheOthersUpToTheSeparators()
        {
            var first = new ToolStripRadioButtonMenuItem();
            var second = new ToolStripRadioButtonMenuItem();
            var beyond = new ToolStripRadioButtonMenuItem();
            using (var menu = new ContextMenuStrip())
            {
                // The plain menu item between first and second does not split the group; the
                // separator does, so beyond belongs to another one.
                menu.Items.AddRange(new ToolStripItem[] { first, new ToolStripMenuItem(), second, new ToolStripSeparator(), beyond });
                beyond.Checked = true;
                first.Checked = true;
                // Checking second unchecks first, while beyond, past the separator, stays checked.
                second.Checked = true;

                Assert.False(first.Checked);
                Assert.True(second.Checked && beyond.Checked);
            }
        }

        [Fact]
        public void BrowserLinkFormCopiesTheLinkAndAnswersRetry()
        {
            using (var owner = new Form())
            using (var form = new BrowserLinkForm(owner, new Uri("https://vendor.example/getpro")))
            {
                // The clicks run from Shown so they happen inside the modal loop; AcceptButton
                // closing the dialog is what makes ShowDialog return Retry.
                form.Shown += (s, e) =>
                {
                    ((Button)form.Controls.Find("_copyButton", true)[0]).PerformClick();
                    form.AcceptButton.PerformClick();
                };
                Assert.Equal(DialogResult.Retry, form.ShowDialog());
            }
            // The copy button put the link on the clipboard unchanged.
            Assert.Equal("https://vendor.example/getpro", Clipboard.GetText());
        }
    }
}
