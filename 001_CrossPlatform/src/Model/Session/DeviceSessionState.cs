/*
 * Login state held by DeviceSessionInfo; two states are equal when their IsDeviceLoggedIn flags
 * match.
 */
using Mobile.Common.Model;

namespace BLEApp.CrossPlatform.Model.Session
{
    public class DeviceSessionState : ModelNotifier<DeviceSessionState>
    {
        public bool IsDeviceLoggedIn { get; set; }

        public override bool Equals(object obj)
        {
            bool equals = false;
            // Any object that is not a DeviceSessionState, null included, compares unequal.
            var state = obj as DeviceSessionState;

            if (state != null)
            {
                equals = IsDeviceLoggedIn == state.IsDeviceLoggedIn;
            }

            return equals;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
