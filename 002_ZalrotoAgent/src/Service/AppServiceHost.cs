/*
 * Hosts one in-process WCF service object on a local net.tcp endpoint and passes each incoming
 * IAppOperations call to a delegate the owner assigns. NewInstance creates the object, registers
 * that same object as the service instance, adds a transport-secured endpoint and opens the host.
 * If any of that fails, it logs the error, disposes the object and returns null. A call that
 * arrives while its callback is null is logged and then dropped.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using Zalroto.Common.Extensions;
using Zalroto.Common.Service;

namespace Zalroto.Agent.Service
{
    /// <summary>
    /// Single mode is needed because the ServiceHost is built from an existing object, and WCF
    /// rejects that in any other instancing mode.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class AppServiceHost : IAppOperations, IDisposable
    {
        public delegate void ShowWindowCb();
        public ShowWindowCb ShowWindowCallback { get; set; }

        public delegate void SetCredentialsCb(string base64);
        public SetCredentialsCb SetCredentialsCallback { get; set; }

        private static readonly Uri EndpointBaseAddress = new Uri(@"net.tcp://localhost:40002/ZalrotoApp/");

        private ServiceHost _serviceHost;

        /// <summary>
        /// The private constructor means the only way to get an instance is NewInstance, which also
        /// opens the host.
        /// </summary>
        private AppServiceHost() { }

        public void Dispose()
        {
            if (_serviceHost != null)
            {
                // Both callbacks are cleared before the host closes, so a call still arriving
                // during shutdown finds null and does not reach the owner.
                ShowWindowCallback = null;
                SetCredentialsCallback = null;

                _serviceHost.CloseOrAbort();
                _serviceHost = null;
            }
        }

        void IAppOperations.ShowWindow()
        {
            Trace.WriteLine($"Received {nameof(IAppOperations.ShowWindow)}() command", "VERBOSE");
            ShowWindowCallback?.Invoke();
        }

        void IAppOperations.SetCredentials(string base64)
        {
            // Only whether the credential is null is traced, never its content.
            Trace.WriteLine($"Received {nameof(IAppOperations.SetCredentials)}({nameof(base64)}: {(base64 == null ? "null" : "<redacted>")}) command", "VERBOSE");
            SetCredentialsCallback?.Invoke(base64);
        }

        public static AppServiceHost NewInstance()
        {
            var instance = new AppServiceHost();

            try
            {
                instance._serviceHost = new ServiceHost(instance);

                // The second argument turns reliable sessions off.
                var binding = new NetTcpBinding(SecurityMode.Transport, false);

                instance._serviceHost.AddServiceEndpoint(
                    typeof(IAppOperations),
                    binding,
                    EndpointBaseAddress);

                instance._serviceHost.Open();

                return instance;
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Unable to start the {nameof(AppServiceHost)}:", "ERROR");
                Trace.WriteLine(e, "ERROR");
                if (Debugger.IsAttached) Debugger.Break();

                // _serviceHost is already set at this point, so Dispose closes or aborts the
                // partly built host.
                instance.Dispose();
            }

            return null;
        }
    }
}
