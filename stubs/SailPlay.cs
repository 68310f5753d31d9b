// Plain stand-in for the loyalty integration that the plug-in runs. It logs each step through
// Serilog at Information, so its lines reach the till's log and Sentry breadcrumbs.
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlay
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("Integration context initialized");
        }
    }

    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
            Log.Information("Integration started: {ProjectName} {ReleaseVersion} ({ReleaseType})", projectName,
                releaseVersion, releaseType);
            subscriptions.Push(new Subscription());
        }

        public static void Stop()
        {
            Log.Information("Integration stopped");
        }

        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Log.Information("Integration subscription released");
            }
        }
    }
}
