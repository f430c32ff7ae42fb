/*
 * Answers output, input and area control requests without sending anything to a device. Each
 * handler reads _control.DeviceNode and stops, with no dialog, if it is null. It then awaits the
 * inherited ShowDialog with localized title and content. Only on a Yes result does it set
 * PendingControlState, wait a fixed time, flip the linked node model's state and clear
 * PendingControlState. Any other result leaves the node and the pending flag untouched.
 */
namespace BLEApp.CrossPlatform.Controller.Simulation
{
    using BLEApp.CrossPlatform.Controller;
    using BLEApp.CrossPlatform.View.Interfaces.Controls;
    using BLEApp.CrossPlatform.View.Models.Controls;
    using Mobile.Common.Application.Interfaces;
    using Mobile.Common.Application.Models;
    using System;
    using System.Threading.Tasks;

    public class SimulateDeviceControlController : DeviceControlController
    {
        public SimulateDeviceControlController( IDeviceControlViewItem control ) : base( control )
        {
        }

        /// <summary>
        /// Output requests wait 1.5 seconds before the state changes.
        /// </summary>
        protected async override void OnOutputControlStateChangeRequested(OutputControlViewItemParams itemParams)
        {
            var node = _control.DeviceNode;

            if (node == null)
            {
                return;
            }


            var result = await ShowDialog(itemParams.Activated, _utils.GetLocalizedString(LocalizedStringKey.PendingOutputStatChangeTitle), _utils.GetLocalizedString(LocalizedStringKey.PendingOutputStatChangeContent));

            if (result == DialogResult.Yes)
            {
                //Pending state
                this.PendingControlState = true;
                // PendingControlState stays true for the whole wait and is cleared only after the
                // new state has been written.
                await Task.Delay(1500);
                // Any status other than On becomes On. With the enum's two values this is a plain
                // toggle: On becomes Off, and Off becomes On.
                node.Node.OutputStatus = (node.Node.OutputStatus == BLEApp.CrossPlatform.Model.Device.OutputNodeStatus.On) ? BLEApp.CrossPlatform.Model.Device.OutputNodeStatus.Off : BLEApp.CrossPlatform.Model.Device.OutputNodeStatus.On;
                this.PendingControlState = false;
            }
        }

        protected async override void OnInputControlViewItemParams(InputControlViewItemParams itemParams)
        {
            var node = _control.DeviceNode;

            if (node == null)
            {
                return;
            }

            var result = await ShowDialog(itemParams.Isolated.Value, _utils.GetLocalizedString(LocalizedStringKey.PendingInputStatChangeTitle), _utils.GetLocalizedString(LocalizedStringKey.PendingInputStatChangeContent));

            if (result == DialogResult.Yes)
            {
                //Pending state
                this.PendingControlState = true;
                await Task.Delay(1500);
                // Only a current value of true turns into false; anything else becomes true.
                var newState = (node.Node.inputIsolated == true) ? false : true;
                node.Node.inputIsolated = newState;
                // The control's displayed state follows the Isolated value carried by the request,
                // not the node flag written just above.
                _control.State = (itemParams.Isolated.Value == true) ? NodeControlViewItemState.Isolated : NodeControlViewItemState.Restored;
                this.PendingControlState = false;
            }
        }

        protected async override void OnAreaControlStateChangeRequested(AreaControlViewItemParams itemParams)
        {
            var node = _control.DeviceNode;

            if (node == null)
            {
                return;
            }

            var result = await ShowDialog(itemParams.Armed, _utils.GetLocalizedString(LocalizedStringKey.PendingAreaStatChangeTitle), _utils.GetLocalizedString(LocalizedStringKey.PendingAreaStatChangeContent));

            if (result == DialogResult.Yes)
            {
                //Pending state
                this.PendingControlState = true;
                // Area changes wait five seconds instead of 1.5.
                await Task.Delay(5000);
                // Disarmed becomes Armed, and any other area state becomes Disarmed.
                node.Node.areaState = (node.Node.areaState == LORVEVIK.Embedded.Messaging.S1000.AreaState.Disarmed) ? LORVEVIK.Embedded.Messaging.S1000.AreaState.Armed : LORVEVIK.Embedded.Messaging.S1000.AreaState.Disarmed;
                this.PendingControlState = false;
            }
        }


    }
}
