/*
 * Compile-time settings shared by the entry point: the license module id, the logging and
 * error-reporting endpoints, and the project and release labels attached to log events.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.example/56";

        public const string ElkUrl = "https://logs.elk.example";

        public const string ReleaseVersion = "8.4";
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";

        public const string PluginName = "SailPlayPlugin";
    }
}
