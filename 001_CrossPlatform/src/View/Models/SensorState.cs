/*
 * Sensor states numbered zero to two; Ok is zero and the default value.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum SensorState
    {
        Ok,
        Warning,
        SensorUnavailable
    }
}
