using System;
using System.IO;
using System.Windows.Forms;
using Zalroto.Agent;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    /// <summary>
    /// What the agent's forms need around them when a test runs them in-process: the engine stand-in working in a
    /// folder of its own, <see cref="Program.Config"/> over the config file (saved first and put back afterwards) and
    /// an owner form. Reads and writes the config file: run under flock /tmp/global.lock.
    /// </summary>
    public abstract class AgentSandbox : IDisposable
    {
        protected readonly string _workDir = Path.Combine(Path.GetTempPath(), "zalroto-tests-" + Guid.NewGuid().ToString("N"));
        private readonly byte[] _savedConfig = File.Exists(SchemaCurrent.DefaultFullPath) ? File.ReadAllBytes(SchemaCurrent.DefaultFullPath) : null;
        protected readonly Form _owner = new Form();

        protected AgentSandbox()
        {
            Directory.CreateDirectory(Path.Combine(_workDir, "logs"));
            ZalrotoAgentApi.Setup(Environment.MachineName, _workDir, 1, 0, false);
            typeof(Program).GetProperty(nameof(Program.Config)).SetValue(null, new SchemaCurrent());
        }

        public virtual void Dispose()
        {
            _owner.Dispose();
            Directory.Delete(_workDir, true);
            File.Delete(SchemaCurrent.DefaultFullPath);
            if (_savedConfig != null) File.WriteAllBytes(SchemaCurrent.DefaultFullPath, _savedConfig);
        }

        protected static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];
    }
}
