/*
 * Signal strength byte codes: Poor to Good are 0 to 2, plus 99 and 0xFF (255).
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum WifiSignalStrengthStatus : byte
    {
        Poor        = 0,
        OK          = 1,
        Good        = 2,
        NoNetworkAtAll = 99,
        Error         = 0xFF
    }
}
