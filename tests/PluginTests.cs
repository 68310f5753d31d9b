/*
 * Runs the plug-in's EntryPoint against a recording till log and a host that can fail on its
 * terminal, and checks how the till-log Serilog sink maps levels. The constructor must set
 * PluginContext.Log before any plug-in or logger is built, because every assertion reads the
 * recorded lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Tests
{
    // One collection: PluginContext, Serilog's Log and SentrySdk are static.
    [Collection("Static")]
    public class PluginTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test starts with an empty list.
        /// </summary>
        private readonly RecordingLog _log = new RecordingLog();

        public PluginTests()
        {
            PluginContext.Log = _log;
        }

        [Fact]
        public void StartThenStop()
        {
            PluginContext.Operations = new Host(false);

            var plugin = new EntryPoint();
            // Starting must have sent at least one Sentry event, so LastEventId is no longer
            // empty.
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
            plugin.Dispose();

            Assert.Contains($"WARN Start project:\"{Consts.ProjectName}\", version:\"{Consts.ReleaseVersion}\", " +
                            $"env:\"{Consts.ReleaseType}\"", _log.Lines);
            Assert.DoesNotContain(_log.Lines, line => line.StartsWith("ERROR"));
            // The stop line must come after every line logged while disposing.
            Assert.Equal("INFO Plugin stopped.", _log.Lines[_log.Lines.Count - 1]);
        }

        [Fact]
        public void StartFailureIsLoggedNotThrown()
        {
            PluginContext.Operations = new Host(true);

            var plugin = new EntryPoint();

            // The terminal failure must be the first line, in the form "message (exception
            // message)".
            Assert.Equal("ERROR no terminal (no terminal)", _log.Lines[0]);
            plugin.Dispose();
        }

        [Fact]
        public void TillLogSinkKeepsErrorAndInformationOnly()
        {
            var exception = new Exception("boom");
            var logger = new LoggerConfiguration().MinimumLevel.Verbose()
                .WriteTo.IikoSink(new CultureInfo("de-DE")).CreateLogger();

            logger.Error(exception, "e {Value}", 1.5);
            logger.Error("e");
            logger.Information("i");
            logger.Warning("w");
            logger.Fatal(exception, "f");
            logger.Debug("d");

            // With de-DE, 1.5 renders as "1,5". Only Error and Information keep their own level.
            // Warning, Fatal and Debug all arrive through Warn, and Fatal's exception text is not
            // appended.
            Assert.Equal(new[] { "ERROR e 1,5 (boom)", "ERROR e", "INFO i", "WARN w", "WARN f", "WARN d" },
                _log.Lines);
        }

        private sealed class RecordingLog : ILog
        {
            public List<string> Lines { get; } = new List<string>();
            public void Info(string message) => Lines.Add("INFO " + message);
            public void Warn(string message) => Lines.Add("WARN " + message);
            public void Error(string message) => Lines.Add("ERROR " + message);
            public void Error(string message, Exception exception) => Error($"{message} ({exception.Message})");
        }

        private sealed class Host : IOperationService
        {
            private readonly bool _fails;

            public Host(bool fails)
            {
                _fails = fails;
            }

            /// <summary>
            /// Passing true makes the terminal lookup throw, while the restaurant lookup still
            /// succeeds.
            /// </summary>
            public Terminal GetHostTerminal() =>
                _fails ? throw new InvalidOperationException("no terminal") : new Terminal { Name = "Till 1" };

            public Restaurant GetHostRestaurant() => new Restaurant { Name = "Main hall", DepartmentCode = "D-01" };
        }
    }
}
