    /*
     * Screen for changing one control's state. It holds the selected control item and raises one
     * request event per control kind, each carrying that kind's parameters: output, input, area
     * and door. It also has a parameterless cancel event and is redrawn through UpdateControl.
     */
    namespace BLEApp.CrossPlatform.View.Interfaces
    {
        using BLEApp.CrossPlatform.View.Interfaces.Controls;
        using BLEApp.CrossPlatform.View.Models;
        using BLEApp.CrossPlatform.View.Models.Controls;
        using Mobile.Common.Application.Interfaces;
        using System;

        public interface IDeviceControlView : IView
        {
            IDeviceControlViewItem DeviceControl { get; set; }

            event EventHandler<OutputControlViewItemParams> OnOutputControlStateChangeRequested;
            event EventHandler<InputControlViewItemParams> OnInputControlStateChangeRequested;
            event EventHandler<AreaControlViewItemParams> OnAreaControlStateChangeRequested;
            event EventHandler<DoorControlViewItemParams> OnDoorControlStateChangeRequested;
            event EventHandler OnCancelControlStateChangeRequested;

            void UpdateControl(ControlViewState state);
        }
    }
