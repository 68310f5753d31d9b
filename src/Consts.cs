/*
 * Fixed values shared by the plugin: the license module id for the entry point attribute, the
 * logging endpoints, and the release and project names used as log tags.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://PUBLIC_KEY_PLACEHOLDER@sentry.example/15";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "10.10.6";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
