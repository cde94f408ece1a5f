/*
 * Drives the plug-in's EntryPoint as a host would, with a recording terminal log in place of the
 * console, and checks what reaches that log: the order of messages on load and on unload, that a
 * failing start is logged as an error and not thrown, and how the Serilog sink writing to the
 * terminal log maps levels, formats values and passes exceptions on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Plugin;
using Plugin.Extensions;

using Resto.Front.Api;

using Serilog;

using Xunit;

namespace Tests
{
    /// <summary>
    /// The plug-in replaces process-wide state (Serilog's Log.Logger, PluginContext), so all tests
    /// stay in this one class, which xunit runs in turn. They play the host as the example does.
    /// </summary>
    public class EntryPointTests
    {
        private readonly RecordingLog log = new RecordingLog();

        /// <summary>
        /// xunit builds a new instance for each test, so every test starts with an empty log and a
        /// host given terminal, restaurant and department code, undoing changes made by earlier
        /// tests.
        /// </summary>
        public EntryPointTests()
        {
            PluginContext.Log = this.log;
            PluginContext.Operations = new Host(new[] { "Front 1", "Cafe", "D-01" });
        }

        [Fact]
        public void LoadStartsTheIntegration()
        {
            using (new EntryPoint())
            {
                // Context, view session, then integration: the messages must arrive in exactly
                // this order.
                Assert.Equal(
                    new[]
                    {
                        ("Info", "SailPlayPlugin context initialized."),
                        ("Info", "View session opened."),
                        ("Info", "Integration started: iiko-sailplay dev 8.4.")
                    },
                    this.log.Lines);
            }
        }

        [Fact]
        public void FailedStartIsLoggedAndSwallowed()
        {
            // With no arguments, Host throws IndexOutOfRangeException as soon as the plug-in reads
            // the terminal name from args[0].
            PluginContext.Operations = new Host(new string[0]);

            new EntryPoint();

            // The failure must stop the start before any other message reaches the terminal log,
            // so the error is the only entry.
            var entry = Assert.Single(this.log.Entries);
            Assert.Equal("Error", entry.Level);
            Assert.IsType<IndexOutOfRangeException>(entry.Exception);
        }

        [Fact]
        public void UnloadStopsTheIntegrationAndViewSessionThenSaysSo()
        {
            var plugin = new EntryPoint();
            // Counting the load messages lets the check below compare only what unloading writes.
            var loaded = this.log.Entries.Count;

            plugin.Dispose();

            Assert.Equal(
                new[]
                {
                    ("Info", "Integration stopped."),
                    ("Info", "View session closed."),
                    ("Info", "Plugin stopped.")
                },
                this.log.Lines.Skip(loaded));
        }

        [Fact]
        public void IikoSinkMapsLevelsToTheTerminalLog()
        {
            var exception = new InvalidOperationException();
            // A comma separator shows that the sink renders values with the given provider, so 1.5
            // becomes "1,5".
            var formatProvider = new NumberFormatInfo { NumberDecimalSeparator = "," };

            using (var logger = new LoggerConfiguration()
                .WriteTo.IikoSink(formatProvider)
                .CreateLogger())
            {
                logger.Error(exception, "Failed at {Value}", 1.5);
                logger.Error("Error");
                logger.Information("Information");
                logger.Warning("Warning");
                logger.Fatal(exception, "Fatal");
            }

            // ILog has no fatal level, so Fatal arrives as Error, while Information becomes Info
            // and Warning becomes Warn.
            Assert.Equal(
                new[]
                {
                    ("Error", "Failed at 1,5"),
                    ("Error", "Error"),
                    ("Info", "Information"),
                    ("Warn", "Warning"),
                    ("Error", "Fatal")
                },
                this.log.Lines);
            // Events logged with an exception must pass that same object to the two-argument
            // Error, as the first and last entries show.
            Assert.Same(exception, this.log.Entries[0].Exception);
            Assert.Same(exception, this.log.Entries[4].Exception);
        }

        private sealed class RecordingLog : ILog
        {
            public List<(string Level, string Message, Exception Exception)> Entries { get; } =
                new List<(string Level, string Message, Exception Exception)>();

            /// <summary>
            /// Drops the exception so whole runs of level and message pairs can be compared.
            /// </summary>
            public IEnumerable<(string, string)> Lines => this.Entries.Select(item => (item.Level, item.Message));

            public void Info(string message)
            {
                this.Entries.Add(("Info", message, null));
            }

            public void Warn(string message)
            {
                this.Entries.Add(("Warn", message, null));
            }

            public void Error(string message)
            {
                this.Entries.Add(("Error", message, null));
            }

            public void Error(string message, Exception exception)
            {
                this.Entries.Add(("Error", message, exception));
            }
        }
    }
}
