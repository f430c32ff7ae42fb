/*
 * Output state; On is 0, so a default value reads as On.
 */
namespace BLEApp.CrossPlatform.Model.Device
{
    public enum OutputNodeStatus
    {
        On = 0,
        Off
    }
}
