// Plain stand-in for the till's view session library, whose sessions cannot run here. Each call
// writes one line to the till's log, so a run shows the order of start and stop.
using Resto.Front.Api;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
            PluginContext.Log.Info("View session started");
        }

        public static void Shutdown()
        {
            PluginContext.Log.Info("View session shut down");
        }
    }
}
