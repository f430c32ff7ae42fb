/*
 * Settings screen contract: PIN lock and Touch ID each have an On flag and an Enabled flag, and
 * their switch events carry a bool.
 */
using System;
using Mobile.Common.Application.Interfaces;

namespace Mobile.Common.Application.Views
{
    public interface ISettingsView : IView
    {
        bool PinLockOn { get; set; }
        bool TouchIDOn { get; set; }
        
        bool PinLockEnabled { get; set; }
        bool TouchIDEnabled { get; set; }

        event EventHandler OnCloseButtonClicked;
        event EventHandler OnChangePINButtonClicked;
        event EventHandler<bool> OnPINLockSwitched;
        event EventHandler<bool> OnTouchIDSwitched;
    }
}
