/*
 * Wraps a client WCF channel to a local net.tcp endpoint that has no transport security, and
 * exposes the same ISvcOperations methods. The constructor creates the channel once. If that
 * fails, _proxy stays null and every method quietly does nothing. Each method forwards its call
 * and swallows every exception, logging faulted-channel errors apart from other errors, so callers
 * never see a failure. The channel is never recreated, so after it faults, each later call just
 * logs again until Dispose.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using Zalroto.Common.Extensions;
using Zalroto.Common.Service;

namespace Zalroto.Agent.Service
{
    internal sealed class SvcOperationsProxy : ISvcOperations, IDisposable
    {
        private static readonly Uri EndpointBaseAddress = new Uri(@"net.tcp://localhost:40001/ZalrotoSvc/");

        /// <summary>
        /// The typed channel object also implements ICommunicationObject, which Dispose relies on
        /// when it casts it.
        /// </summary>
        private ISvcOperations _proxy;

        public SvcOperationsProxy()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            var endpointAddress = new EndpointAddress(EndpointBaseAddress);

            try
            {
                // CreateChannel does not connect to anything. The channel opens on the first
                // operation call, so an unreachable endpoint shows up in the methods below, not
                // here.
                _proxy = ChannelFactory<ISvcOperations>.CreateChannel(binding, endpointAddress);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Unexpected exception creating Svc operation proxy:", "ERROR");
                Trace.WriteLine(e, "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
            }
        }

        public void Dispose()
        {
            // The cast is needed because ISvcOperations does not expose the channel's close or
            // abort members.
            if (_proxy != null)
            {
                ((ICommunicationObject)_proxy).CloseOrAbort();
                _proxy = null;
            }
        }

        public void ActivateOrLaunch(string base64, bool autostarted)
        {
            try
            {
                // The null-conditional makes the call a no-op when channel creation failed in the
                // constructor.
                _proxy?.ActivateOrLaunch(base64, autostarted);
            }
            catch (CommunicationObjectFaultedException)
            {
                // A faulted channel is logged as a communication error without the exception or a
                // debugger break. The credential argument is shown only as null or redacted.
                Trace.WriteLine($"Communication error executing " +
                                $"\"{nameof(ActivateOrLaunch)}" +
                                $"({nameof(base64)}: {(base64 == null ? "null" : "<redacted>")}, " +
                                $"{nameof(autostarted)}: {autostarted})\" operation " +
                                $"(is an elevated instance of the app running?)",
                    "ERROR");
            }
            catch (Exception e)
            {
                // Any other failure is logged with the full exception and breaks into an attached
                // debugger, but it is still swallowed.
                Trace.WriteLine($"Unexpected exception executing " +
                                $"\"{nameof(ActivateOrLaunch)}" +
                                $"({nameof(base64)}: {(base64 == null ? "null" : "<redacted>")}, " +
                                $"{nameof(autostarted)}: {autostarted})\" operation:",
                    "ERROR");
                Trace.WriteLine(e, "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
            }
        }

        public void StartHeartbeat(IntPtr handle, int id)
        {
            try
            {
                // The handle and id are passed through unchanged, and both appear in plain form in
                // any error log.
                _proxy?.StartHeartbeat(handle, id);
            }
            catch (CommunicationObjectFaultedException e)
            {
                Trace.WriteLine($"Communication error executing " +
                                $"\"{nameof(StartHeartbeat)}" +
                                $"({nameof(handle)}: {handle}, " +
                                $"{nameof(id)}: {id})\" operation: {e}",
                    "ERROR");
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Unexpected exception executing " +
                                $"\"{nameof(StartHeartbeat)}" +
                                $"({nameof(handle)}: {handle}, " +
                                $"{nameof(id)}: {id})\" operation: {e}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
            }
        }

        public void NotifyAgentShutdown()
        {
            try
            {
                // Failures are swallowed here too, so the caller's shutdown sequence carries on
                // even when the service cannot be reached.
                _proxy?.NotifyAgentShutdown();
            }
            catch (CommunicationObjectFaultedException e)
            {
                Trace.WriteLine($"Communication error executing " +
                                $"\"{nameof(NotifyAgentShutdown)}" +
                                $"()\" operation: {e}",
                    "ERROR");
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Unexpected exception executing " +
                                $"\"{nameof(NotifyAgentShutdown)}" +
                                $"()\" operation: {e}",
                    "ERROR");
                if (Debugger.IsAttached) Debugger.Break();
            }
        }
    }
}
