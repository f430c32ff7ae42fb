/*
 * Network settings screen bound to an INetworkConfigurations set; it raises OnSettingsTabSelected
 * with the tab the user picks.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Interfaces.Settings;
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;

    public interface INetworkConfigView : IView
    {
        INetworkConfigurations NetworkConfigurations { get; set; }

        event EventHandler<SettingsTab> OnSettingsTabSelected;
    }
}
