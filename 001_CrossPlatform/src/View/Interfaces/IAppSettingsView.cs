/*
 * App-level settings screen that holds the current language and the inactivity disconnect timeout,
 * and raises OnAppSettingsUpdated for whichever code applies them.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Interfaces.Controls;
    using BLEApp.CrossPlatform.View.Models;
    using BLEApp.CrossPlatform.View.Models.Controls;
    using Mobile.Common.Application.Interfaces;
    using System;

    public interface IAppSettingsView : IView
    {
        event EventHandler OnAppSettingsUpdated;

        Language CurrentLanguage { get; set; }

        int InactivityDisconnectTimeout { get; set; }
    }
}
