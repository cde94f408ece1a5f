/*
 * Adds a WriteTo.IikoSink() option to Serilog configuration that registers an IikoSink, passing an
 * optional format provider for rendering messages.
 */
using Plugin.LogEventSinks;

using Serilog;
using Serilog.Configuration;

using System;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
