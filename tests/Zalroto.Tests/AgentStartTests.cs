using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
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
    public class AgentStartTests
    {
        [Fact]
        public void StartRunsTheWindowAndItsMenuAndExitSavesTheSessionJson()
        {
            File.Delete(SchemaCurrent.DefaultFullPath);
            int exitCode = -1;
            var agent = new Thread(() => exitCode = Program.Main(new string[0]));
            agent.SetApartmentState(ApartmentState.STA);
            agent.Start();
            MainForm mainForm = null;
            for (int i = 0; i < 300 && (mainForm == null || !mainForm.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            }

            Assert.True(new SchemaCurrent().GetDisplayEnable(1));
            Assert.Contains(Trace.Listeners.Cast<TraceListener>(), listener => listener is ZalrotoLogListener);
            using (var client = new TcpClient("localhost", 40002))
            {
                Assert.True(client.Connected);
            }

            mainForm.Invoke((Action)(() => ((ToolStripMenuItem)mainForm.MainMenuStrip.Items["_virtualDisplaysMenuItem"]).DropDownItems["_vd2EnableMenuItem"].PerformClick()));
            Assert.False(new SchemaCurrent().GetDisplayEnable(1));

            mainForm.Invoke((Action)mainForm.Close);
            Assert.True(agent.Join(30000));
            Assert.Equal(0, exitCode);
            string sessionJson = new SchemaCurrent().SessionJson;
            Assert.NotEqual("{}", sessionJson);
            Assert.Equal(ZalrotoAgentApi.QuerySessionJson(), sessionJson);
        }
    }
}
