/*
 * Forwards IAppOperations calls over a transport-secured net.tcp channel to a local endpoint,
 * tracing failures instead of throwing them. The constructor creates the channel once and holds it
 * in _proxy until Dispose. If creation fails, _proxy stays null and both operations do nothing
 * through the null-conditional calls.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using Zalroto.Common.Extensions;

namespace Zalroto.Common.Service {
public sealed class AppOperationsProxy : IAppOperations, IDisposable {
    public AppOperationsProxy() {
        var netTcpBinding  = new NetTcpBinding(SecurityMode.Transport);
        var endpointAddress = new EndpointAddress(EndpointBaseAddress);
        try {
            _proxy = ChannelFactory<IAppOperations>.CreateChannel(netTcpBinding, endpointAddress);
        }
        catch (Exception ex) {
            Trace.WriteLine("Unexpected exception creating App operation proxy:", "ERROR");
            Trace.WriteLine(ex, "ERROR");
            // The debugger break happens only while a debugger is attached; otherwise the error is
            // just traced and construction still completes.
            if (Debugger.IsAttached) Debugger.Break();
        }
    }

    /// <summary>
    /// CloseOrAbort is applied to the channel as an ICommunicationObject; nulling _proxy turns
    /// repeated Dispose calls and later operations into no-ops.
    /// </summary>
    public void Dispose() {
        if (_proxy != null) {
            ((ICommunicationObject) _proxy).CloseOrAbort();
            _proxy = null;
        }
    }

    /// <summary>
    /// Implemented explicitly, so callers must hold the object as IAppOperations to invoke it.
    /// </summary>
    void IAppOperations.ShowWindow() {
        try {
            _proxy?.ShowWindow();
        }
        catch (CommunicationObjectFaultedException) {
            Trace.WriteLine("Communication error executing \"ShowWindow\" operation (is an elevated instance of the app running?)", "ERROR");
        }
        catch (Exception ex) {
            Trace.WriteLine("Unexpected exception executing \"ShowWindow\" operation:", "ERROR");
            Trace.WriteLine(ex, "ERROR");
            if (Debugger.IsAttached) Debugger.Break();
        }
    }

    void IAppOperations.SetCredentials(string base64) {
        try {
            _proxy?.SetCredentials(base64);
        }
        catch (CommunicationObjectFaultedException) {
            Trace.WriteLine(
                "Communication error executing \"SetCredentials\"" +
                " operation (is an elevated instance of the app running?)",
                "ERROR"
            );
        }
        catch (Exception ex) {
            Trace.WriteLine("Unexpected exception executing \"SetCredentials\" operation:", "ERROR");
            Trace.WriteLine(ex, "ERROR");
            if (Debugger.IsAttached) Debugger.Break();
        }
    }

    private static readonly Uri    EndpointBaseAddress = new Uri("net.tcp://localhost:40002/ZalrotoApp/");
    private IAppOperations _proxy;
}
}
