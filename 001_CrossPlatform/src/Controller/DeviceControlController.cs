/*
 * Runs the control screen for one device node, which is an input, output, area or door, and sends
 * its commands to the connected Bluetooth device. OnViewAttached links the view's request events
 * to handlers and builds _statusUpdater, a per-node-type closure that turns node fields into the
 * control's state and refreshes the view. UpdateControl(index) runs that closure again when an
 * event arrives for the same node index. Each change request first asks for confirmation in a
 * dialog and then sends a device command. Output, input and door requests are blocked by
 * _updatingControl, and area requests by _arming, which also drives the cancel-arming dialog held
 * in _cancelArmDialog.
 */
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Interfaces.Controls;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Models.Controls;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.Controller
{
    public class DeviceControlController : ViewController
    {
        protected IDeviceControlView _controlView;
        protected IDeviceControlViewItem _control;
        /// <summary>
        /// Set when an output, input or door request starts. It is cleared when the user declines,
        /// when a door operation ends, or when UpdateControl or OnViewRestored runs. While it is
        /// set, those three handlers ignore new requests.
        /// </summary>
        private bool _updatingControl;
        private delegate void StatusUpdater();
        /// <summary>
        /// Chosen by node type in OnViewAttached and left null for any other type, which is why
        /// every call uses ?.Invoke.
        /// </summary>
        private StatusUpdater _statusUpdater;
        /// <summary>
        /// Non-null while the cancel-arming dialog is open. _dialogParams keeps the same params
        /// object because DismissDialog is given it back.
        /// </summary>
        protected IDialog _cancelArmDialog;
        protected DialogParams _dialogParams;
        private bool _pendingControlState;

        /// <summary>
        /// The setter pushes a view update only when the value actually changes. UpdateControl
        /// writes the backing field directly and relies on _statusUpdater to refresh the view.
        /// </summary>
        protected bool PendingControlState
        {
            get
            {
                return _pendingControlState;
            }
            set
            {
                if (_pendingControlState != value)
                {
                    _pendingControlState = value;
                    _controlView.UpdateControl(new ControlViewState
                    {
                        PendingSelectorState = _pendingControlState
                    });
                }
            }
        }

        /// <summary>
        /// For area nodes, true while an arm is pending on the device. It is seeded from
        /// IsArmPending on attach and updated from arm events in UpdateControl. While it is true,
        /// area requests and the back button are ignored.
        /// </summary>
        private bool _arming;

        public DeviceControlController(IDeviceControlViewItem control)
        {
            _control = control;
        }

        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);

            _controlView = view as IDeviceControlView;

            // Connects each request event of the view to its handler through the base class
            // AddHandler.
            AddHandler(new CoreEventHandler<OutputControlViewItemParams>(handler => _controlView.OnOutputControlStateChangeRequested += handler, OnOutputControlStateChangeRequested));
            AddHandler(new CoreEventHandler<InputControlViewItemParams>(handler => _controlView.OnInputControlStateChangeRequested += handler, OnInputControlViewItemParams));
            AddHandler(new CoreEventHandler<AreaControlViewItemParams>(handler => _controlView.OnAreaControlStateChangeRequested += handler, OnAreaControlStateChangeRequested));
            AddHandler(new CoreEventHandler(handler => _controlView.OnCancelControlStateChangeRequested += handler, OnCancelControlStateChangeRequested));
            AddHandler(new CoreEventHandler<DoorControlViewItemParams>(handler => _controlView.OnDoorControlStateChangeRequested += handler, OnDoorControlStateChangeRequested));

            // The back button does nothing while an arm is pending, so the screen cannot be left
            // in the middle of arming.
            AddHandler(new CoreEventHandler(handler => _controlView.OnBackButtonClicked += handler, () =>
            {
                if (!_arming)
                {
                    PushOnCloseButtonPressed();
                }
            }));

            // The view gets the control item before the first status push at the end of this
            // method.
            _controlView.DeviceControl = _control;

            if (_control.DeviceNode.Node.NodeType == DeviceNodeType.Input)
            {
                _statusUpdater = () =>
                {
                    var node = _control.DeviceNode.Node;

                    // Inhibited and isolated together give InhibitedAndIsolated, and inhibited
                    // alone gives Inhibited. Otherwise isolated decides between Isolated and
                    // Restored. For example, inhibited false and isolated true gives Isolated.
                    if (node.inputInhibited && node.inputIsolated)
                        _control.State = NodeControlViewItemState.InhibitedAndIsolated;
                    else if (node.inputInhibited)
                        _control.State = NodeControlViewItemState.Inhibited;
                    else
                        _control.State = node.inputIsolated ? NodeControlViewItemState.Isolated : NodeControlViewItemState.Restored;

                    _controlView.UpdateControl(new ControlViewState
                    {
                        PendingSelectorState = _pendingControlState
                    });
                };
            }
            else if (_control.DeviceNode.Node.NodeType == DeviceNodeType.Output)
            {
                // The output updater only refreshes the pending selector and never changes
                // _control.State.
                _statusUpdater = () =>
                {
                    _controlView.UpdateControl(new ControlViewState
                    {
                        PendingSelectorState = _pendingControlState
                    });
                };
            }
            else if (_control.DeviceNode.Node.NodeType == DeviceNodeType.Area)
            {
                // Reopening the screen while an arm is already pending shows the pending selector.
                // If no device is connected, _arming keeps its previous value.
                var connectedDevice = GetConnectedDevice();

                if (connectedDevice != null)
                {
                    _arming = connectedDevice.IsArmPending;

                    if (_arming)
                    {
                        PendingControlState = true;
                    }
                }

                // The area updater shows _arming rather than _pendingControlState, so arm events
                // drive the selector.
                _statusUpdater = () =>
                {
                    _controlView.UpdateControl(new ControlViewState
                    {
                        PendingSelectorState = _arming
                    });
                };
            }
            else if (_control.DeviceNode.Node.NodeType == DeviceNodeType.Door)
            {
                _statusUpdater = () =>
                {
                    var node = _control.DeviceNode.Node;

                    // The locked flag or LockedPermanently is checked before any unlocked state.
                    // For example, DoorLocked false with DoorState LockedPermanently still gives
                    // Locked.
                    if (node.DoorLocked || node.DoorState == DoorOperationState.LockedPermanently)
                        _control.State = NodeControlViewItemState.Locked;
                    else if (node.DoorUnlocked || node.DoorState == DoorOperationState.UnlockedPermanently)
                        _control.State = NodeControlViewItemState.Unlocked;
                    else
                        _control.State = NodeControlViewItemState.Restored;

                    _controlView.UpdateControl(new ControlViewState
                    {
                        PendingSelectorState = _pendingControlState
                    });
                };
            }

            // Initial render. It is skipped for node types that have no updater.
            _statusUpdater?.Invoke();
        }

        public override void OnResume()
        {

        }

        protected virtual async void OnOutputControlStateChangeRequested(OutputControlViewItemParams itemParams)
        {
            if (_updatingControl)
                return;

            _updatingControl = true;

            var device = GetConnectedDevice();

            // The flag stays set on this and the next return, since only the paths below clear it.
            if (device == null)
                return;

            var deviceViewItem = _control.DeviceNode;

            if (deviceViewItem == null || deviceViewItem.Node == null)
                return;

            string title = _utils.GetLocalizedString(LocalizedStringKey.ActivateOutput);
            string promptTitle = _utils.GetLocalizedString(LocalizedStringKey.SetOutputState);
            // For example, an Output node with LogicalId 3 gives "Output 3".
            string subjectStr = string.Format("{0} {1}", deviceViewItem.Node.NodeType.ToString(), deviceViewItem.Node.LogicalId);

            var result = await ShowDialog(itemParams.Activated, title, promptTitle, $"{title} {subjectStr}?", $"{promptTitle} {subjectStr}?");

            if (result == DialogResult.Yes)
            {
                // After Yes, _updatingControl stays set until UpdateControl reports an event for
                // this node.
                var operationResult = await device.ActivateOutput(deviceViewItem.Node.LogicalId, itemParams.Activated, duration: 0);

                if (operationResult)
                    NetLogger.LogMessage($"DeviceControlController::OnOutputControlStateChangeRequested() -> operation result: {operationResult} Output status: {deviceViewItem.Node.OutputStatus}");
            }
            else
            {
                // Declining frees the control for another request.
                _updatingControl = false;
            }
        }

        /// <summary>
        /// A request carries either an isolate or an inhibit change. Isolated is checked first, so
        /// if both are present only isolation is applied.
        /// </summary>
        protected virtual async void OnInputControlViewItemParams(InputControlViewItemParams itemParams)
        {
            if (_updatingControl)
                return;

            _updatingControl = true;

            var device = GetConnectedDevice();

            if (device == null)
                return;

            var deviceViewItem = _control.DeviceNode;

            if (deviceViewItem == null || deviceViewItem.Node == null)
                return;

            if (itemParams.Isolated != null)
                await UpdateInputControlIsolateState(device, deviceViewItem.Node, (bool)itemParams.Isolated);
            else if (itemParams.Inhibited != null)
                await UpdateInputControlInhibitState(device, deviceViewItem.Node, (bool)itemParams.Inhibited);
        }

        protected virtual async void OnAreaControlStateChangeRequested(AreaControlViewItemParams itemParams)
        {
            // Area requests are gated by _arming instead of _updatingControl, so a request is
            // refused only while an arm is pending.
            if (_arming)
            {
                NetLogger.LogMessage($"DeviceControlController::OnAreaControlStateChangeRequested() -> _updatingControl: {_updatingControl}, already there -> EXIT");
                return;
            }

            var deviceViewItem = _control.DeviceNode;

            if (deviceViewItem == null || deviceViewItem.Node == null)
                return;

            NetLogger.LogMessage($"DeviceControlController::OnAreaControlStateChangeRequested() -> request arm: {itemParams.Armed} -> ENTER");

            string title = _utils.GetLocalizedString(LocalizedStringKey.ArmText);
            string promptTitle = _utils.GetLocalizedString(LocalizedStringKey.DisarmText);
            string subjectStr = deviceViewItem.Node.NodeType.ToString();
            string valueStr = deviceViewItem.Status.AreaStatus.AreaName;

            // The confirmation uses the node type in the titles and the area name in the question,
            // for example "Arm Area" with "Arm <area name>?".
            var result = await ShowDialog(itemParams.Armed, $"{title} {subjectStr}", $"{promptTitle} {subjectStr}", $"{title} {valueStr}?", $"{promptTitle} {valueStr}?");

            if (result == DialogResult.Yes)
            {
                var armingApproved = true;

                // If the area's input is in alarm, a second Cancel/OK prompt follows. Cancel stops
                // the request, and OK continues with arming or disarming.
                if (deviceViewItem.Node.inputState == InputState.Alarm)
                {
                    var dialogResult = await ShowCancelOkDialog(string.Empty, _utils.GetLocalizedString(LocalizedStringKey.ArmFailedPromptText));
                    if (dialogResult == DialogResult.Cancel)
                    {
                        armingApproved = false;
                    }
                }

                if (armingApproved)
                {
                    var device = GetConnectedDevice();

                    if (device == null)
                        return;

                    _updatingControl = true;

                    bool operationResult = false;

                    if (itemParams.Armed)
                    {
                        // The byte cast keeps only the low 8 bits of LogicalId, so 257 becomes 1.
                        operationResult = await device.ArmArea((byte)deviceViewItem.Node.LogicalId, true, true, true);
                    }
                    else
                    {
                        operationResult = await device.DisarmArea((byte)deviceViewItem.Node.LogicalId, true);
                    }

                    if (operationResult)
                    {
                        // After a successful command the local node is updated at once, without
                        // waiting for the device event.
                        deviceViewItem.Node.areaState = itemParams.Armed ? AreaState.Armed : AreaState.Disarmed;
                        NetLogger.LogMessage($"DeviceControlController::OnAreaControlStateChangeRequested() -> operation result: {operationResult} Area state: {deviceViewItem.Node.areaState} - EXIT");
                    }
                    else if (itemParams.Armed)
                    {
                        // A failed arm clears the pending selector through the property, which
                        // also refreshes the view. A failed disarm changes nothing.
                        PendingControlState = false;
                        NetLogger.LogMessage($"DeviceControlController::OnAreaControlStateChangeRequested() -> operation result: {operationResult} Area state: {deviceViewItem.Node.areaState}, seems armig canceled... - EXIT");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the manager's current device only when its ConnectionState is Connected, and
        /// null otherwise. Every command path checks for null before sending.
        /// </summary>
        private IBTDevice GetConnectedDevice()
        {
            IBTDevice connectedDevice = null;

            var device = AppCore.Instance.NativeComponents.BluetoothManager.ConnectedDevice;

            if (device != null && device.ConnectionState == ConnectionState.Connected)
            {
                connectedDevice = device;
            }

            return connectedDevice;
        }

        private async Task UpdateInputControlIsolateState(IBTDevice device, DeviceNode node, bool isolated)
        {
            // If the input is already in the requested state, no dialog is shown and nothing is
            // sent.
            if (node.inputIsolated == isolated)
                return;

            string title = _utils.GetLocalizedString(LocalizedStringKey.Isolate);
            string promptTitle = _utils.GetLocalizedString(LocalizedStringKey.Restore);
            string subjectStr = string.Format("{0} {1}", node.NodeType.ToString(), node.LogicalId);

            var result = await ShowDialog(isolated, title, promptTitle, $"{title} {subjectStr}?", $"{promptTitle} {subjectStr}?");

            if (result == DialogResult.Yes)
            {
                // The ushort cast keeps only the low 16 bits of LogicalId. After Yes, the flag is
                // cleared later by UpdateControl.
                var operationResult = await device.IsolateInput((ushort)node.LogicalId, isolated, duration: 0);

                if (operationResult)
                    NetLogger.LogMessage($"DeviceControlController::UpdateInputControlIsolateState() -> operation result: {operationResult} Input node isolated {node.inputIsolated}");
            }
            else
            {
                _updatingControl = false;
            }
        }

        private async Task UpdateInputControlInhibitState(IBTDevice device, DeviceNode node, bool inhibited)
        {
            // This follows the same pattern as isolation: no dialog when the input is already in
            // the requested state, the command is sent on Yes, and the flag is cleared on decline.
            if (node.inputInhibited == inhibited)
                return;

            string title = _utils.GetLocalizedString(LocalizedStringKey.InhibitText);
            string promptTitle = _utils.GetLocalizedString(LocalizedStringKey.UninhibitText);
            string subjectStr = string.Format("{0} {1}", node.NodeType.ToString(), node.LogicalId);

            var result = await ShowDialog(inhibited, title, promptTitle, $"{title} {subjectStr}?", $"{promptTitle} {subjectStr}?");

            if (result == DialogResult.Yes)
            {
                var operationResult = await device.InhibitInput((ushort)node.LogicalId, inhibited);

                if (operationResult)
                    NetLogger.LogMessage($"DeviceControlController::UpdateInputControlInhibitState() -> operation result: {operationResult} Input inhibited {node.inputInhibited}");
            }
            else
            {
                _updatingControl = false;
            }
        }

        /// <summary>
        /// Called with the index of a node that has changed. Any other index, or a missing control,
        /// device node or node, does nothing because the null-propagated comparison is false. For a
        /// match, it updates the area pending state, reruns _statusUpdater and clears
        /// _updatingControl.
        /// </summary>
        public void UpdateControl(int index)
        {
            if (_control?.DeviceNode?.Node?.NodeIndex == index)
            {
                NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> nodeIndex: {index} -> ENTER");

                var node = _control.DeviceNode.Node;

                if (node.NodeType == DeviceNodeType.Input)
                {
                    NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> operation final result: Input node isolated {node.inputIsolated}");
                }
                else if (node.NodeType == DeviceNodeType.Output)
                {
                    NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> operation final result: Output state: {node.OutputStatus}");
                }
                else if (node.NodeType == DeviceNodeType.Area)
                {
                    NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> update on controll-AREA");

                    // An ArmEvent ends any pending arm whether the area ended up armed or
                    // disarmed.
                    if (node.EventSubtype == DeviceEventSubtype.ArmEvent)
                    {
                        _arming = false;

                        if (node.areaState == AreaState.Armed)
                        {
                            NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> update on ArmEvent - Armed");
                        }
                        else if (node.areaState == AreaState.Disarmed)
                        {
                            NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> update on ArmEvent - Disarmed");
                        }
                    }
                    else if (node.EventSubtype == DeviceEventSubtype.ArmPendingEvent)
                    {
                        // A Start pending event sets _arming, and any other pending type clears
                        // it. Other event subtypes leave _arming unchanged.
                        if (node.armAreaPendingType == ArmAreaPendingType.Start)
                        {
                            _arming = true;
                            NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> update on ArmPendingEvent - START");
                        }
                        else
                        {
                            _arming = false;
                            NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> update on ArmPendingEvent - STOP");
                        }
                    }

                    // Written straight to the backing field, skipping the setter's refresh. The
                    // _statusUpdater call below redraws the view.
                    _pendingControlState = _arming;

                    // Any area event closes the cancel-arming dialog, since the pending arm it
                    // asked about may have started or ended.
                    DismissArmPendingCancelationDialog();
                }
                else if (node.NodeType == DeviceNodeType.Door)
                {
                    NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> operation final result: Door state updated: {node.DoorState}");
                }

                _statusUpdater?.Invoke();

                _updatingControl = false;

                NetLogger.LogMessage($"DeviceControlController::UpdateControl() -> nodeIndex: {index} -> EXIT");
            }
        }

        protected async void OnCancelControlStateChangeRequested()
        {
            // Only one cancel dialog can be open at a time.
            if (_cancelArmDialog != null)
                return;

            // .Value throws InvalidOperationException if the chain yields null, so a node must be
            // present here. The area number fills the dialog message.
            int area_number = (_control?.DeviceNode?.Node?.LogicalId).Value;

            _cancelArmDialog = AppCore.Instance.Dialog;

            _dialogParams = new DialogParams
            {
                Title = _utils.GetLocalizedString(LocalizedStringKey.CancelAccessDialogTitle),
                Message = string.Format(_utils.GetLocalizedString(LocalizedStringKey.CancelAccessDialogMessage), area_number),
                PositiveButton = DialogResult.Yes,
                NegativeButton = DialogResult.No,
                ActiveBackground = false,
                ShowLoading = false
            };

            var t = new TaskCompletionSource<DialogResult>();

            var dialogResult = _cancelArmDialog.Show(_dialogParams, t);

            // The wait runs on a thread-pool task. A Yes hands the cancel command back to the UI
            // thread, and _cancelArmDialog stays set, so further cancel requests are ignored until
            // UpdateControl dismisses it. No clears it at once.
            Task.Run(async () =>
            {
                if (await dialogResult == DialogResult.Yes)
                {
                    AppCore.Instance.Application.RunOnUIThread(OnCancelArmPendingRequested);
                }
                else
                {
                    _cancelArmDialog = null;
                }
            });
        }

        /// <summary>
        /// Closes the dialog using the params it was opened with and clears both fields, so a new
        /// cancel dialog can be opened.
        /// </summary>
        protected void DismissArmPendingCancelationDialog()
        {
            if (_cancelArmDialog != null)
            {
                _cancelArmDialog.DismissDialog(_dialogParams);
                _cancelArmDialog = null;
                _dialogParams = null;
            }
        }

        /// <summary>
        /// Sends CancelArming for the area number, also cast to byte. The result is only logged,
        /// and the resulting area state arrives later through UpdateControl.
        /// </summary>
        protected async void OnCancelArmPendingRequested()
        {
            var device = GetConnectedDevice();

            if (device != null)
            {
                var area_number = (byte)(_control?.DeviceNode?.Node?.LogicalId).Value;

                var res = await device.CancelArming(area_number);

                NetLogger.LogMessage($"DeviceControlController::OnCancelArmPendingRequested() -> operation result: {res} Area state: {_control.DeviceNode.Node.areaState}");                
            }
        }

        /// <summary>
        /// A restored view is a new instance. It is rebound to the control, any in-progress flag is
        /// cleared, the current pending state is rendered, and the handlers are subscribed again.
        /// </summary>
        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);

            if (view is IDeviceControlView)
            {
                _controlView = view as IDeviceControlView;        
                _controlView.DeviceControl = _control;
                _updatingControl = false;
                _controlView.UpdateControl(new ControlViewState
                {
                    PendingSelectorState = _pendingControlState
                });
                Resubscribe();
            }
        }

        protected virtual async void OnDoorControlStateChangeRequested(DoorControlViewItemParams itemParams)
        {
            if (_updatingControl)
                return;

            _updatingControl = true;

            var device = GetConnectedDevice();

            if (device == null)
                return;

            var deviceViewItem = _control.DeviceNode;

            if (deviceViewItem == null || deviceViewItem.Node == null)
                return;

            // Locked is checked first, then Unlocked, then Restored. Only one door operation runs
            // per request.
            if (itemParams.Locked)
                await LockDoor(device, deviceViewItem.Node);
            else if (itemParams.Unlocked)
                await UnlockDoor(device, deviceViewItem.Node);
            else if (itemParams.Restored)
                await RestoreDoor(device, deviceViewItem.Node);
        }

        /// <summary>
        /// Fetches the node's current status through S1000Controller and copies only the three door
        /// fields before rerunning _statusUpdater. A null fetch leaves the node and the view
        /// unchanged.
        /// </summary>
        private async Task UpdateControlStatus(DeviceNode node)
        {
            var fetchedNode = await S1000Controller.Instance.FetchStatusAsync(node.NodeType, (ushort)node.LogicalId);

            if (fetchedNode != null)
            {
                node.DoorState = fetchedNode.DoorState;
                node.DoorLocked = fetchedNode.DoorLocked;
                node.DoorUnlocked = fetchedNode.DoorUnlocked;
                _statusUpdater?.Invoke();
            }
        }

        private async Task LockDoor(IBTDevice device, DeviceNode node)
        {
            string title = _utils.GetLocalizedString(LocalizedStringKey.PromtLockDoorTitle);
            string subjectStr = string.Format("{0} {1}", node.NodeType.ToString(), node.LogicalId);

            var result = await ShowCancelOkDialog(string.Empty, $"{title} {subjectStr}?");

            // Door commands use an OK/Cancel prompt. The status is fetched directly after the
            // command instead of waiting for UpdateControl.
            if (result == DialogResult.OK)
            {
                var operationResult = await device.LockDoor(node.LogicalId);

                NetLogger.LogMessage($"DeviceControlController::LockDoor() -> result: {operationResult}");

                await UpdateControlStatus(node);

                NetLogger.LogMessage($"DeviceControlController::LockDoor() -> door state: {node.DoorState}, locked: {node.DoorLocked}, unlocked: {node.DoorUnlocked}");
            }

            // Cleared on every path, whether the user cancelled, confirmed, or the command failed.
            _updatingControl = false;
        }

        private async Task UnlockDoor(IBTDevice device, DeviceNode node)
        {
            string title = _utils.GetLocalizedString(LocalizedStringKey.PromtUnlockDoorTitle);
            string subjectStr = string.Format("{0} {1}", node.NodeType.ToString(), node.LogicalId);

            var result = await ShowCancelOkDialog(string.Empty, $"{title} {subjectStr}?");

            // Same flow as LockDoor, using the unlock command.
            if (result == DialogResult.OK)
            {
                var operationResult = await device.UnlockDoor(node.LogicalId);

                NetLogger.LogMessage($"DeviceControlController::UnlockDoor() -> result: {operationResult}, Door state: {node.DoorState}");

                await UpdateControlStatus(node);

                NetLogger.LogMessage($"DeviceControlController::UnlockDoor() -> door state: {node.DoorState}, locked: {node.DoorLocked}, unlocked: {node.DoorUnlocked}");
            }

            _updatingControl = false;
        }

        private async Task RestoreDoor(IBTDevice device, DeviceNode node)
        {
            string title = _utils.GetLocalizedString(LocalizedStringKey.PromptRestoreDoorTitle);
            string subjectStr = string.Format("{0} {1}", node.NodeType.ToString(), node.LogicalId);

            var result = await ShowCancelOkDialog(string.Empty, $"{title} {subjectStr}?");

            // Same flow as LockDoor, using the restore command, and the flag is cleared afterwards
            // on every path.
            if (result == DialogResult.OK)
            {
                var operationResult = await device.RestoreDoor(node.LogicalId);

                NetLogger.LogMessage($"DeviceControlController::RestoreDoor() -> result: {operationResult}, Door state: {node.DoorState}");

                await UpdateControlStatus(node);

                NetLogger.LogMessage($"DeviceControlController::RestoreDoor() -> door state: {node.DoorState}, locked: {node.DoorLocked}, unlocked: {node.DoorUnlocked}");
            }

            _updatingControl = false;
        }
    }
}
