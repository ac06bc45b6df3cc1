/*
 * Stands in for the WinRT namespace Windows.Networking.Connectivity (Windows.winmd), which these
 * machines lack: only what WlanHostedNetworkHelper calls. One connection profile exists, named
 * after the first network interface that is up (other than loopback), else after the machine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Windows.Networking.Connectivity
{
    public sealed class ConnectionProfile
    {
        internal ConnectionProfile(string profileName)
        {
            ProfileName = profileName;
        }

        public string ProfileName { get; }
    }

    public static class NetworkInformation
    {
        public static IReadOnlyList<ConnectionProfile> GetConnectionProfiles()
        {
            string name = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(i => i.Name)
                .DefaultIfEmpty(System.Environment.MachineName)
                .First();
            return new[] { new ConnectionProfile(name) };
        }
    }
}
