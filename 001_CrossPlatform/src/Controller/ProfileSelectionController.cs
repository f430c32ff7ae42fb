/*
 * Turns the profile screen's two buttons into OnBrireliaProfileSelected or
 * OnBluetoothProfileSelected events for whatever listens on this controller. Both buttons are
 * ignored while a device user is logged in. The Bluetooth choice also requires Bluetooth to be
 * enabled, otherwise an info dialog is shown. Event subscriptions are reattached when the view is
 * restored.
 */
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core.EventHandlers;
using System;
using Utils = Mobile.Common.Core.AppCore;

namespace BLEApp.CrossPlatform.Controller
{
    public class ProfileSelectionController : ViewController
    {
        private IProfileSelectionView _view;

        public ProfileSelectionController() : base() { }

        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            _view = view as IProfileSelectionView;

            AddHandler(new CoreEventHandler(
                (handler) => { _view.OnBrireliaProfileButtonClicked += handler; },
                OnBrireliaButtonClicked));
            AddHandler(new CoreEventHandler(
                (handler) => { _view.OnBluetoothProfileButtonClicked += handler; },
                OnBluetoothButtonClicked));
        }

        public override void OnResume()
        {
            
        }

        public event EventHandler OnBrireliaProfileSelected;

        public event EventHandler OnBluetoothProfileSelected;

        private void OnBrireliaButtonClicked()
        {
            // DeviceSessionInfo.IsDeviceUserLoggedIn is set by the device login, and while it is
            // true neither profile can be chosen.
            if (DeviceSessionInfo.IsDeviceUserLoggedIn)
                return;

            OnBrireliaProfileSelected?.Invoke(this, new EventArgs());
        }

        private void OnBluetoothButtonClicked()
        {
            if (DeviceSessionInfo.IsDeviceUserLoggedIn)
                return;

            if (!Core.NativeComponents.BluetoothManager.IsBluetoothEnabled())
            {
                // ShowInfo is not awaited; the method returns at once without raising the event.
                ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.BluetoothIsNotEnabled));
                return;
            }       

            OnBluetoothProfileSelected?.Invoke(this, new EventArgs());
        }

        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);

            if (view is IProfileSelectionView)
            {
                _view = view as IProfileSelectionView;
                Resubscribe();
            }
        }
    }
}
