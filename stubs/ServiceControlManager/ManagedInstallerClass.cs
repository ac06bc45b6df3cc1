/*
 * Stands in for .NET's installer of Windows services (System.Configuration.Install), which has no service control
 * manager to install into here: [path] installs the service that the file runs, ["/u", path] stops and uninstalls it.
 * On Windows the name comes from the installer class inside the assembly; here it is the file's name without its
 * extension. The record goes into ServiceController's store.
 */
using System.IO;
using System.ServiceProcess;

namespace System.Configuration.Install
{
    public static class ManagedInstallerClass
    {
        public static void InstallHelper(string[] args)
        {
            var path = Path.GetFullPath(args[args.Length - 1]);
            if (!File.Exists(path))
            {
                throw new InvalidOperationException($"Cannot install or uninstall {path}: no such file");
            }
            var serviceName = Path.GetFileNameWithoutExtension(path);
            if (args.Length > 1 && string.Equals(args[0], "/u", StringComparison.OrdinalIgnoreCase))
            {
                using (var service = new ServiceController(serviceName))
                {
                    service.Stop();
                }
                File.Delete(ServiceController.RecordFile(serviceName));
                return;
            }
            if (ServiceController.Find(serviceName) != null)
            {
                throw new InvalidOperationException($"The service {serviceName} already exists");
            }
            File.WriteAllLines(Path.Combine(ServiceController.StoreFolder, serviceName), new[] { path });
        }
    }
}
