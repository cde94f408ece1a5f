/*
 * Writes Serilog information events marking when the integration starts, with its project name,
 * release type and version, and when it stops.
 */
using System;
using System.Collections.Generic;

using Serilog;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // The :l format renders each string without the quotes Serilog puts around strings by
            // default, giving for example "Integration started: iiko-sailplay dev 8.4."
            Log.Information(
                "Integration started: {ProjectName:l} {ReleaseType:l} {ReleaseVersion:l}.",
                projectName,
                releaseType,
                releaseVersion);
        }

        public static void Stop()
        {
            Log.Information("Integration stopped.");
        }
    }
}
