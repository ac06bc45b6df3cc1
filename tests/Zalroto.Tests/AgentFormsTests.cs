using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalroto.Agent;
using Zalroto.Agent.Controls;
using Zalroto.Agent.Forms.BrowserLink;
using Zalroto.Agent.Forms.Options;
using Zalroto.Agent.Properties;
using Zalroto.Common.Config;

namespace Zalroto.Tests
{
    /// <summary>
    /// Rules of the agent's small classes that jobs A4, A6 and A12 rest on, and the resources the agent uses. The
    /// OptionsForm test reads and writes the config file: run it under flock /tmp/global.lock.
    /// </summary>
    public class AgentFormsTests
    {
        [Fact]
        public void OptionsFormEnablesApplyOnlyWhileAPageIsModified()
        {
            string path = SchemaCurrent.DefaultFullPath;
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                typeof(Program).GetProperty(nameof(Program.Config)).SetValue(null, new SchemaCurrent());
                using (var owner = new Form())
                using (var form = new OptionsForm(owner, OptionsForm.PageIndex.Notifications))
                {
                    form.Show();
                    var page = (Ppg4Notifications)form.Controls.Find("_tabPage4Notifications", true)[0].Controls[0];
                    var tips = (CheckBox)page.Controls.Find("_showTipsCheckBox", true)[0];
                    var apply = (Button)form.Controls.Find("_applyButton", true)[0];
                    apply.PerformClick();
                    Assert.False(apply.Enabled);
                    int changes = 0;
                    page.ModifiedChanged += (s, e) => changes++;

                    tips.Checked = !tips.Checked;
                    tips.Checked = !tips.Checked;
                    Assert.True(page.Modified && apply.Enabled);
                    Assert.Equal(1, changes);

                    apply.PerformClick();
                    Assert.False(page.Modified || apply.Enabled);
                    Assert.Equal(2, changes);
                }
            }
            finally
            {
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
                menu.Items.AddRange(new ToolStripItem[] { first, new ToolStripMenuItem(), second, new ToolStripSeparator(), beyond });
                beyond.Checked = true;
                first.Checked = true;
                second.Checked = true;

                Assert.False(first.Checked);
                Assert.True(second.Checked && beyond.Checked);
            }
        }

        [Theory]
        [InlineData(true, DialogResult.Retry)]
        [InlineData(false, DialogResult.Cancel)]
        public void BrowserLinkFormAnswersRetryOrClose(bool retry, DialogResult expected)
        {
            using (var owner = new Form())
            using (var form = new BrowserLinkForm(owner, new Uri("https://vendor.example/getpro")))
            {
                form.Shown += (s, e) => (retry ? form.AcceptButton : form.CancelButton).PerformClick();
                Assert.Equal(expected, form.ShowDialog());
            }
        }

        [Fact]
        public void EveryResourceTheAgentUsesResolves()
        {
            const string used = "DlgLogUpload_Status_UploadCanceled DlgLogUpload_Status_UploadFailed DlgLogUpload_Status_UploadSuccessful " +
                "DlgLogUpload_Status_UploadingPleaseWait DlgLogZip_Status_CompressFailed DlgLogZip_Status_CompressSuccessful " +
                "DlgLogZip_Status_CompressingPleaseWait DlgManualSignIn_CueBanner_PairingCode DlgManualSignIn_CueBanner_Username " +
                "DlgOptions_PpgConnection_AdbDeviceSelected_f DlgOptions_PpgConnection_AdbDevice_f DlgWiFiDirect_AdditionalInfo " +
                "DlgWiFiDirect_ArgStart DlgWiFiDirect_ArgStarted DlgWiFiDirect_ArgStop DlgWiFiDirect_ArgStopped " +
                "DlgWiFiDirect_ErrorPassphraseIsTooShort DlgWiFiDirect_ErrorSsidIsTooShort DlgWiFiDirect_Tos_BluetoothDeviceOff " +
                "DlgWiFiDirect_Tos_EntitlementCheckFailure DlgWiFiDirect_Tos_EntitlementCheckTimeout " +
                "DlgWiFiDirect_Tos_MobileBroadbandDeviceOff DlgWiFiDirect_Tos_NetworkLimitedConnectivity " +
                "DlgWiFiDirect_Tos_OperationInProgress DlgWiFiDirect_Tos_Success DlgWiFiDirect_Tos_Unknown " +
                "DlgWiFiDirect_Tos_WiFiDeviceOff DlgWiFiDirect_UnableToStartOrStop General_ButtonText_Cancel " +
                "General_ButtonText_Close General_NofM Main_VirtualDisplay_ResolutionDropdownItem_f Ico_Mbi_Error " +
                "Ico_Mbi_Information Ico_Mbi_Warning Ico_Wfd_Success Ico_Options_Ppg2Connection_Usb " +
                "Ico_Options_Ppg3Audio_Microphone Ico_Options_Ppg3Audio_Speaker Ico_Zalroto_Logo btn_copy_disabled " +
                "btn_copy_hover btn_copy_normal folder_hover folder_normal img_wfd_logo";
            foreach (string name in used.Split(' '))
            {
                Assert.True(typeof(Resources).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) != null, name);
            }
            // WifiDirectForm formats these two with no argument.
            Assert.DoesNotContain("{0}", Resources.DlgWiFiDirect_Tos_MobileBroadbandDeviceOff + Resources.DlgWiFiDirect_Tos_OperationInProgress);

            Assert.NotNull(new ComponentResourceManager(typeof(Agent.Forms.WiFiDirect.WifiDirectForm)).GetString("_headerLabel.Text"));
            Assert.NotNull(new ComponentResourceManager(typeof(Ppg5Quality)).GetString("_encodeQualityBlurbLabel.Text"));
            Assert.NotNull(new ComponentResourceManager(typeof(Ppg7Diagnostics)).GetString("_uploadLogsLabel.Text"));
        }
    }
}
