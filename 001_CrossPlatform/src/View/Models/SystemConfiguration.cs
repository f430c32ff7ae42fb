/*
 * Site settings in the view: site name, time zone and GPS location. Its Raise method asks
 * listeners to save the site name only.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;

namespace BLEApp.CrossPlatform.View.Models
{
    public class SystemConfiguration : ISystemConfiguration
    {
        public string SiteName { get; set; } = String.Empty;
        public TimeZoneItem TimeZone { get; set; }
        public GPSLocation Location { get; set; }

        public event EventHandler OnSaveSiteNameRequested;
        public void RaiseOnSaveSiteNameRequested()
        {
            OnSaveSiteNameRequested?.Invoke(this, new EventArgs());
        }
    }
}
