/*
 * Serilog sink that forwards each rendered event to the iiko host log, mapping levels: Error goes
 * to Error, with its exception when one is attached, and Information goes to Info.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var msg = logEvent.RenderMessage(_formatProvider);

            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(msg, logEvent.Exception);
                return;
            }

            if (logEvent.Level == LogEventLevel.Error)
            {
                PluginContext.Log.Error(msg);
                return;
            }

            if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(msg);
                return;
            }

            // Reached for every remaining level, Warning, Fatal, Debug and Verbose, and no
            // exception is passed here.
            PluginContext.Log.Warn(msg);
        }
    }
}
