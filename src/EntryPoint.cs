/*
 * Bootstraps the plugin inside the iiko front host. The constructor builds a Serilog logger that
 * writes to an HTTP endpoint, Sentry and the host's own log, initializes the shared contexts and
 * view session, then starts the plugin with a stack for disposables. Dispose undoes this in
 * reverse: it stops the plugin, disposes the stacked items newest first, shuts down the view
 * session and flushes the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Awesome.Iiko.ViewSession;

using Plugin.Extensions;

using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;

using Sentry;
using Sentry.Serilog;

using Serilog;
using Serilog.Events;
using Serilog.Sinks.Http;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Dispose pops this stack, so whatever is pushed here is released last-in, first-out.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            this.subscriptions = new Stack<IDisposable>();

            // Any exception is written to the host log and swallowed, so the host still gets an
            // instance; steps after the failing one, such as Run, are skipped.
            try
            {
                // Logging is configured before Run so that plugin startup messages already reach
                // the sinks.
                this.InitializeComponents();
                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(this.subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            var loggerConfiguration = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo.Sentry(SentryConfiguration)
                .WriteTo.IikoSink();

            Log.Logger = loggerConfiguration.CreateLogger();

            void SentryConfiguration(SentrySerilogOptions options)
            {
                options.Dsn = Consts.SentryDsn;
                options.SendDefaultPii = true;
                options.StackTraceMode = StackTraceMode.Enhanced;
                options.MaxBreadcrumbs = 100;
                options.Environment = Consts.ReleaseType;
                options.Release = Consts.ReleaseVersion;

                // Information and above become breadcrumbs, at most 100 kept; only Warning and
                // above are sent as Sentry events, carrying those breadcrumbs.
                options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                options.MinimumEventLevel = LogEventLevel.Warning;

                options.DefaultTags.Add("ProjectName", Consts.ProjectName);
                options.DefaultTags.Add("SourceName", Consts.SourceName);
                options.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                options.DefaultTags.Add("ReleaseType", Consts.ReleaseType);

                // This queries the host, so PluginContext.Operations must be usable when the
                // logger is built; tag keys go in with Add, so a repeated key would throw.
                AddIikoTags(options);
            }
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant.Name);
            // nameof yields the key "DepartmentCode".
            options.DefaultTags.Add(nameof(restaurant.DepartmentCode), restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each Dispose call has its own try, so one failing item does not leave the rest
            // undisposed.
            while (this.subscriptions.Any())
            {
                try
                {
                    this.subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes buffered events to the sinks; after this the static logger no longer writes
            // to them, so the final message goes straight to the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
