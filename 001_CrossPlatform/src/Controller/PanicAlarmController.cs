/*
 * Lets the user pick one of a list of device outputs as the panic alarm output, switch it on or
 * off on the connected Bluetooth device, and keep the view's on/off state in step with it. The
 * chosen output ID is saved to and read back from mobile settings. Setting SelectedOutput also
 * sets PanicIsOn from that output's Active flag, and both setters forward to the view once one is
 * attached. After a view attaches, output status events from the connected device update the
 * selected output when its logical ID matches.
 */
using System;
using System.Collections.Generic;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Bluetooth;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Events;

namespace BLEApp.CrossPlatform.Controller
{
    public class PanicAlarmController : ViewController
    {
        /// <summary>
        /// Each setter pushes its value to the view only when a view is attached, so values set in
        /// the constructors are sent to the view later by BindView.
        /// </summary>
        private List<TempOutputViewItem> _outputs;
        public List<TempOutputViewItem> Outputs 
        {
            get { return _outputs; }
            set
            {
                _outputs = value;
                if (_panicView != null)
                {
                    _panicView.Outputs = _outputs;
                }
            }
        }

        private TempOutputViewItem _selectedOutput;
        public TempOutputViewItem SelectedOutput
        {
            get { return _selectedOutput; }
            set
            {
                _selectedOutput = value;
                if (_panicView != null)
                {
                    _panicView.SelectedOutput = _selectedOutput;
                }

                // Reads value.Active without a null check, so assigning null here throws.
                PanicIsOn = _selectedOutput.Active;
            }
        }

        private bool _panicIsOn = false;
        public bool PanicIsOn
        {
            get { return _panicIsOn; }
            set
            {
                _panicIsOn = value;
                if (_panicView != null) { _panicView.PanicIsOn = value; }
            }
        }

        private IPanicAlarmView _panicView;
        private CoreEventHandler<MessageDataEventBase> _deviceEventHandler;
        private bool _updatingControl;

        public PanicAlarmController()
        {
            // Five fixed sample outputs; index 3 (ID 4, inactive) is selected first, so PanicIsOn
            // starts false until the saved setting picks another output.
            _outputs = new List<TempOutputViewItem>(5);
            _outputs.Add(new TempOutputViewItem() { ID = 1, Name = "Output #1", Active = true });
            _outputs.Add(new TempOutputViewItem() { ID = 2, Name = "Output #2", Active = false });
            _outputs.Add(new TempOutputViewItem() { ID = 3, Name = "Output #3", Active = true });
            _outputs.Add(new TempOutputViewItem() { ID = 4, Name = "Output #4", Active = false });
            _outputs.Add(new TempOutputViewItem() { ID = 5, Name = "Output #5", Active = true });
            SelectedOutput = _outputs[3];

            ReadConfiguredOutputToPanic();
        }

        public PanicAlarmController(List<TempOutputViewItem> presetOutputs)
        {
            // Copies each preset into a new item, so Active changes made here are not seen by the
            // caller's objects.
            _outputs = new List<TempOutputViewItem>();
            foreach (var item in presetOutputs)
            {
                _outputs.Add(new TempOutputViewItem() { ID = item.ID, Name = item.Name, Active = item.Active });
            }

            ReadConfiguredOutputToPanic();
        }

        public override async void OnViewAttached(IView view)
        {
            _panicView = view as IPanicAlarmView;
            BindView();
        }

        private void SubscribeToDeviceEvents()
        {
            IBTDevice device = GetConnectedDevice();
            if (device != null)
            {
                // Drops any earlier device subscription first, so binding a view again does not
                // deliver each device event twice.
                _deviceEventHandler?.Unsubscribe();
                _deviceEventHandler = new CoreEventHandler<MessageDataEventBase>(handler => device.OnDeviceEventReceived += handler, OnDeviceEventReceived);
                AddHandler(_deviceEventHandler);
            }
        }

        /// <summary>
        /// Ignores messages that cannot be read as a device node and events for outputs other than
        /// the selected one. For a match, Active becomes true only for OutputNodeStatus.On, and
        /// PanicIsOn is refreshed from it.
        /// </summary>
        private async void OnDeviceEventReceived(MessageDataEventBase msg)
        {
            DeviceNodeImpl node = new DeviceNodeImpl();
            if (!node.InitiWithEvent(msg))
            {
                return;
            }

            if (node.NodeType == DeviceNodeType.Output)
            {
                if (_selectedOutput != null && node.LogicalId == _selectedOutput.ID)
                {
                    _selectedOutput.Active = node.OutputStatus == OutputNodeStatus.On;
                    PanicIsOn = _selectedOutput.Active;
                }
            }
        }

        private void BindView()
        {
            if (_panicView != null)
            {
                // Sends the current list and selection to the new view before wiring its events;
                // device events are subscribed last and only if a device is connected right now.
                _panicView.Outputs = Outputs;
                _panicView.SelectedOutput = _selectedOutput;

                AddHandler(new CoreEventHandler(handler => _panicView.OnPanicOnButtonClicked += handler, OnPanicOnButtonClicked));
                AddHandler(new CoreEventHandler(handler => _panicView.OnPanicOffButtonClicked += handler, OnPanicOffButtonClicked));
                AddHandler(new CoreEventHandler<int>(handler => _panicView.OnPanicOutputSelectionChanged += handler, OnPanicOutputSelectionChanged));

                AddHandler(new CoreEventHandler(handler => _panicView.OnPanicAlarmBack += handler, () => { PushOnCloseButtonPressed(); }));
                
                SubscribeToDeviceEvents();
            }
        }

        private void OnPanicOutputSelectionChanged(int selectedOutId)
        {
            // A selection equal to the current one does nothing, and an ID not in the list leaves
            // the selection and the saved setting unchanged.
            if (SelectedOutput == null || SelectedOutput.ID != selectedOutId)
            {
                foreach (var item in _outputs)
                {
                    if(item.ID == selectedOutId)
                    {
                        SelectedOutput = item;
                        SaveConfiguredOutputToPanic();
                        break;
                    }
                }
            }
        }

        private async void OnPanicOnButtonClicked()
        {
            // _updatingControl blocks a second click while a command is still being awaited; every
            // path that returns after setting it clears it again.
            if (_updatingControl || _selectedOutput == null) { return; }
            _updatingControl = true;

            IBTDevice controlledDevice = GetConnectedDevice();
            if (controlledDevice == null) { _updatingControl = false; return; }

            // Active changes only when the device reports success; on failure PanicIsOn is
            // refreshed from the unchanged Active value.
            bool res = await controlledDevice.ActivateOutput(SelectedOutput.ID, true, 0);
            if (res)
            {
                _selectedOutput.Active = true;
            }

            PanicIsOn = _selectedOutput.Active;

            _updatingControl = false;
        }

        private async void OnPanicOffButtonClicked()
        {
            // Same flow as the On handler but sends false, so Active becomes false only on
            // success.
            if (_updatingControl || _selectedOutput == null) { return; }
            _updatingControl = true;

            IBTDevice controlledDevice = GetConnectedDevice();
            if (controlledDevice == null) { _updatingControl = false; return; }

            bool res = await controlledDevice.ActivateOutput(SelectedOutput.ID, false, 0);
            if (res)
            {
                _selectedOutput.Active = false;
            }

            PanicIsOn = _selectedOutput.Active;

            _updatingControl = false;
        }

        /// <summary>
        /// Parse failures (null, empty or non-numeric text) leave outID at -1. For example, "3"
        /// selects the output with ID 3; "abc" or "0" selects the first output. A positive ID that
        /// matches no output leaves the selection unchanged, and with duplicate IDs the last match
        /// wins.
        /// </summary>
        private void ReadConfiguredOutputToPanic()
        {
            string stringID = Mobile.Common.Settings.MobileSettings.Instance.PanicAlarmOutId;

            int outID = -1;

            try
            {
                outID = Int32.Parse(stringID);
            }
            catch(Exception) { }
            
            if (outID > 0)
            {
                foreach (var item in _outputs)
                {
                    if(item.ID == outID)
                    {
                        SelectedOutput = item;
                    }
                }
            }
            else
            {
                if(_outputs.Count > 0)
                {
                    SelectedOutput = _outputs[0];
                }
            }
        }


        private void SaveConfiguredOutputToPanic()
        {
            // Stored as text, the form ReadConfiguredOutputToPanic parses back.
            Mobile.Common.Settings.MobileSettings.Instance.PanicAlarmOutId = SelectedOutput.ID.ToString();
        }

        /// <summary>
        /// Returns null when there is no device or its state is anything other than Connected, so
        /// callers only need a null check.
        /// </summary>
        private IBTDevice GetConnectedDevice()
        {
            IBTDevice device = null;

            IBTDevice connectedDevice = AppCore.Instance.NativeComponents.BluetoothManager.ConnectedDevice;
            if (connectedDevice != null && connectedDevice.ConnectionState == ConnectionState.Connected)
            {
                device = connectedDevice;
            }

            return device;
        }
    }

    public class TempOutputViewItem
    {
        public int ID { get; set; }
        public String Name { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// The view shows this text for each list entry.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
