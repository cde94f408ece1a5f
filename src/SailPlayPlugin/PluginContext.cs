/*
 * Writes one Serilog information event, naming the plug-in with :l so no quotes surround it.
 */
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("{PluginName:l} context initialized.", global::Plugin.Consts.PluginName);
        }
    }
}
