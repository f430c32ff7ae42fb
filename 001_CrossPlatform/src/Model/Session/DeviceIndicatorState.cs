/*
 * Status shown by the device indicators: signal, cloud site and controller status, Ethernet, Wi-Fi
 * and cellular state, and a progress number. Its auto-properties raise nothing when set; only
 * assigning a whole object through DeviceSessionInfo.IndicatorState goes through the ModelValue.
 */
using Mobile.Common.Model;
using BLEApp.CrossPlatform.Services;
using BLEApp.CrossPlatform.View.Models;

namespace BLEApp.CrossPlatform.Model.Session
{
    public class DeviceIndicatorState : ModelNotifier<DeviceIndicatorState>
    {
        public string DeviceSignal { get; set; }
        public DeviceSignalLevel SignalLevel { get; set; }
        public BrireliaSiteStatus BrireliaStatus { get; set; }
        public BrireliaSiteStatusExt BrireliaControllerStatus { get; set; }
        public EthernetPortState EthernetStatus { get; set; }
        public WifiSignalLevelState WifiStatus { get; set; }
        public CellularNetworkStatus CellularStatus { get; set; }
        public int BrireliaProgress { get; set; }
    }
}
