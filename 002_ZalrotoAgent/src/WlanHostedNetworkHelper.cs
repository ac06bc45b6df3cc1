/*
 * Controls a Wi-Fi hotspot through the Windows tethering API, keeping one
 * NetworkOperatorTetheringManager in a static field guarded by a lock. The TetheringManager
 * property creates it from the first connection profile on first read. If creation fails, later
 * reads try again. A successful or settled stop clears the field, so the next start builds a fresh
 * manager. Start sets the SSID and passphrase, then begins tethering. Stop first waits briefly for
 * a changing state to settle. Both return null instead of throwing when there is no manager or
 * something fails.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Windows.Networking.Connectivity;
using Windows.Networking.NetworkOperators;

namespace Zalroto.Agent
{
    public static class WlanHostedNetworkHelper
    {
        /// <summary>
        /// The lock covers only reading and writing _tetheringManager. Calls on the manager itself
        /// run outside it.
        /// </summary>
        private static readonly object Padlock = new object();

        private static NetworkOperatorTetheringManager _tetheringManager;
        private static NetworkOperatorTetheringManager TetheringManager
        {
            get
            {
                lock (Padlock)
                {
                    if (_tetheringManager == null)
                    {
                        // The profile picked is whichever one the system lists first, not one
                        // chosen for being wireless. With no profiles the manager stays null.
                        var connectionProfile = NetworkInformation.GetConnectionProfiles().FirstOrDefault();
                        if (connectionProfile != null)
                        {
                            Trace.WriteLine(
                                $"Using {connectionProfile.ProfileName} connection profile for Wi-Fi Direct",
                                "VERBOSE");

                            // NetworkOperatorTetheringManager.CreateFromConnectionProfile is smelly, and may
                            // or may not throw exceptions, or simply fail if it's a shit network adapter.
                            // it has been observed to work when the network profile is not NLA authenticated.

                            // Source: https://github.com/microsoft/winrt-api/issues/129
                            // "Normally this call does not throw, but instead fails over to the network adapter attached to the internet"

                            try
                            {
                                _tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(connectionProfile);
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(
                                    $"{nameof(NetworkOperatorTetheringManager.CreateFromConnectionProfile)} failed:",
                                    "WARNING");
                                Trace.WriteLine(e, "WARNING");
                                // After a failure the field stays null, so the next read of
                                // TetheringManager tries creation again.
                                if (Debugger.IsAttached) Debugger.Break();
                            }
                        }
                    }

                    return _tetheringManager;
                }
            }
            set
            {
                lock (Padlock)
                {
                    // Stop uses the setter to assign null, which forces a new manager on the next
                    // start.
                    _tetheringManager = value;
                }
            }
        }

        public static bool GetIsWifiDirectSupported()
        {
            // True when at least one 802.11 interface is up. The tethering API itself is not
            // checked.
            return NetworkInterface.GetAllNetworkInterfaces().Any(@interface =>
                @interface.OperationalStatus == OperationalStatus.Up &&
                @interface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);
        }

        public static bool IsWiFiDirectOperational()
        {
            // The field is tested first so that this query never triggers creation of a manager.
            return _tetheringManager != null &&
                   TetheringManager.TetheringOperationalState == TetheringOperationalState.On;
        }

        public static async Task<NetworkOperatorTetheringOperationResult> StartWiFiDirectAsync(string ssid, string passphrase)
        {
            NetworkOperatorTetheringOperationResult result = null;

            // Each read of the property takes the lock and may try creation. If that yields null,
            // the method skips all work and returns null.
            if (TetheringManager != null)
            {
                try
                {
                    var accessPointConfig = new NetworkOperatorTetheringAccessPointConfiguration
                    {
                        Ssid = ssid,
                        Passphrase = passphrase
                    };

                    // Configuration is awaited before the start call so that the access point
                    // comes up with the given SSID and passphrase.
                    await TetheringManager.ConfigureAccessPointAsync(accessPointConfig);

                    Trace.WriteLine("Starting Tethering Manager", "VERBOSE");
                    result = await TetheringManager.StartTetheringAsync();
                }
                catch (Exception e)
                {
                    Trace.WriteLine($"Unexpected exception in {nameof(WlanHostedNetworkHelper)}.{nameof(StartWiFiDirectAsync)}:", "ERROR");
                    Trace.WriteLine(e, "ERROR");
                    if (Debugger.IsAttached) Debugger.Break();
                }
            }

            // Null means there was no manager or an exception was thrown. Otherwise the caller has
            // to check the result's Status.
            return result;
        }

        public static async Task<NetworkOperatorTetheringOperationResult> StopWiFiDirectAsync()
        {
            NetworkOperatorTetheringOperationResult result = null;

            if (TetheringManager != null)
            {
                // The loop below checks up to 15 times at 100 ms intervals, about 1.5 s at most,
                // while the state is InTransition. It blocks the calling thread with Thread.Sleep
                // rather than awaiting.
                try
                {
                    // if we stop it too soon, this will return on; 
                    // see https://stackoverflow.com/q/32504055/2373034; 
                    // let's tough it through this ~50% chance of error

                    for (int i = 15; i > 0 && TetheringManager.TetheringOperationalState == TetheringOperationalState.InTransition; i--)
                        Thread.Sleep(100);

                    var operationalState = TetheringManager.TetheringOperationalState;
                    // Off skips the stop call. A state still InTransition after the 1.5 s wait is
                    // stopped anyway, as is Unknown.
                    if (operationalState == TetheringOperationalState.On ||
                        operationalState == TetheringOperationalState.InTransition ||
                        operationalState == TetheringOperationalState.Unknown)
                    {
                        Trace.WriteLine("Stopping Tethering Manager", "VERBOSE");
                        result = await TetheringManager.StopTetheringAsync();

                        // The manager is dropped when the stop succeeded or the state is no longer
                        // On. For example, a failed status with the state already Off still clears
                        // it, so the next start recreates the manager.
                        if (result.Status == TetheringOperationStatus.Success ||
                            !IsWiFiDirectOperational())
                        {
                            TetheringManager = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine($"Unexpected exception in {nameof(WlanHostedNetworkHelper)}.{nameof(StopWiFiDirectAsync)}:", "ERROR");
                    Trace.WriteLine(e, "ERROR");
                    if (Debugger.IsAttached) Debugger.Break();
                }
            }

            // Null also comes back when the state was already Off, because no stop was attempted.
            return result;
        }
    }
}
