/*
 * Login form with user name, password, server URL and an anonymous-usage switch, all read by the
 * handler of OnLoginRequested.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Models.Controls;
    using Mobile.Common.Application.Interfaces;
    using System;
    public interface IBrireliaLoginView : IView
    {
        event EventHandler OnLoginRequested;
        string UserName { get; set; }
        string UserPassword { get; set; }
        string Url { get; set; }
        bool AnonymousUsage { get; set; }
    }
}
