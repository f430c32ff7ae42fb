/*
 * Wi-Fi levels numbered zero to three, rising from Offline up to SignalHigh.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum WifiSignalLevelState
    {
        Offline,
        SignalLow,
        SignalMedium,
        SignalHigh
    }
}
