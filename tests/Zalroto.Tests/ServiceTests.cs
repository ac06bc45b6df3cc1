/*
 * Runs the service, launcher and agent as separate Mono processes and checks them from the
 * outside. It watches TCP ports, the shared log file, exit codes and the service's net.tcp
 * endpoint. The ServiceControl tests install the service and always uninstall it in finally. The
 * ProcessRunner tests check exit codes and argument validation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zalroto.Common;
using Zalroto.Common.Service;

namespace Zalroto.Tests
{
    public class ServiceTests
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly FileInfo Launcher = new FileInfo(Path.Combine(BinDir, "Zalroto.ServiceLauncher.exe"));

        /// <summary>
        /// Runs an executable from the test's bin folder under mono, without the shell, with the
        /// bin folder as its working directory.
        /// </summary>
        private static Process Mono(string exe, string args = "") =>
            Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(BinDir, exe)}\" {args}") { UseShellExecute = false, WorkingDirectory = BinDir });

        /// <summary>
        /// Polls up to 300 times, 100 ms apart, which is about 30 seconds.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void SecondAgentStartHandsItsCredentialsThroughTheServiceToTheFirstAgent()
        {
            var log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalroto", "logs", "zalroto.log");
            using (var service = Mono("zalroto-service.exe"))
            using (var firstAgent = Mono("Zalroto.Agent.exe"))
            {
                try
                {
                    // Port 40002 accepting a TCP connection means the processes just started are
                    // listening.
                    Assert.True(WaitFor(() => { try { using (new TcpClient("localhost", 40002)) { return true; } } catch (SocketException) { return false; } }));
                    // Lines already in the shared log are counted, so the later search looks only
                    // at lines written during this test.
                    var logLines = File.ReadAllLines(log).Length;
                    // The credentials are passed as one base64 argument holding "user:code".
                    using (var secondAgent = Mono("Zalroto.Agent.exe", Convert.ToBase64String(Encoding.UTF8.GetBytes("carol:EF56"))))
                    {
                        // The second agent must hand the credentials on and exit 0 within 30 s.
                        Assert.True(secondAgent.WaitForExit(30000));
                        Assert.Equal(0, secondAgent.ExitCode);
                    }
                    Assert.True(WaitFor(() => File.ReadAllLines(log).Skip(logLines).Any(line => line.EndsWith("SignIn(carol) => 0"))));
                }
                finally
                {
                    // Both processes are killed even when an assertion fails, so they cannot hold
                    // the ports for later tests.
                    firstAgent.Kill();
                    service.Kill();
                }
            }
        }

        /// <summary>
        /// A single ServiceControl instance, built with the service's name and executable, is
        /// shared by the tests below.
        /// </summary>
        private static readonly ServiceControl Service = new ServiceControl("Zalroto-Service", new FileInfo(Path.Combine(BinDir, "zalroto-service.exe")));

        // Mono's channel connects as it is made, and then waits for the service's answer with no time-out: a call that
        // is not answered in 5 s counts as none.
        private static bool ServiceAnswers()
        {
            var call = Task.Run(() =>
            {
                // Declared outside the try so the catch can abort a channel that did get created.
                // It stays null if CreateChannel itself throws.
                ISvcOperations service = null;
                try
                {
                    service = ChannelFactory<ISvcOperations>.CreateChannel(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://localhost:40001/ZalrotoSvc/"));
                    service.NotifyAgentShutdown();
                    ((IClientChannel)service).Close();
                    return true;
                }
                catch (Exception e) when (e is CommunicationException || e is SocketException || e is IOException)
                {
                    ((IClientChannel)service)?.Abort();
                    return false;
                }
            });
            // A call still running after 5 s gives false without reading Result. Exceptions other
            // than the three caught here surface from Wait as an AggregateException.
            return call.Wait(5000) && call.Result;
        }

        [Fact]
        public void LauncherInstallsAndStartsTheServiceThenFindsItRunning()
        {
            try
            {
                // The second run finds the service already installed and must still exit 0.
                for (int run = 0; run < 2; run++)
                {
                    using (var process = Mono(Launcher.Name))
                    {
                        process.WaitForExit();
                        Assert.Equal(0, process.ExitCode);
                    }
                }
                Assert.True(Service.IsRunning);
                // The process running is not enough: the endpoint must also answer a call within
                // the polling time.
                Assert.True(WaitFor(ServiceAnswers));
            }
            finally
            {
                Service.Uninstall();
            }
        }

        [Fact]
        public void ServiceControlRestartsStopsAndUninstallsTheService()
        {
            try
            {
                Service.Install();
                Assert.True(Service.Start());
                Assert.True(Service.Restart());
                Assert.True(Service.IsRunning);
                Assert.True(WaitFor(ServiceAnswers));
                Assert.True(Service.Stop());
                Assert.False(Service.IsRunning);
                // No polling here: once stopped, the endpoint must not answer at all.
                Assert.False(ServiceAnswers());
            }
            finally
            {
                Service.Uninstall();
            }
            Assert.False(Service.Exists);
            // Once uninstalled, Start reports failure instead of throwing.
            Assert.False(Service.Start());
        }

        [Fact]
        public void ProcessRunnerReturnsTheExitCode()
        {
            // Runs the explorer.exe copy in the bin folder, with the launcher's path as its
            // argument.
            var explorer = new ProcessRunner(new FileInfo(Path.Combine(BinDir, "explorer.exe")));
            Assert.True(explorer.Run(Launcher.FullName));
            Assert.Equal(0, explorer.ExitCode);
            // A launcher with no zalroto-service.exe beside it fails to install the service: step 3.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zalroto-launcher"));
            foreach (var file in new[] { Launcher.Name, "Zalroto.Common.dll", "ServiceControlManager.dll" })
            {
                // Overwriting lets the test run again over a folder left by a previous run.
                File.Copy(Path.Combine(BinDir, file), Path.Combine(folder.FullName, file), true);
            }
            var launcher = new ProcessRunner(new FileInfo(Path.Combine(folder.FullName, Launcher.Name)));
            Assert.False(launcher.Run());
            Assert.Equal(3, launcher.ExitCode);
        }

        [Fact]
        public void ProcessRunnerChecksItsArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new ProcessRunner(null));
            Assert.Throws<FileNotFoundException>(() => new ProcessRunner(new FileInfo(Path.Combine(BinDir, "missing.exe"))));
            // A file that exists but is a DLL is rejected as not runnable.
            Assert.Throws<NotSupportedException>(() => new ProcessRunner(new FileInfo(Path.Combine(BinDir, "Zalroto.Common.dll"))));
            var runner = new ProcessRunner(Launcher);
            Assert.Throws<ArgumentNullException>(() => runner.Run(null));
            // A working directory that does not exist is rejected before anything runs.
            Assert.Throws<DirectoryNotFoundException>(() => runner.Run("", new DirectoryInfo(Path.Combine(BinDir, "missing"))));
        }
    }
}
