/*
 * Static store for the session: name, id and cloud token as plain properties, with the login flag
 * and indicator state behind ModelValue holders. The token kept here is what BrireliaRequest puts
 * in its bearer header, and Reset returns every field to an empty value.
 */
using Mobile.Common.Model;

namespace BLEApp.CrossPlatform.Model.Session
{
    /// <summary>
    /// Data of the device session in progress. Changing the login state or the indicator state notifies
    /// the ModelNotifier listeners of DeviceSessionState / DeviceIndicatorState.
    /// </summary>
    public static class DeviceSessionInfo
    {
        private static ModelValue<DeviceSessionState> _sessionState = new ModelValue<DeviceSessionState>();
        private static ModelValue<DeviceIndicatorState> _indicatorState = new ModelValue<DeviceIndicatorState>();

        public static bool IsDeviceUserLoggedIn
        {
            get { return _sessionState.Value.IsDeviceLoggedIn; }
            // Each set stores a new DeviceSessionState holding only the flag, instead of changing
            // the one already held.
            set { _sessionState.Value = new DeviceSessionState { IsDeviceLoggedIn = value }; }
        }

        public static string DeviceName { get; set; }

        public static string DeviceId { get; set; }

        public static string BrireliaAuthToken { get; set; }

        public static DeviceIndicatorState IndicatorState
        {
            get { return _indicatorState.Value; }
            set { _indicatorState.Value = value; }
        }

        public static void Reset()
        {
            // Strings go to empty rather than null, so after Reset a BrireliaRequest sends "Bearer
            // " with no token.
            DeviceName = string.Empty;
            DeviceId = string.Empty;
            BrireliaAuthToken = string.Empty;
            IndicatorState = new DeviceIndicatorState();
            IsDeviceUserLoggedIn = false;
        }
    }
}
