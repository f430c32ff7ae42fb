/*
 * Each member's number equals its bar count: NoNetwork is zero and Signal4Bars is four.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum NetworkSignalStrength
    {
        NoNetwork,
        Signal1Bar,
        Signal2Bars,
        Signal3Bars,
        Signal4Bars
    }
}
