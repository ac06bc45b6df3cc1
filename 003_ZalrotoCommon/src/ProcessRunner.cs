/*
 * Runs one .exe through the shell, elevated with the runas verb if asked, waits for it to exit and
 * reports success as a zero exit code. The constructor checks the executable once. Each Run call
 * builds start info from it, traces the working directory and command line, and stores the result
 * in ExitCode, which keeps the last run's value between calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using Zalroto.Common.Extensions;

namespace Zalroto.Common {
public class ProcessRunner {
    public int ExitCode { get; private set; }

    private readonly FileInfo _executableFile;
    private readonly bool     _runElevated;

    public ProcessRunner(FileInfo executableFile, bool runElevated = false) {
        if (executableFile == null) {
            throw new ArgumentNullException("executableFile");
        }
        if (!executableFile.Exists) {
            throw new FileNotFoundException("Executable file not found!", executableFile.FullName);
        }
        if (!executableFile.IsExtension("exe")) {
            throw new NotSupportedException("only .exe file types are supported");
        }
        _executableFile = executableFile;
        _runElevated    = runElevated;
    }

    /// <summary>
    /// An empty argument string is allowed but null throws. A null workingDir falls back to the
    /// executable's own directory, while a given one must already exist.
    /// </summary>
    public bool Run(string commandLineArgs = "", DirectoryInfo workingDir = null) {
        if (commandLineArgs == null) {
            throw new ArgumentNullException("commandLineArgs");
        }
        if (workingDir == null) {
            workingDir = _executableFile.Directory;
        }
        else {
            if (!workingDir.Exists) {
                throw new DirectoryNotFoundException("working directory not found: " + workingDir.FullName);
            }
        }

        Trace.WriteLine("Working Directory: " + workingDir.FullName.Surround('"'), "VERBOSE");
        Trace.WriteLine("Command Line: " + _executableFile.FullName.Surround('"') + " " + commandLineArgs, "VERBOSE");

        using (var process = new Process()) {
            process.EnableRaisingEvents = true;
            // Shell execution is needed for Verb to take effect: "runas" requests elevation and
            // "open" starts the program normally.
            process.StartInfo = new ProcessStartInfo {
                Arguments        = commandLineArgs,
                FileName         = _executableFile.FullName,
                UseShellExecute  = true,
                Verb             = _runElevated ? "runas" : "open",
                WindowStyle      = ProcessWindowStyle.Hidden,
                WorkingDirectory = workingDir.FullName
            };

            try {
                // A false return is only traced and WaitForExit still runs; any exception from
                // Start or the wait ends up in the catch below.
                if (!process.Start()) {
                    Trace.WriteLine("Process.Start() returned false - no new process resource was started", "WARNING");
                }
                process.WaitForExit();
                Trace.WriteLine(string.Format("{0} process completed with exit code: {1}",
                                              _executableFile.Name,
                                              process.ExitCode),
                                "VERBOSE");
                ExitCode = process.ExitCode;
            }
            catch (Exception ex) {
                Trace.WriteLine(_executableFile.Name + " process run failed:", "ERROR");
                Trace.WriteLine(ex, "ERROR");
                // -1 marks a failed launch or wait, such as a declined elevation prompt, so Run
                // returns false and the previous run's code is overwritten.
                ExitCode = -1;
            }
        }
        // Only 0 counts as success: a process exiting with 3 leaves ExitCode at 3 and Run returns
        // false.
        return ExitCode == 0;
    }
}
}
