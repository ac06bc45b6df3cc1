using System;
using System.IO;
using Zalroto.Common.Service;

namespace Zalroto.ServiceLauncher
{
    internal class Program
    {
        private enum ExitCode
        {
            Success    = 0,
            Internal1  = 1,
            Internal2  = 2,
            Internal3  = 3,
            Internal4  = 4,
            Internal5  = 5,
            TimedOut   = 100
        }

        private static int Main()
        {
            var exitCode = ExitCode.Internal1;
            try
            {
                var serviceControl = new ServiceControl
                (
                    "Zalroto-Service",
                    new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zalroto-service.exe")),
                    (int) TimeSpan.FromSeconds(5).TotalMilliseconds
                );
                exitCode = ExitCode.Internal2;
                if (!serviceControl.Exists)
                {
                    exitCode = ExitCode.Internal3;
                    serviceControl.Install();
                }
                exitCode = ExitCode.Internal4;
                if (!serviceControl.IsRunning)
                {
                    exitCode = ExitCode.Internal5;
                    serviceControl.Start(-1);
                }
                return serviceControl.IsRunning ? (int) ExitCode.Success : (int) ExitCode.TimedOut;
            }
            catch (Exception)
            {
                return (int) exitCode;
            }
        }
    }
}
