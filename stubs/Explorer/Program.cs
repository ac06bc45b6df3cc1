// Stands in for Windows Explorer (explorer.exe), which these machines lack. LogZipForm's Open button runs
// Process.Start("explorer.exe", "/select,\"<file>\""); Mono runs this managed explorer.exe from the agent's folder.
// It opens the file's folder with xdg-open when there is one, or else prints which file it would select.
using System;
using System.Diagnostics;
using System.IO;

namespace Zalroto.Stubs.Explorer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            const string select = "/select,";
            var arg = string.Join(" ", args);
            var file = (arg.StartsWith(select, StringComparison.OrdinalIgnoreCase) ? arg.Substring(select.Length) : arg).Trim('"');
            var folder = Path.GetDirectoryName(Path.GetFullPath(file));
            try
            {
                using (var xdgOpen = Process.Start(new ProcessStartInfo("xdg-open", "\"" + folder + "\"") { UseShellExecute = false }))
                {
                    xdgOpen.WaitForExit();
                    if (xdgOpen.ExitCode == 0)
                    {
                        return 0;
                    }
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // no xdg-open on this machine
            }
            Console.WriteLine("explorer: no file manager here; would open " + folder + " and select " + Path.GetFileName(file));
            return 0;
        }
    }
}
