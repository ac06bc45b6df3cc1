/*
 * Stands in for the WinRT namespace Windows.Networking.NetworkOperators (Windows.winmd): Windows'
 * tethering, the Wi-Fi hotspot device, with only the members that WlanHostedNetworkHelper and
 * WifiDirectForm use; the async members return Task in place of IAsyncAction/IAsyncOperation. The
 * hotspot is one per process (its state lives in this assembly, not in the machine), so every
 * manager in the process shares its access-point configuration and its operational state.
 * Starting or stopping passes through InTransition; while it lasts, another start or stop
 * answers OperationInProgress, and a start or stop that finds the state already reached
 * answers Success at once.
 */
using System;
using System.Threading.Tasks;
using Windows.Networking.Connectivity;

namespace Windows.Networking.NetworkOperators
{
    public enum TetheringOperationalState
    {
        Unknown = 0,
        On = 1,
        Off = 2,
        InTransition = 3
    }

    public enum TetheringOperationStatus
    {
        Success = 0,
        UnknownError = 1,
        MobileBroadbandDeviceOff = 2,
        WiFiDeviceOff = 3,
        EntitlementCheckTimeout = 4,
        EntitlementCheckFailure = 5,
        OperationInProgress = 6,
        BluetoothDeviceOff = 7,
        NetworkLimitedConnectivity = 8
    }

    public sealed class NetworkOperatorTetheringAccessPointConfiguration
    {
        public string Ssid { get; set; }

        public string Passphrase { get; set; }
    }

    public sealed class NetworkOperatorTetheringOperationResult
    {
        internal NetworkOperatorTetheringOperationResult(TetheringOperationStatus status, string additionalErrorMessage)
        {
            Status = status;
            AdditionalErrorMessage = additionalErrorMessage;
        }

        public TetheringOperationStatus Status { get; }

        public string AdditionalErrorMessage { get; }
    }

    public sealed class NetworkOperatorTetheringManager
    {
        private static readonly TimeSpan TransitionTime = TimeSpan.FromMilliseconds(500);
        private static readonly object Padlock = new object();
        private static TetheringOperationalState _state = TetheringOperationalState.Off;
        private static NetworkOperatorTetheringAccessPointConfiguration _configuration;

        private NetworkOperatorTetheringManager()
        {
        }

        public static NetworkOperatorTetheringManager CreateFromConnectionProfile(ConnectionProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException(nameof(profile));
            }
            return new NetworkOperatorTetheringManager();
        }

        public TetheringOperationalState TetheringOperationalState
        {
            get
            {
                lock (Padlock)
                {
                    return _state;
                }
            }
        }

        public Task ConfigureAccessPointAsync(NetworkOperatorTetheringAccessPointConfiguration configuration)
        {
            lock (Padlock)
            {
                _configuration = new NetworkOperatorTetheringAccessPointConfiguration
                {
                    Ssid = configuration.Ssid,
                    Passphrase = configuration.Passphrase
                };
            }
            return Task.CompletedTask;
        }

        public Task<NetworkOperatorTetheringOperationResult> StartTetheringAsync()
        {
            return ChangeStateAsync(TetheringOperationalState.On);
        }

        public Task<NetworkOperatorTetheringOperationResult> StopTetheringAsync()
        {
            return ChangeStateAsync(TetheringOperationalState.Off);
        }

        private static async Task<NetworkOperatorTetheringOperationResult> ChangeStateAsync(TetheringOperationalState target)
        {
            lock (Padlock)
            {
                if (_state == TetheringOperationalState.InTransition)
                {
                    return new NetworkOperatorTetheringOperationResult(TetheringOperationStatus.OperationInProgress,
                        "Another tethering operation is in progress.");
                }
                if (_state == target)
                {
                    return new NetworkOperatorTetheringOperationResult(TetheringOperationStatus.Success, string.Empty);
                }
                _state = TetheringOperationalState.InTransition;
            }

            await Task.Delay(TransitionTime).ConfigureAwait(false);

            lock (Padlock)
            {
                _state = target;
            }
            return new NetworkOperatorTetheringOperationResult(TetheringOperationStatus.Success, string.Empty);
        }
    }
}
