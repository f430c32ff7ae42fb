/*
 * Network configuration that holds three read-only connection paths. Saving a primary path raises
 * an event carrying an int, while saving the secondary path raises one without a payload.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.Settings
{
    using LORVEVIK.Embedded.Messaging.S1000;
    using System;

    public interface IBrireliaConfiguration : INetworkConfiguration
    {
        IBrireliaPath PrimaryPath { get; }
        IBrireliaPath SecondaryPath { get; }
        IBrireliaPath Primary2Path { get; }

        // Events
        event EventHandler<int> OnSavePrimaryBrireliaPathRequested;
        event EventHandler OnSaveSecondaryBrireliaPathRequested;
    }
}
