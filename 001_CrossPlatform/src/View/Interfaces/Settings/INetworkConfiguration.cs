/*
 * Shared base of the network settings groups, with one event requesting a save.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using System;
    public interface INetworkConfiguration
    {
        event EventHandler OnSaveNetworkConfiguratonRequested;
    }
}
