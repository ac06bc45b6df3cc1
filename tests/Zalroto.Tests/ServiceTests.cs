using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using Zalroto.Common;
using Zalroto.Common.Service;

namespace Zalroto.Tests
{
    public class ServiceTests
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly FileInfo Launcher = new FileInfo(Path.Combine(BinDir, "Zalroto.ServiceLauncher.exe"));

        [Fact]
        public void LauncherExitsWith2WhereThereIsNoServiceControlManager()
        {
            using (var process = Process.Start(new ProcessStartInfo("mono", Launcher.FullName) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(2, process.ExitCode);
            }
        }

        [Fact]
        public void ProcessRunnerReturnsTheExitCode()
        {
            var explorer = new ProcessRunner(new FileInfo(Path.Combine(BinDir, "explorer.exe")));
            Assert.True(explorer.Run(Launcher.FullName));
            Assert.Equal(0, explorer.ExitCode);
            var launcher = new ProcessRunner(Launcher);
            Assert.False(launcher.Run());
            Assert.Equal(2, launcher.ExitCode);
        }

        [Fact]
        public void ProcessRunnerChecksItsArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new ProcessRunner(null));
            Assert.Throws<FileNotFoundException>(() => new ProcessRunner(new FileInfo(Path.Combine(BinDir, "missing.exe"))));
            Assert.Throws<NotSupportedException>(() => new ProcessRunner(new FileInfo(Path.Combine(BinDir, "Zalroto.Common.dll"))));
            var runner = new ProcessRunner(Launcher);
            Assert.Throws<ArgumentNullException>(() => runner.Run(null));
            Assert.Throws<DirectoryNotFoundException>(() => runner.Run("", new DirectoryInfo(Path.Combine(BinDir, "missing"))));
        }

        [Fact]
        public void ServiceControlChecksItsArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new ServiceControl(" ", Launcher));
            Assert.Throws<ArgumentNullException>(() => new ServiceControl("Zalroto-Service", null));
            Assert.Throws<ArgumentException>(() => new ServiceControl("Zalroto-Service", Launcher, -1));
        }
    }
}
