namespace Win
{
    internal static class Plugin
    {
        /// <summary>
        /// The event log source the plug-in writes under.
        /// </summary>
        internal const string EventSource = "Plugin";
    }
}
