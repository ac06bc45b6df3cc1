/*
 * Shows the saved sign-out and exit confirmation flags and the startup warning flags as check
 * boxes, and writes them back to Program.Config when the page is applied. The constructor copies
 * each config flag into its box. Every box change and the Defaults button set Modified, which
 * raises ModifiedChanged only when the flag flips. OnApply stores the box states and clears
 * Modified again.
 */
using System;
using System.Windows.Forms;
using Zalroto.Common.Interop;

namespace Zalroto.Agent.Forms.Options
{
  public partial class Ppg4Notifications : UserControl, IPropertyPage
  {
    /// <summary>
    /// InitializeComponent must run first, because it creates the check boxes that the following
    /// lines fill from the config.
    /// </summary>
    public Ppg4Notifications()
    {
      InitializeComponent();

      _confirmBeforeSigningOutCheckBox.Checked = Program.Config.ConfirmOnUserSignOut;
      _confirmOnAppExitButtonClickCheckBox.Checked = Program.Config.ConfirmOnExitButton;
      _warnNvidiaApiCheckBox.Checked = Program.Config.StartupWarnNvencTooOld;
      _warnIncompatibleAppsCheckBox.Checked = Program.Config.StartupWarnIncompatibleApps;
      _warnRdpSessionCheckBox.Checked = Program.Config.StartupWarnRdpServerSession;
      _showTipsCheckBox.Checked = Program.Config.StartupShowTips;
      Modified = false;
    }

    public event EventHandler ModifiedChanged;

    private bool _modified;
    /// <summary>
    /// The private setter raises ModifiedChanged only on a real transition, so repeated edits while
    /// already modified raise no further events.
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
    /// Each config property is written only when it differs from its box, so unchanged settings are
    /// never reassigned; the method always reports success.
    /// </summary>
    public bool OnApply()
    {
      if (Program.Config.StartupShowTips != _showTipsCheckBox.Checked)
      {
        Program.Config.StartupShowTips = _showTipsCheckBox.Checked;
      }

      if (Program.Config.ConfirmOnUserSignOut != _confirmBeforeSigningOutCheckBox.Checked)
      {
        Program.Config.ConfirmOnUserSignOut = _confirmBeforeSigningOutCheckBox.Checked;
      }

      if (Program.Config.ConfirmOnExitButton != _confirmOnAppExitButtonClickCheckBox.Checked)
      {
        Program.Config.ConfirmOnExitButton = _confirmOnAppExitButtonClickCheckBox.Checked;
      }

      if (Program.Config.StartupWarnNvencTooOld != _warnNvidiaApiCheckBox.Checked)
      {
        Program.Config.StartupWarnNvencTooOld = _warnNvidiaApiCheckBox.Checked;
      }

      if (Program.Config.StartupWarnIncompatibleApps != _warnIncompatibleAppsCheckBox.Checked)
      {
        Program.Config.StartupWarnIncompatibleApps = _warnIncompatibleAppsCheckBox.Checked;
      }

      if (Program.Config.StartupWarnRdpServerSession != _warnRdpSessionCheckBox.Checked)
      {
        Program.Config.StartupWarnRdpServerSession = _warnRdpSessionCheckBox.Checked;
      }

      // Clearing the flag here raises ModifiedChanged once, telling listeners the page no longer
      // holds unsaved edits.
      Modified = false;
      return true;
    }

    /// <summary>
    /// All six CheckedChanged handlers only mark the page as modified; nothing is stored until
    /// OnApply.
    /// </summary>
    private void ShowTipsCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    private void ConfirmBeforeSigningOutCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    private void ConfirmBeforeExitingAppCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    private void WarnNvidiaApiCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    private void WarnIncompatibleAppsCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    private void WarnRdpSessionCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      Modified = true;
    }

    /// <summary>
    /// Every default is on, including the tips box, which the layout keeps hidden.
    /// </summary>
    private void DefaultsButton_Click(object sender, EventArgs e)
    {
      _showTipsCheckBox.Checked = true;
      _confirmBeforeSigningOutCheckBox.Checked = true;
      _confirmOnAppExitButtonClickCheckBox.Checked = true;
      _warnNvidiaApiCheckBox.Checked = true;
      _warnIncompatibleAppsCheckBox.Checked = true;
      _warnRdpSessionCheckBox.Checked = true;
      // Setting the flag directly is needed because a box that was already checked raises no
      // CheckedChanged, so the reset could otherwise go unmarked.
      Modified = true;
    }
  }
}
