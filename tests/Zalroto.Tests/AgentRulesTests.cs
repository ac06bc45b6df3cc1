/*
 * Checks agent rules with the AgentSandbox base around each test: how VdStateManager turns
 * licensed features and stored config into display counts, enabled displays and offered
 * resolutions; how option pages map stored dates and the encode quality to their controls and back
 * on OnApply; which tab the options dialog opens on; and that closing the log upload dialog
 * cancels the upload. Each test sets state through Program.Config or ZalrotoAgentApi and checks it
 * afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zalroto.Agent;
using Zalroto.Agent.Forms.LogUpload;
using Zalroto.Agent.Forms.Main;
using Zalroto.Agent.Forms.Options;
using Zalroto.Agent.Properties;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    /// <summary>
    /// Rules that the virtual displays, licensed features, options dialog and log upload rest on: virtual-display state,
    /// option page values, the options dialog's first page and the upload dialog's close. Reads and writes the config
    /// file: run under flock /tmp/global.lock.
    /// </summary>
    public sealed class AgentRulesTests : AgentSandbox
    {
        [Fact]
        public void VdStateClampsTheLicensedCountMapsToADriverResolutionAndOffersLicensedOnes()
        {
            // The stored default 1000x1900 is not handed back as such: display 0 reads 1050x1680.
            Program.Config.ConfigAdapter.Write(SchemaCurrent.VirtualDisplay.Section, SchemaCurrent.VirtualDisplay.Keys.DefaultResolution, new Size(1000, 1900));
            Program.Config.SetDisplayEnable(1, true);
            Program.Config.SetDisplayEnable(3, true);
            var features = new FeaturesManager();
            using (var vd = new VdStateManager(features, null))
            {
                Assert.Equal(new Size(1050, 1680), vd.GetResolution(0));

                // Of the three offered, 1234x567 is dropped and the other two come back largest
                // first.
                features.UpdateFeatures("{\"resolution-options\":[\"1920x1080\",\"1234x567\",\"2560x1440\"]}");
                Assert.Equal(new[] { new Size(2560, 1440), new Size(1920, 1080) }, vd.AvailableResolutions);

                // Six licensed monitors are clamped to four, and display 3, enabled in config,
                // counts as enabled.
                features.UpdateFeatures("{\"virtual-monitors\":6}");
                Assert.Equal(4, vd.AuthorizedVdCount);
                Assert.True(vd.IsEnabled(3));

                // One licensed monitor still yields two displays; display 3 is then off for
                // VdStateManager though its config flag stays set, and with 1234x567 dropped,
                // 1920x1080 is still offered.
                features.UpdateFeatures("{\"virtual-monitors\":1,\"resolution-options\":[\"1234x567\"]}");
                Assert.Equal(2, vd.AuthorizedVdCount);
                Assert.True(vd.IsEnabled(1) && !vd.IsEnabled(3) && Program.Config.GetDisplayEnable(3));
                Assert.Equal(new[] { new Size(1920, 1080) }, vd.AvailableResolutions);
            }
        }

        [Fact]
        public void UpdateCheckAndDiagnosticReminderAreOnForAnyDateButTheDefault()
        {
            SchemaCurrent config = Program.Config;
            AssertDateRule(() => new Ppg1General(), "_startupCheckForUpdatesCheckBox", () => config.StartupCheckForUpdatesAt, d => config.StartupCheckForUpdatesAt = d);
            AssertDateRule(() => new Ppg7Diagnostics(), "_diagnosticModeReminderCheckBox", () => config.StartupDiagnosticModeReminderAt, d => config.StartupDiagnosticModeReminderAt = d);
        }

        [Fact]
        public void QualitySliderStepsMapToTheEncodeQualitiesAndBack()
        {
            // Slider steps 0 to 4 stand for these five qualities in order.
            double[] qualities = { 0.15, 0.30, 0.50, 0.70, 0.85 };
            for (int step = 0; step < qualities.Length; step++)
            {
                ZalrotoAgentApi.SetEncodeQuality(qualities[step]);
                using (var page = new Ppg5Quality())
                {
                    var slider = Find<TrackBar>(page, "_encodeQualityTrackBar");
                    Assert.Equal(step, slider.Value);
                    // Moving the slider to the mirrored step and applying checks the way back: at
                    // step 1 the slider is set to 3, and OnApply must store 0.70.
                    slider.Value = 4 - step;
                    page.OnApply();
                    Assert.Equal(qualities[4 - step], ZalrotoAgentApi.GetEncodeQuality());
                }
            }

            // 0.6 is none of the five; the page shows it as step 2, the step of 0.50.
            ZalrotoAgentApi.SetEncodeQuality(0.6);
            using (var page = new Ppg5Quality())
            {
                Assert.Equal(2, Find<TrackBar>(page, "_encodeQualityTrackBar").Value);
            }
            ZalrotoAgentApi.SetEncodeQuality(0.5);
        }

        [Fact]
        public void OptionsFormOpensOnTheSavedPageOnlyWhenThatTabIsThere()
        {
            // Without diagnostic mode there are 4 tabs: Encoding (5) and 9 are out of range.
            foreach (var (saved, expected) in new[] { (2, 2), (5, 0), (9, 0) })
            {
                // The saved index is written before the dialog is built, and the tab is checked
                // right after construction without showing it.
                Program.Config.OptionsInitialPage = saved;
                using (var form = new OptionsForm(_owner))
                {
                    Assert.Equal(expected, Find<TabControl>(form, "_tabControl").SelectedIndex);
                }
            }
        }

        [Fact]
        public void ClosingTheUploadDialogCancelsTheUploadAndClosesItOnceCanceled()
        {
            File.WriteAllText(Path.Combine(_workDir, "logs", "zalroto.log"), "line");
            using (var guard = new Timer { Interval = 5000 })
            using (var form = new LogUploadForm(_owner))
            {
                // The guard ends the dialog another way should it not close itself.
                guard.Tick += (s, e) => form.DialogResult = DialogResult.Abort;
                form.Shown += (s, e) =>
                {
                    form.Close();
                    guard.Start();
                };
                // The Close from Shown cancels the upload and the dialog then ends with Cancel;
                // Abort from the guard would fail this check instead of leaving ShowDialog
                // waiting.
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.Equal(Resources.DlgLogUpload_Status_UploadCanceled, Find<Label>(form, "_messageLabel").Text);
            }
            // No uploads folder appears in the work folder once the upload is canceled.
            Assert.False(Directory.Exists(Path.Combine(_workDir, "uploads")));
        }

        /// <summary>
        /// Checks one page's rule between a stored date and its check box: a stored date shows
        /// checked and is kept on apply, an unchecked box stores DateTime.MaxValue, and checking it
        /// again stores about a day from now.
        /// </summary>
        private static void AssertDateRule(Func<Control> newPage, string boxName, Func<DateTime> stored, Action<DateTime> store)
        {
            var date = new DateTime(2020, 1, 2, 3, 4, 5);
            store(date);
            using (Control page = newPage())
            {
                var box = Find<CheckBox>(page, boxName);
                Assert.True(box.Checked);
                ((IPropertyPage)page).OnApply();
                Assert.Equal(date, stored());

                box.Checked = false;
                ((IPropertyPage)page).OnApply();
                Assert.Equal(DateTime.MaxValue, stored());

                // The bounds bracket the clock before and after OnApply, so the stored value must
                // lie one day after some moment in that span.
                DateTime before = DateTime.Now;
                box.Checked = true;
                ((IPropertyPage)page).OnApply();
                Assert.InRange(stored(), before.AddDays(1), DateTime.Now.AddDays(1));
            }
        }
    }
}
