// Stand-in for the native PluginManager: the app's bundle version is the program's version.
using System.Reflection;

public static class PluginManager
{
    public static string GetBundleVersion() { return Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3); }
}
