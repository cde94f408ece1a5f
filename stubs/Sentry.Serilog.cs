// Stand-in for Sentry.Serilog, which no registry serves: a Serilog sink that hands on to the
// Sentry SDK, with only the members the plug-in calls.
using System;

using Sentry;
using Sentry.Serilog;

using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        public LogEventLevel MinimumEventLevel { get; set; }
    }
}

namespace Serilog
{
    public static class SentryLoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// Runs the configuration at once, starts the SDK with it and adds a sink that disposes the
        /// SDK, flushing it, when the logger is closed.
        /// </summary>
        public static LoggerConfiguration Sentry(
            this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            this.options = options;
            this.sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();

            // Serilog counts Verbose, Debug, Information, Warning, Error, Fatal from 0; Sentry's
            // levels run the same way from Debug, which Verbose joins.
            var level = Math.Max((int)logEvent.Level, (int)LogEventLevel.Debug);

            if (logEvent.Level >= this.options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = (SentryLevel)(level - 1)
                });
            }

            if (logEvent.Level >= this.options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)(level - 2));
            }
        }

        public void Dispose()
        {
            this.sdk.Dispose();
        }
    }
}
