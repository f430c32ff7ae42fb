using Mobile.Common.Core;

namespace Mobile.Common.Services.Sockets
{
    /// <summary>
    /// The app's log: hands each message to the platform's INetLogger once AppCore is created, and drops it before.
    /// </summary>
    public static class NetLogger
    {
        public static void LogMessage(string message)
        {
            // Both null checks are needed: either the native components or their logger may not
            // exist yet.
            AppCore.Instance.NativeComponents?.NetLogger?.LogMessage(message);
        }
    }
}
