/*
 * Device login form with user id and password; its login event passes DeviceConnectionProperties
 * to the handler.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;
    public interface IDeviceLoginView : IView
    {
        event EventHandler<DeviceConnectionProperties> OnLoginRequested;
        string UserId { get; set; }
        string UserPassword { get; set; }
    }
}
