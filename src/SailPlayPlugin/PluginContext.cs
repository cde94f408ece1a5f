using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        /// <summary>
        /// Called once the logger is built, so its startup message reaches every sink.
        /// </summary>
        public static void Initialize()
        {
            Log.Information("{PluginName:l} context initialized.", global::Plugin.Consts.PluginName);
        }
    }
}
