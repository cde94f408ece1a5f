// Stand-in for Awesome.Iiko.ViewSession, which no registry serves: the host UI's view session,
// which nothing here shows. It only writes to the terminal log that it opened and closed.
using Resto.Front.Api;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
            PluginContext.Log.Info("View session opened.");
        }

        public static void Shutdown()
        {
            PluginContext.Log.Info("View session closed.");
        }
    }
}
