/*
 * Calls the native logging and agent APIs directly. One test checks that a trace category selects
 * the native log level, and the other that session JSON values round-trip. Each test instance sets
 * up logging and the agent in its own temporary folder, which Dispose deletes with all its
 * contents.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zalroto.Common.Diagnostics;
using Zalroto.Common.Interop;

namespace Zalroto.Tests
{
    public sealed class NativeTests : IDisposable
    {
        /// <summary>
        /// The GUID makes each instance's folder unique, so tests do not read each other's logs.
        /// </summary>
        private readonly string _workDir = Path.Combine(Path.GetTempPath(), "zalroto-native-" + Guid.NewGuid().ToString("N"));

        public NativeTests()
        {
            // Logging is set up before the agent, in the same folder.
            ZalrotoLogApi.SetupLog(_workDir);
            ZalrotoAgentApi.Setup(Environment.MachineName, _workDir, 1, 0, false);
        }

        public void Dispose() => Directory.Delete(_workDir, true);

        [Fact]
        public void TraceCategoryPicksTheNativeLogLevel()
        {
            var listener = new ZalrotoLogListener();
            var levelWas = ZalrotoLogApi.GetLogLevel();
            Trace.Listeners.Add(listener);
            try
            {
                // At Info, ERROR entries are written and DEBUG entries are dropped.
                ZalrotoLogApi.SetLogLevel(LogSeverity.Info);
                Trace.WriteLine("disk full", "ERROR");
                Trace.WriteLine("cache miss", "DEBUG");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                // The previous level is restored so later tests log as before.
                ZalrotoLogApi.SetLogLevel(levelWas);
            }

            // All files in the logs folder are read and joined, whatever the log file is named.
            var log = string.Concat(Directory.GetFiles(Path.Combine(_workDir, "logs")).Select(File.ReadAllText));
            Assert.Contains("ERROR | disk full", log);
            Assert.DoesNotContain("cache miss", log);
        }

        [Fact]
        public void SessionJsonValuesOverwriteTheEngineKeys()
        {
            // A hundred saved frames outgrow QuerySessionJson's first 4 KB buffer.
            var frames = Enumerable.Range(0, 100).Select(i => new { Index = $"VD-{i}", X = 0, Y = 0, Width = 1920, Height = 1080 });
            var capture = JsonConvert.SerializeObject(new { EnableAppFrames = 1, SavedFrames = frames });
            ZalrotoAgentApi.UpdateSessionJson(JsonConvert.SerializeObject(new { EnableAudio = true, Capture = capture }));

            var session = JObject.Parse(ZalrotoAgentApi.QuerySessionJson());
            Assert.True((bool)session["EnableAudio"]);
            // The nested capture string must come back unchanged, character for character.
            Assert.Equal(capture, (string)session["Capture"]);
        }
    }
}
