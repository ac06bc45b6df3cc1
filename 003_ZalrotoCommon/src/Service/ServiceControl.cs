/*
 * Installs, uninstalls, starts, stops and restarts one Windows service found by name; the service
 * file path is used only by the installer calls. Exists enumerates the installed services on every
 * call and guards each operation, so a failed enumeration is treated as not installed. Start and
 * Stop set a single deadline and loop on the controller's status. They send the start, continue or
 * stop request until one call succeeds, and after that they only wait, sleeping with doubling
 * delays between polls. Restart runs Stop, or Install if the service is missing, and then Start,
 * passing on only the time left over.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Zalroto.Common.Extensions;

namespace Zalroto.Common.Service
{
public sealed class ServiceControl
{
    /// <summary>
    /// Names are compared ignoring case. A Win32Exception during enumeration is traced and reported
    /// as false.
    /// </summary>
    public bool Exists
    {
        get {
            try {
                return ServiceController.GetServices().Any(sc => string.Equals(sc.ServiceName, this._serviceName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Win32Exception ex) {
                Trace.WriteLine("ServiceController.GetServices() Failed:", "ERROR");
                Trace.WriteLine(ex, "ERROR");
                return false;
            }
        }
    }

    /// <summary>
    /// Checks Exists first, so a missing service yields false instead of a status query on an
    /// unknown name.
    /// </summary>
    public bool IsRunning
    {
        get
        {
            if (!Exists) {
                return false;
            }
            using (var serviceController = new ServiceController(_serviceName)) {
                return serviceController.Status == ServiceControllerStatus.Running;
            }
        }
    }

    /// <summary>
    /// defaultTimeoutMsec replaces a timeout of -1 in Start, Stop and Restart; zero is accepted.
    /// </summary>
    public ServiceControl(string serviceName, FileInfo serviceFileInfo, int defaultTimeoutMsec = 5000)
    {
        Trace.WriteLine("ServiceControl.ctor(serviceName: " + serviceName.Surround('"') +
                        $", {nameof(serviceFileInfo)}: {serviceFileInfo}, {nameof(defaultTimeoutMsec)}: {defaultTimeoutMsec})",
                        "VERBOSE"
                       );
        if (string.IsNullOrWhiteSpace(serviceName)) {
            throw new ArgumentNullException(nameof(serviceName));
        }
        // The name is stored trimmed, so surrounding white space has no effect on lookups.
        _serviceName = serviceName.Trim();

        if (string.IsNullOrEmpty(serviceName)) {
            throw new ArgumentException("Must not be empty or consist only of white-space characters", nameof(serviceName));
        }

        _serviceFileInfo = serviceFileInfo ?? throw new ArgumentNullException("serviceFileInfo");

        if (defaultTimeoutMsec < 0) {
            throw new ArgumentException("Must not be negative", nameof(defaultTimeoutMsec));
        }
        _defaultTimeoutMsec = defaultTimeoutMsec;
    }

    /// <summary>
    /// Does nothing if the service already exists; otherwise it runs the framework installer over
    /// the service file.
    /// </summary>
    public void Install()
    {
        Trace.WriteLine("ServiceControl.Install()", "DEBUG");
        if (Exists) {
            Trace.WriteLine("Service is already installed - ignored", "DEBUG");
            return;
        }
        Trace.WriteLine("Calling ManagedInstallerClass.InstallHelper([" + _serviceFileInfo.FullName.Surround('"') + "])", "VERBOSE");
        ManagedInstallerClass.InstallHelper(new[] { _serviceFileInfo.FullName });
    }

    /// <summary>
    /// -1 selects the default timeout, and any other negative value throws. One budget covers both
    /// halves: with 5000 ms and a 1200 ms Stop, Start gets 3800 ms. If Stop or Install took 6000
    /// ms, Math.Max clamps the remainder to 0, Start's loop never runs, and Restart returns false.
    /// </summary>
    public bool Restart(int timeoutMsec = -1)
    {
        Trace.WriteLine($"ServiceControl.Restart({nameof(timeoutMsec)}: {timeoutMsec})", "DEBUG");
        if (timeoutMsec == -1) {
            timeoutMsec = _defaultTimeoutMsec;
        }
        if (timeoutMsec < 0) {
            throw new ArgumentException("Must not be negative", nameof(timeoutMsec));
        }

        var stopStartTicks = DateTime.Now.Ticks;
        if (Exists) {
            // Start then deals with whatever status Stop left, including one that is still
            // pending.
            Stop(timeoutMsec);
        }
        else {
            // A missing service is installed instead of stopped, and the install time also counts
            // against the budget.
            Install();
        }
        var stopMsec  = (int) new TimeSpan(DateTime.Now.Ticks - stopStartTicks).TotalMilliseconds;

        return Start(timeoutMsec: Math.Max(0, timeoutMsec - stopMsec));
    }

    /// <summary>
    /// Returns true once the status reads Running before the deadline. It returns false if the
    /// service is missing, a wait times out or the deadline passes, and an unrecognised status
    /// throws.
    /// </summary>
    public bool Start(int timeoutMsec = -1)
    {
        Trace.WriteLine($"ServiceControl.Start({nameof(timeoutMsec)}: {timeoutMsec})", "DEBUG");
        if (timeoutMsec == -1) {
            timeoutMsec = _defaultTimeoutMsec;
        }
        if (timeoutMsec < 0) {
            throw new ArgumentException("Must not be negative", nameof(timeoutMsec));
        }
        if (!Exists) {
            Trace.WriteLine("Can't start service " + _serviceName.Surround('"') + " - doesn't exist (not installed)", "WARNING");
            return false;
        }

        // One absolute deadline governs every wait and the loop test, so time spent in
        // WaitForStatus reduces what is left for later steps.
        var timeoutAt = DateTime.Now.AddMilliseconds(timeoutMsec);

        using (var serviceController = new ServiceController(_serviceName)) {
            // Set only after a successful request; from then on a Stopped or Paused status is
            // waited out instead of being sent the request again.
            var startCalled = false;
            // Delays double from 15 ms: 15, 30, 60, 120 and so on, totalling 3825 ms after eight
            // sleeps.
            var nextWaitMsec = 15;
            while (DateTime.Now < timeoutAt) {
                switch (serviceController.Status) {
                // A service that is still stopping must reach Stopped first; the next pass then
                // takes the Stopped case.
                case ServiceControllerStatus.StopPending:
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Stopped, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.Running:
                    return true;
                case ServiceControllerStatus.Paused:
                    if (!startCalled) {
                        Trace.WriteLine("Starting paused service " + _serviceName.Surround('"') + "...", "DEBUG");
                        try {
                            serviceController.Continue();
                            startCalled = true;
                            // continue skips the sleep, so the new status is read at once.
                            continue;
                        }
                        catch (Win32Exception ex) {
                            // A failed request leaves startCalled false, so the request is tried
                            // again on the next pass after the sleep.
                            Trace.WriteLine("serviceController.Start() Failed:", "ERROR");
                            Trace.WriteLine(ex, "ERROR");
                        }
                        break;
                    }
                    // Continue has already been sent, so a status still reading Paused is waited
                    // on until it becomes Running.
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Running, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.ContinuePending:
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Running, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.Stopped:
                    if (!startCalled) {
                        Trace.WriteLine("Starting service " + _serviceName.Surround('"') + "...", "DEBUG");
                        try {
                            serviceController.Start();
                            startCalled = true;
                            continue;
                        }
                        catch (Win32Exception ex) {
                            Trace.WriteLine("serviceController.Start() Failed:", "ERROR");
                            Trace.WriteLine(ex, "ERROR");
                        }
                        break;
                    }
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Running, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.PausePending:
                    // A pausing service is allowed to reach Paused, and that case then sends
                    // Continue.
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Paused, timeoutAt)) {
                        return false;
                    }
                    break;
                default:
                    // A status outside the members handled here reaches the caller as an
                    // exception.
                    throw new ArgumentOutOfRangeException("Status", serviceController.Status, null);
                }
                Thread.Sleep(nextWaitMsec);
                nextWaitMsec *= 2;
            }
        }
        return false;
    }

    /// <summary>
    /// Works like Start with Stopped as the target. Pending starts or continues are waited to
    /// Running, then Running or Paused receive one successful Stop request; returns true only if
    /// Stopped is reached before the deadline.
    /// </summary>
    public bool Stop(int timeoutMsec = -1)
    {
        Trace.WriteLine($"ServiceControl.Stop({nameof(timeoutMsec)}: {timeoutMsec})", "VERBOSE");
        if (timeoutMsec == -1) {
            timeoutMsec = _defaultTimeoutMsec;
        }
        if (timeoutMsec < 0) {
            throw new ArgumentException("Must not be negative", nameof(timeoutMsec));
        }
        if (!Exists) {
            Trace.WriteLine("Can't stop service " + _serviceName.Surround('"') + " - doesn't exist (not installed)", "WARNING");
            return false;
        }

        var timeoutAt = DateTime.Now.AddMilliseconds(timeoutMsec);

        using (var serviceController = new ServiceController(_serviceName)) {
            var stopCalled = false;
            var nextWaitMsec = 15;
            while (DateTime.Now < timeoutAt) {
                switch (serviceController.Status) {
                // The start is allowed to finish first; the Running case then sends the stop
                // request.
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.ContinuePending:
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Running, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.Running:
                    if (!stopCalled) {
                        Trace.WriteLine("Stopping service " + _serviceName.Surround('"') + "...", "DEBUG");
                        try {
                            serviceController.Stop();
                            stopCalled = true;
                            continue;
                        }
                        catch (Win32Exception ex) {
                            Trace.WriteLine("serviceController.Start() Failed:", "ERROR");
                            Trace.WriteLine(ex, "ERROR");
                        }
                        break;
                    }
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Stopped, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.Paused:
                    // A paused service is sent Stop directly, without being continued first.
                    if (!stopCalled) {
                        Trace.WriteLine("Stopping paused service " + _serviceName.Surround('"') + "...", "DEBUG");
                        try {
                            serviceController.Stop();
                            stopCalled = true;
                            continue;
                        }
                        catch (Win32Exception ex) {
                            Trace.WriteLine("serviceController.Start() Failed:", "ERROR");
                            Trace.WriteLine(ex, "ERROR");
                        }
                        break;
                    }
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Stopped, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.StopPending:
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Stopped, timeoutAt)) {
                        return false;
                    }
                    break;
                case ServiceControllerStatus.Stopped:
                    return true;
                case ServiceControllerStatus.PausePending:
                    // Once the service is Paused, the next pass takes the Paused case and sends
                    // Stop.
                    if (!WaitForStatus(serviceController, ServiceControllerStatus.Paused, timeoutAt)) {
                        return false;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Status", serviceController.Status, null);
                }
                Thread.Sleep(nextWaitMsec);
                nextWaitMsec *= 2;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing if the service is absent; otherwise it runs the framework installer with the /u
    /// switch over the same service file.
    /// </summary>
    public void Uninstall()
    {
        Trace.WriteLine("ServiceControl.Uninstall()", "DEBUG");
        if (!Exists) {
            Trace.WriteLine("Service is not installed - ignored", "DEBUG");
            return;
        }
        Trace.WriteLine("Calling ManagedInstallerClass.InstallHelper([\"/u\", " + _serviceFileInfo.FullName.Surround('"') + "])", "VERBOSE");
        ManagedInstallerClass.InstallHelper(new[] { "/u", _serviceFileInfo.FullName });
    }

    /// <summary>
    /// Turns the absolute deadline into a wait of at least 15 ms, so a nearly or already passed
    /// deadline still gets one short wait: 4 ms left gives 15 ms. Returns false only when the
    /// framework wait times out; other exceptions propagate.
    /// </summary>
    private bool WaitForStatus(ServiceController service, ServiceControllerStatus status, DateTime timeoutAt)
    {
        Trace.WriteLine($"Waiting for service {_serviceName.Surround('"')} status == {status}...", "VERBOSE");
        try {
            var waitMsec = 15d < (timeoutAt - DateTime.Now).TotalMilliseconds
                               ? timeoutAt - DateTime.Now
                               : TimeSpan.FromMilliseconds(15d);

            service.WaitForStatus(status, waitMsec);
        }
        catch (System.ServiceProcess.TimeoutException) {
            Trace.WriteLine($"Timed out waiting for service {_serviceName.Surround('"')} status == {status}", "WARNING");
            return false;
        }
        return true;
    }

    private readonly int         _defaultTimeoutMsec;
    private readonly string      _serviceName;
    private readonly FileInfo    _serviceFileInfo;
}
}
