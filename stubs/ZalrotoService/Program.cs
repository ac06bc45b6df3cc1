// Stands in for the product's Windows service (what the service launcher installs as zalroto-service.exe), which is
// not in this repository: hosts ISvcOperations at net.tcp://localhost:40001/ZalrotoSvc/ for the agent's
// SvcOperationsProxy. ActivateOrLaunch shows the running agent and hands it the credentials through
// AppOperationsProxy, or starts the agent (Zalroto.Agent.exe under mono: the path given as the first argument, else
// the one beside this program) when none answers; StartHeartbeat and NotifyAgentShutdown are logged.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Zalroto.Common.Extensions;
using Zalroto.Common.Service;

namespace Zalroto.Stubs.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class Program : ISvcOperations
    {
        private static readonly Uri EndpointBaseAddress = new Uri(@"net.tcp://localhost:40001/ZalrotoSvc/");

        private readonly FileInfo _agentFile;

        private Program(FileInfo agentFile)
        {
            _agentFile = agentFile;
        }

        private static void Main(string[] args)
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            var agentFile = new FileInfo(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zalroto.Agent.exe"));
            using (var serviceHost = new ServiceHost(new Program(agentFile)))
            {
                serviceHost.AddServiceEndpoint(typeof(ISvcOperations), new NetTcpBinding(SecurityMode.None), EndpointBaseAddress);
                serviceHost.Open();
                Trace.WriteLine($"Listening at {EndpointBaseAddress}, agent: {agentFile.FullName}", "INFORMATION");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        void ISvcOperations.ActivateOrLaunch(string base64, bool autostarted)
        {
            Trace.WriteLine($"ActivateOrLaunch(base64: {(base64 == null ? "null" : "<redacted>")}, autostarted: {autostarted})", "INFORMATION");
            if (AgentAnswers())
            {
                using (var proxy = new AppOperationsProxy())
                {
                    IAppOperations app = proxy;
                    app.ShowWindow();
                    if (base64 != null)
                    {
                        app.SetCredentials(base64);
                    }
                }
                return;
            }
            var arguments = _agentFile.FullName.Surround('"') + (base64 == null ? "" : " " + base64) + (autostarted ? " /autostarted" : "");
            Trace.WriteLine($"No agent answers: starting mono {_agentFile.FullName.Surround('"')}", "INFORMATION");
            Process.Start(new ProcessStartInfo("mono", arguments) { UseShellExecute = false, WorkingDirectory = _agentFile.DirectoryName })?.Dispose();
        }

        void ISvcOperations.StartHeartbeat(IntPtr handle, int id)
        {
            Trace.WriteLine($"StartHeartbeat(handle: {handle}, id: {id})", "INFORMATION");
        }

        void ISvcOperations.NotifyAgentShutdown()
        {
            Trace.WriteLine("NotifyAgentShutdown()", "INFORMATION");
        }

        // The agent's AppServiceHost listens on the port of AppOperationsProxy's endpoint while it runs.
        private static bool AgentAnswers()
        {
            try
            {
                using (new TcpClient("localhost", 40002))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
