/*
 * Settings page types for IP, status and DNS, numbered 0 to 2.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    public enum DualSettignsType
    {
        IPSettings = 0,
        StatusSettings = 1,
        DNSSettings = 2
    }
}
