/*
 * The agent's start. Sets up the native log and the settings file, checks and starts the native
 * engine with the stored settings, hosts the app service (or hands the command line to the agent
 * that already hosts it) and runs the main window; on exit the session JSON is saved and the
 * engine stopped. The command line holds at most a base64 credentials argument and the
 * AutostartedSwitch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Zalroto.Agent.Forms.Main;
using Zalroto.Agent.Service;
using Zalroto.Common.Config;
using Zalroto.Common.Diagnostics;
using Zalroto.Common.Interop;

namespace Zalroto.Agent
{
    /// <summary>
    /// Holds the process-wide state the forms read: settings, feature manager, service host,
    /// command-line results and the last session status.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// On the command line, any argument other than this switch is taken as the base64
        /// credentials.
        /// </summary>
        internal const string AutostartedSwitch = "/autostarted";

        // The engine keeps only the function pointers, so the delegates are held here for the life
        // of the process.
        private static readonly ZalrotoAgentApi.UpdateFeaturesCb UpdateFeaturesCallback = featuresJson => FeaturesManager.UpdateFeatures(featuresJson);
        /// <summary>
        /// The null-conditional means statuses reported before any subscriber exists are dropped.
        /// SessionStatus below keeps the latest session value for late subscribers.
        /// </summary>
        private static readonly ZalrotoAgentApi.LoginStatusChangeCb LoginStatusChangeCallback = status => LoginStatusChanged?.Invoke(status);
        /// <summary>
        /// SessionStatus is stored before the event is raised, so handlers that read
        /// Program.SessionStatus, such as MainForm.UpdateStatus, already see the new value.
        /// </summary>
        private static readonly ZalrotoAgentApi.SessionStatusChangeCb SessionStatusChangeCallback = status =>
        {
            SessionStatus = status;
            SessionStatusChanged?.Invoke(status);
        };

        internal static event Action<LoginStatus> LoginStatusChanged;
        internal static event Action<SessionStatus> SessionStatusChanged;

        public static SchemaCurrent Config { get; private set; }

        public static FeaturesManager FeaturesManager { get; } = new FeaturesManager();

        internal static AppServiceHost AppServiceHost { get; private set; }

        internal static bool IsAutostarted { get; private set; }

        internal static string CredentialsBase64 { get; private set; }

        /// <summary>
        /// Stays Unknown until the engine first reports a session status.
        /// </summary>
        internal static SessionStatus SessionStatus { get; private set; } = SessionStatus.Unknown;

        [STAThread]
        internal static int Main(string[] args)
        {
            // This folder under common application data holds the native log and is also passed to
            // the engine's Setup.
            string commonAppDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalroto");
            ZalrotoLogApi.SetupLog(commonAppDir);
            Trace.Listeners.Add(new ZalrotoLogListener());

            Config = new SchemaCurrent();
            // Imports and removes an older settings file. The true argument lets it create the
            // file if none exists.
            Config.UpgradeFromPreviousSchema(true);
            ZalrotoLogApi.SetLogLevel(Config.InitialLogSeverity);

            IsAutostarted = Array.IndexOf(args, AutostartedSwitch) >= 0;
            // Array.Find returns the first argument that is not the switch, or null if there is
            // none. For example, {"/autostarted", "abc"} sets IsAutostarted to true and
            // CredentialsBase64 to "abc".
            CredentialsBase64 = Array.Find(args, arg => arg != AutostartedSwitch);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Checked before any other engine call. A wrong or missing library ends the process
            // with exit code 1.
            if (!ZalrotoAgentApi.IsExpectedDllAbiVersion)
            {
                MessageBox.Show("The Zalroto engine library is missing or of another version. Please reinstall Zalroto.", "Zalroto", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }

            // The callbacks are registered before Setup and Start, so any status the engine
            // reports while starting already reaches the static events.
            ZalrotoAgentApi.SetUpdateFeaturesCallback(UpdateFeaturesCallback);
            ZalrotoAgentApi.SetLoginStatusChangeCallback(LoginStatusChangeCallback);
            ZalrotoAgentApi.SetSessionStatusChangeCallback(SessionStatusChangeCallback);
            Version version = typeof(Program).Assembly.GetName().Version;
            ZalrotoAgentApi.Setup(Environment.MachineName, commonAppDir, version.Major, version.Minor, false);
            ZalrotoAgentApi.UpdateSessionJson(Config.SessionJson);
            ZalrotoAgentApi.SetEnableHevc(Config.EnableHevc);
            ZalrotoAgentApi.SetEnableHwEncodings(Config.EnableNvenc, Config.EnableQuickSync, Config.EnableAmf);
            // A nonzero start result is only logged, and start-up continues.
            int startResult = ZalrotoAgentApi.Start();
            if (startResult != 0)
            {
                Trace.WriteLine($"Unable to start the engine: {startResult}", "ERROR");
            }

            // NewInstance returns null when another agent process already hosts the service. That
            // agent then receives the credentials and autostart flag, and this process stops its
            // engine and exits with 0 without a window.
            AppServiceHost = AppServiceHost.NewInstance();
            if (AppServiceHost == null)
            {
                Trace.WriteLine("Another agent hosts the app service; handing the command line on to it", "INFORMATION");
                new SvcOperationsProxy().ActivateOrLaunch(CredentialsBase64, IsAutostarted);
                ZalrotoAgentApi.Stop();
                return 0;
            }

            Application.Run(new MainForm());

            // Runs after the main window closes. The session JSON is saved first, while the engine
            // is still running, and Stop comes last.
            Config.SessionJson = ZalrotoAgentApi.QuerySessionJson();
            new SvcOperationsProxy().NotifyAgentShutdown();
            AppServiceHost.Dispose();
            AppServiceHost = null;
            ZalrotoAgentApi.Stop();
            return 0;
        }

        /// <summary>
        /// Opens the URI through the shell and disposes the returned process object, if any. Any
        /// exception is logged and gives false.
        /// </summary>
        public static bool ShellOpenUri(Uri uri)
        {
            try
            {
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true })?.Dispose();
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Unable to open {uri} through the shell: {e.Message}", "WARNING");
                return false;
            }
        }
    }
}
