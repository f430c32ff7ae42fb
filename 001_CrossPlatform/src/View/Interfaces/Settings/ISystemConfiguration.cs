/*
 * System settings values: site name, time zone and GPS location, with an event asking to save the
 * site name.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using BLEApp.CrossPlatform.View.Models;
    using System;

    public interface ISystemConfiguration
    {
        event EventHandler OnSaveSiteNameRequested;
        
        string SiteName { get; set; }
        TimeZoneItem TimeZone { get; set; }
        GPSLocation Location { get; set; }
    }
}
