namespace BLEApp.CrossPlatform.View.Models
{
    /// <summary>
    /// Pairs a display name with the controller's UTC offset.
    /// </summary>
    public class TimeZoneItem
    {
        public TimeZoneItem(string name, short timeZoneOffset)
        {
            Name = name;
            TimeZoneOffset = timeZoneOffset;
        }

        public string Name { get; set; }

        // Offset from UTC as the controller keeps it (ControllerConfiguration.UtcOffset)
        public short TimeZoneOffset { get; set; }
    }
}
