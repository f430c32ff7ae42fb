/*
 * System settings screen that asks for time zone editing and GPS location picking through events,
 * then receives the chosen values back through SetTimeZone and SetGPSLocation.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Interfaces.Settings;
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;
    public interface ISystemConfigView : IView
    {
        event EventHandler OnEditTimeZoneRequested;
        event EventHandler OnSetGPSLocationRequested;

        // UI
        ISystemConfiguration SystemConfiguration { get; set; }

        void SetTimeZone(TimeZoneItem timeZone);
        void SetGPSLocation(GPSLocation location);
    }
}
