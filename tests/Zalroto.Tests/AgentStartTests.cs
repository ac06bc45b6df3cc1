/*
 * Runs the whole agent through Program.Main on an STA thread of its own and drives its main window
 * from the test thread with Invoke. StartAgent polls Application.OpenForms until the MainForm has
 * a handle, the tests act on its menu, and ExitAgent closes the window and waits for Main to
 * return 0. One test checks what a start and exit write to the config file; the other checks how
 * fed features change the virtual-display menu.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalroto.Agent;
using Zalroto.Agent.Forms.Main;
using Zalroto.Common.Config;
using Zalroto.Common.Diagnostics;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    /// <summary>
    /// Start, exit and licensed features through Program.Main on a thread of its own, as the agent runs. Run under
    /// flock /tmp/global.lock.
    /// </summary>
    public class AgentStartTests
    {
        // Paid features, as the engine's features callback hands them; only test code feeds them.
        private const string PaidFeatures = "{\"virtual-monitors\":4,\"resolution-options\":[\"1920x1080\",\"2560x1440\",\"3840x2160\"]}";

        private Thread _agent;
        /// <summary>
        /// Stays -1 unless Main returns and stores its result.
        /// </summary>
        private int _exitCode = -1;

        private MainForm StartAgent()
        {
            _agent = new Thread(() => _exitCode = Program.Main(new string[0]));
            _agent.SetApartmentState(ApartmentState.STA);
            _agent.Start();
            MainForm mainForm = null;
            // Waits at most 300 × 100 ms, about 30 seconds; a window that never gets its handle
            // leaves null or a handle-less form as the result.
            for (int i = 0; i < 300 && (mainForm == null || !mainForm.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            }
            return mainForm;
        }

        private void ExitAgent(MainForm mainForm)
        {
            // Close has to run on the agent's thread, which owns the window; the window closing is
            // what lets Main return.
            mainForm.Invoke((Action)mainForm.Close);
            Assert.True(_agent.Join(30000));
            Assert.Equal(0, _exitCode);
        }

        [Fact]
        public void StartRunsTheWindowAndItsMenuAndExitSavesTheSessionJson()
        {
            // No config file before the start, so the agent begins from a fresh one, where display
            // 1 is enabled.
            File.Delete(SchemaCurrent.DefaultFullPath);
            MainForm mainForm = StartAgent();

            Assert.True(new SchemaCurrent().GetDisplayEnable(1));
            Assert.Contains(Trace.Listeners.Cast<TraceListener>(), listener => listener is ZalrotoLogListener);
            // The window shows only once the app service host is open: without it, Main hands on to another agent and returns.
            Assert.NotNull(Program.AppServiceHost);

            // The menu item named _vd2EnableMenuItem toggles display index 1 off in the config
            // file.
            mainForm.Invoke((Action)(() => ((ToolStripMenuItem)mainForm.MainMenuStrip.Items["_virtualDisplaysMenuItem"]).DropDownItems["_vd2EnableMenuItem"].PerformClick()));
            Assert.False(new SchemaCurrent().GetDisplayEnable(1));

            ExitAgent(mainForm);
            string sessionJson = new SchemaCurrent().SessionJson;
            Assert.NotEqual("{}", sessionJson);
            Assert.Equal(ZalrotoAgentApi.QuerySessionJson(), sessionJson);
        }

        [Fact]
        public void PaidFeaturesShowFourDisplaysAndMoreResolutionsWhereTheEngineKeepsTwo()
        {
            // Fed before the start, they give way to the engine stand-in's own (unpaid) answer.
            Program.FeaturesManager.UpdateFeatures(PaidFeatures);
            MainForm mainForm = StartAgent();
            var menu = ((ToolStripMenuItem)mainForm.MainMenuStrip.Items["_virtualDisplaysMenuItem"]).DropDownItems;
            var landscape = ((ToolStripMenuItem)menu["_vd1LandscapeMenuItem"]).DropDownItems;
            Assert.False(menu["_vd3EnableMenuItem"].Available || menu["_vd4PortraitMenuItem"].Available);
            Assert.True(menu["_vdAdditionalMenuItem"].Available);
            // Skip(2) passes over the first two items of the landscape submenu; the rest are the
            // resolution items, here just 1920x1080.
            Assert.Equal(new[] { "1920x1080" }, landscape.Cast<ToolStripItem>().Skip(2).Select(item => item.Name));

            // Fed on the window's thread after the start, the paid features stay and bring
            // displays 3 and 4 back.
            mainForm.Invoke((Action)(() => Program.FeaturesManager.UpdateFeatures(PaidFeatures)));
            Assert.True(menu["_vd3Separator"].Available && menu["_vd3EnableMenuItem"].Available && menu["_vd4PortraitMenuItem"].Available);
            Assert.False(menu["_vdAdditionalMenuItem"].Available);
            // Resolutions are listed largest first.
            Assert.Equal(new[] { "3840x2160", "2560x1440", "1920x1080" }, landscape.Cast<ToolStripItem>().Skip(2).Select(item => item.Name));

            ExitAgent(mainForm);
            // Program.FeaturesManager is static, so the empty set is put back for tests that
            // follow in the same process.
            Program.FeaturesManager.UpdateFeatures("{}");
        }
    }
}
