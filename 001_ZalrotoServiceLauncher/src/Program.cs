/*
 * Makes sure a service backed by an executable beside this program is installed and running, and
 * reports through the process exit code which step threw or whether the service is still not
 * running at the end.
 */
using System;
using System.IO;
using Zalroto.Common.Service;

namespace Zalroto.ServiceLauncher
{
    internal class Program
    {
        private enum ExitCode
        {
            Success       = 0,
            ControlFailed = 1,
            ExistsFailed  = 2,
            InstallFailed = 3,
            RunningFailed = 4,
            StartFailed   = 5,
            TimedOut      = 100
        }

        private static int Main()
        {
            // Each step sets exitCode just before its call, so the catch returns the code of the
            // step that threw; an exception from Start, for example, yields 5.
            var exitCode = ExitCode.ControlFailed;
            try
            {
                var serviceControl = new ServiceControl
                (
                    "Zalroto-Service",
                    new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zalroto-service.exe")),
                    (int) TimeSpan.FromSeconds(5).TotalMilliseconds
                );
                exitCode = ExitCode.ExistsFailed;
                if (!serviceControl.Exists)
                {
                    exitCode = ExitCode.InstallFailed;
                    serviceControl.Install();
                }
                exitCode = ExitCode.RunningFailed;
                if (!serviceControl.IsRunning)
                {
                    exitCode = ExitCode.StartFailed;
                    serviceControl.Start();
                }
                // IsRunning is checked again after Start, so a service that is still not running
                // yields 100 instead of Success.
                return serviceControl.IsRunning ? (int) ExitCode.Success : (int) ExitCode.TimedOut;
            }
            catch (Exception)
            {
                return (int) exitCode;
            }
        }
    }
}
