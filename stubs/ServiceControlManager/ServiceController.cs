/*
 * Stands in for Windows' service control manager (System.ServiceProcess), which these machines lack: Mono's
 * ServiceController throws NotImplementedException on Linux. Only what ServiceControl calls. Installed services are
 * records in a folder that outlives the process (<CommonApplicationData>/ServiceControlManager), a file per service
 * named after it: the file it runs, then the id of its process once started. A service runs as a process of its own
 * under mono; it is Running while mono runs the file in that process, and Stopped otherwise.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped         = 1,
        StartPending    = 2,
        StopPending     = 3,
        Running         = 4,
        ContinuePending = 5,
        PausePending    = 6,
        Paused          = 7
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }

    public class ServiceController : IDisposable
    {
        internal static readonly string StoreFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ServiceControlManager");

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status => ProcessId() != null ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;

        public static ServiceController[] GetServices()
        {
            Directory.CreateDirectory(StoreFolder);
            return Directory.GetFiles(StoreFolder).Select(file => new ServiceController(Path.GetFileName(file))).ToArray();
        }

        public void Start()
        {
            var record = RecordFile(ServiceName);
            var path = File.ReadAllLines(record)[0];
            // sh hands its process over to mono (exec), so the id is the service's; no terminal or pipe of the caller's is kept.
            var startInfo = new ProcessStartInfo("/bin/sh", "-c 'exec mono \"$0\" </dev/null >/dev/null 2>&1' \"" + path + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(path)
            };
            using (var process = Process.Start(startInfo))
            {
                File.WriteAllLines(record, new[] { path, process.Id.ToString() });
                // Like Windows' StartService, return once the service's process is running its file.
                while (Status != ServiceControllerStatus.Running && !process.HasExited)
                {
                    Thread.Sleep(1);
                }
            }
        }

        public void Stop()
        {
            var processId = ProcessId();
            if (processId != null)
            {
                using (var process = Process.GetProcessById(processId.Value))
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        // No service pauses here, so there is none to continue; Windows refuses a service that is not paused the same way.
        public void Continue() => throw new InvalidOperationException($"Cannot continue service {ServiceName}: it is not paused");

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var timeoutAt = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= timeoutAt)
                {
                    throw new TimeoutException($"Service {ServiceName} did not reach {desiredStatus} in {timeout}");
                }
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
        }

        // Names compare ignoring case, as Windows' do.
        internal static ServiceController Find(string serviceName) =>
            GetServices().FirstOrDefault(service => string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));

        internal static string RecordFile(string serviceName) =>
            Find(serviceName)?.RecordPath() ?? throw new InvalidOperationException($"Service {serviceName} was not found on computer '.'");

        private string RecordPath() => Path.Combine(StoreFolder, ServiceName);

        // The recorded process while mono runs the service's file in it (not before sh hands it over, nor once it has ended
        // or its id is reused).
        private int? ProcessId()
        {
            var record = File.ReadAllLines(RecordFile(ServiceName));
            try
            {
                return record.Length > 1 && File.ReadAllText("/proc/" + record[1] + "/cmdline") == "mono\0" + record[0] + "\0"
                           ? int.Parse(record[1])
                           : (int?) null;
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
