/*
 * Models one S1000 controller reached over Bluetooth as a process-wide singleton. Login connects
 * and routes the device's event, status and configuration messages to handlers, which fill
 * configuration caches, status properties and a node tree (_cards); fetched event history is
 * stored in a local database. Fetch methods send requests and retry until those handlers have
 * filled the caches, and configuration must arrive before BuildNodes can map nodes and pins. Write
 * methods send a setting and copy it into the cache only on success. A shared cancel flag, a 60 s
 * status timer and two semaphores coordinate firmware transfer and the network test.
 */
using BLEApp.CrossPlatform.Database;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using static LORVEVIK.Embedded.Messaging.S1000.Status.StatusPairLists;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Services.DeviceConfig;
using BLEApp.CrossPlatform.View.Models;
using BLEApp.CrossPlatform.View.Models.Boards;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Model;
using LORVEVIK.Embedded.Messaging.S1000.Utils;

namespace BLEApp.CrossPlatform.Model.Device
{
    /// <summary>
    /// All state sits in instance fields of the single Instance, so every caller shares one
    /// connection, one set of caches and one cancel flag. No locks are used. Overlapping operations
    /// are kept apart only by flags such as FirmwareUpdateInProgress and _networkTestIsOngoing, and
    /// by the per-id entries in _awaitingStatuses.
    /// </summary>
    public class S1000Controller
    {
        // Singleton
        private static readonly S1000Controller _instance = new S1000Controller();

        // used for display temperature color purpose
        public static readonly int TemperatureMaxRange = 50000;

        // public properties and data
        public static S1000Controller Instance { get { return _instance; } }
        /// <summary>
        /// Null before Login and again after a disconnect or Reset, because
        /// UnsubscribeFromPhysicalDevice clears _device; callers must check it before use.
        /// </summary>
        public IBTDevice Device { get { return _device; } }
        /// <summary>
        /// Non-null only while UpdateFirmware runs. While it is set, a second UpdateFirmware
        /// returns HardwareBusyError and the status timer skips its round. A device disconnect also
        /// clears it.
        /// </summary>
        public FirmwareInfo FirmwareUpdateInProgress { get; private set; }

      

        // public events
        public event EventHandler OnLoginSuccess;
        /// <summary>
        /// Raised from the BleStatus branch of OnDeviceStatusReceived with the module's firmware
        /// version string.
        /// </summary>
        public event EventHandler<string> OnBLEFirmwareVersionUpdated;
        public event EventHandler OnControllerFirmwareStatusUpdated;
        /// <summary>
        /// Raised after FetchEvents or FetchEventsRangeAsync has written a non-empty batch of
        /// events to the event database.
        /// </summary>
        public event EventHandler OnEventsUpdated;
        public event EventHandler<ControllerWiFiPortConfiguration> OnWifiCfgUpdated;
        /// <summary>
        /// Raised only when a newly received controller configuration changes EnableWiFi compared
        /// with the cached one. It is not raised for a configuration that arrives while no earlier
        /// one is cached.
        /// </summary>
        public event EventHandler<bool> OnWifiEnabled;
        /// <summary>
        /// The two test-result events are raised several times during InitiateNetworkTest with the
        /// same result objects as they fill in, so handlers see partial results before the final
        /// ones.
        /// </summary>
        public event EventHandler<EthernetTestResult> OnEthernetTestingComplete;
        public event EventHandler<MobilenetTestResult> OnMobileNetTestingComplete;
        public event EventHandler OnNetTestStarted;
        /// <summary>
        /// Carries true when InitiateNetworkTest reaches its end and false when CancelNetworkTest
        /// has finished cancelling.
        /// </summary>
        public event EventHandler<bool> OnNetTestCompleted;
        /// <summary>
        /// Raised once per new EventId. A trace event whose id is already stored is not raised
        /// again.
        /// </summary>
        public event EventHandler<PuttyLogTraceEvent> OnNewPuttyLogEvent;
        /// <summary>
        /// Raised after the device accepts a putty log on/off request, and with false when the
        /// auto-stop timer fires.
        /// </summary>
        public event EventHandler<bool> OnPuttyLogTurned;
        /// <summary>
        /// Only ever raised with false, when a cellular info trace reports that no SIM is inserted.
        /// </summary>
        public event EventHandler<bool> OnGPRSNotifySIMCardInserted;
        /// <summary>
        /// Raised when an access profile configuration change follows a time schedule configuration
        /// change; see the ConfigurationChangeEvent branch of OnDeviceEventReceived.
        /// </summary>
        public event EventHandler OnProfileUpdateFinished;
        /// <summary>
        /// Width of the id window that FetchEvents requests in one call.
        /// </summary>
        public static readonly uint FetchEventsCount = 50;

        /// <summary>
        /// Exposes _lastEventCfgUpdateId, which changes through SaveLastCfgUpdateEventId and
        /// therefore only ever increases.
        /// </summary>
        public ulong LastConfigurationUpdateEvent
        {
            get
            {
                return _lastEventCfgUpdateId;
            }
            private set
            {
                _lastEventCfgUpdateId = value;
            }
        }
        /// <summary>
        /// Event is historical if it have lower value by ID than ID of last configuration update
        /// </summary>
        /// <param name="eventId"></param>
        /// <returns></returns>
        public bool CfgUpdateEventIdIsHistorical(ulong eventId)
        {
            // Zero means no configuration update has been recorded, so nothing counts as
            // historical yet. With a stored id of 500, event 499 is historical while 500 and 501
            // are not.
            return _lastEventCfgUpdateId != 0 && eventId < _lastEventCfgUpdateId;
        }
        /// <summary>
        /// Update last configuration update event ID
        /// based on incoming event ID and if it differs from current with higher value.
        /// </summary>
        /// <param name="eventId"></param>
        public void SaveLastCfgUpdateEventId(ulong eventId)
        {
            // Keeps the maximum seen: after 500, a later call with 400 leaves 500 in place, so the
            // value never moves backwards.
            if (eventId > _lastEventCfgUpdateId)
            {
                _lastEventCfgUpdateId = eventId;
            }
        }
        /// <summary>
        /// For All it returns _cards.Clone(). For any other type it returns a new DeviceNodes
        /// holding only nodes whose Owner equals deviceType, so asking for an extension that owns
        /// no node gives an empty set rather than null.
        /// </summary>
        public DeviceNodes GetNodesForDevice(S1000DeviceType deviceType)
        {
            DeviceNodes result = null;
            
            if (_cards != null)
            {
                if (deviceType == S1000DeviceType.All)
                {
                    result = _cards.Clone();
                }
                else
                {
                    result = new DeviceNodes();
                    foreach (DeviceNode deviceNode in _cards.Nodes)
                    {
                        if (deviceNode.Owner == deviceType)
                        {
                            result.AddNode(deviceNode);
                        }
                    }
                }
            }
            else
            {
                // A null _cards also yields an empty set, so this method never returns null.
                result = new DeviceNodes();
            }

            return result;
        }
        /// <summary>
        /// Looks up the ARC entry that OnDeviceConfigurationReceived cached under its LogicalId. A
        /// miss is logged and returns null. The area, device, door, input, output and reader
        /// getters below follow the same pattern over their own dictionaries.
        /// </summary>
        public ArcConfiguration GetArcConfiguration(int logicalId)
        {
            ArcConfiguration result = null;

            if (!_arcConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetArcConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        public AreaConfiguration GetAreaConfiguration(int logicalId)
        {
            AreaConfiguration result = null;

            if (!_areaConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetAreaConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        /// <summary>
        /// The single-instance configurations below return the references stored by
        /// OnDeviceConfigurationReceived and are null until received. Several write methods edit
        /// these same objects in place after a successful write.
        /// </summary>
        public CalendarConfiguration CalendarConfiguration { get { return _calendarConfig; } }
        public ControllerArcConfiguration CtrlArcConfiguration { get { return _ctrlArcConfig; } }
        public ControllerConfiguration ControllerConfiguration { get { return _controllerConfig; } }
        public ControllerEthernetPortConfiguration EthernetPortConfiguration { get { return _ethernetPortConfig; } }
        public ControllerEthernetPort2Configuration EthernetPort2Configuration { get { return _ethernetPort2Config; } }
        public ControllerGprsPortConfiguration GprsPortConfiguration { get { return _gprsPortConfig; } }
        public ControllerSerialPortConfiguration SerialPortConfiguration { get { return _serialPortConfig; } }
        public ControllerWiFiPortConfiguration WiFiPortConfiguration { get { return _wifiPortConfig; } }
        public DeviceConfiguration GetDeviceConfiguration(int logicalId)
        {
            DeviceConfiguration result = null;

            if (!_deviceConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetDeviceConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        /// <summary>
        /// Rebuilt by BuildNodes and set to null by CleanObjects, so it can be null between a
        /// configuration reset and the next completed fetch.
        /// </summary>
        public IList<S1000ExptensionCard> ExtensionCards { get { return _extensions; } }
        public DoorConfiguration GetDoorConfiguration(int logicalId)
        {
            DoorConfiguration result = null;

            if (!_doorConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetDoorConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        public InputConfiguration GetInputConfiguration(int logicalId)
        {
            InputConfiguration result = null;

            if (!_inputConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetInputConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        public MacroConfiguration MacroConfiguration { get { return _macroConfig; } }
        public OutputConfiguration GetOutputConfiguration(int logicalId)
        {
            OutputConfiguration result = null;

            if (!_outputConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetOutputConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        public ReaderConfiguration GetReaderConfiguration(int logicalId)
        {
            ReaderConfiguration result = null;

            if (!_readerConfig.TryGetValue(logicalId, out result))
            {
                NetLogger.LogMessage(String.Format("S1000Controller::GetReaderConfiguration() -> Configuration does not exist, logical id: {0}", logicalId));
            }

            return result;
        }
        public TimeScheduleConfiguration TimeScheduleConfiguration { get { return _timeScheduleConfig; } }
        /// <summary>
        /// Holds one entry per received user configuration message. FetchConfiguration clears it
        /// before requesting users, so repeated fetches do not duplicate entries.
        /// </summary>
        public List<UserConfiguration> UserConfiguration { get { return _userConfig; } }
        /// <summary>
        /// These status objects are set by OnDeviceStatusReceived. CleanObjects clears all of them
        /// except EthernetPort2Status and CellularPortStatus. FetchStatus treats any non-null value
        /// as already received.
        /// </summary>
        public ControllerDomainStatus DomainStatus { get; set; }
        public ControllerPowerStatus PowerStatus { get; set; }
        public TemperatureStatus TemperatureStatus { get; set; }
        public EthernetPortStatus EthernetPortStatus { get; set; }
        public EthernetPort2Status EthernetPort2Status { get; set; }
        public TamperStatus TamperStatus { get; set; }
        public BleStatus BleModuleStatus { get; set; }
        public GprsPortStatus CellularPortStatus { get; set; }

        /// <summary>
        /// _deviceInfo is first assigned when Login subscribes to the device, so this must not be
        /// called before a successful Login.
        /// </summary>
        public S1000CPUTypeIdentifier GetDeviceInfoCPUType()
        {
            return _deviceInfo.CPUTypeId;
        }
        /// <summary>
        /// Raised for every received ControllerDomainStatus, after DomainStatus has been replaced
        /// with it.
        /// </summary>
        public event EventHandler<ControllerDomainStatus> OnControllerDomainStatusUpdated;
        /// <summary>
        /// S1000Controller specific method.
        /// Returns a device name that can be displayed to the user.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public string GetNameForDevice(S1000DeviceType deviceType)
        {
            // All and MainController both fall back to a fixed label when no controller
            // configuration is cached. An extension with no matching device configuration breaks
            // out of the switch and gets "Unknown device".
            switch (deviceType)
            {
                case S1000DeviceType.All:
                case S1000DeviceType.MainController:
                    if (_controllerConfig != null)
                    {
                        return _controllerConfig.Name;
                    }
                    return "S1000 Controller";
                case S1000DeviceType.Extension1:
                case S1000DeviceType.Extension2:
                case S1000DeviceType.Extension3:
                    // S1000Helper.FindConfiguration picks this extension's entry from the cached
                    // device configurations; it is null when that slot has none.
                    DeviceConfiguration devConfig = S1000Helper.FindConfiguration(deviceType, _deviceConfig);
                    if (devConfig != null)
                    {
                        return devConfig.Name;
                    }
                    break;
                default:
                    break;
            }

            return "Unknown device";
        }
        /// <summary>
        /// S1000Controller specific method.
        /// Returns a device name that can be displayed to the user.
        /// </summary>
        /// <param name="expType"></param>
        /// <returns></returns>
        public string GetNameForDevice(ExpansionType expType)
        {
            string deviceName = "";
            // Maps an expansion card type to a display label. Unassigned and any unlisted value
            // share "Unknown device".
            switch (expType)
            {
                case ExpansionType.Cellular4GCard:
                    deviceName = "3G/4G Expansion Card";
                    break;
                case ExpansionType.InputOutputCard:
                    deviceName = "IO82 Expansion Card";
                    break;
                case ExpansionType.PstnCard:
                    deviceName = "PSTN Expansion Card";
                    break;
                case ExpansionType.SixOutputCard:
                    deviceName = "6 Out Expansion Card";
                    break;
                case ExpansionType.DualEthernetCard:
                    deviceName = "Dual Ethernet Card";
                    break;
                case ExpansionType.Unassigned:
                default:
                    deviceName = "Unknown device";
                    break;
            }

            return deviceName;
        }
        /// <summary>
        /// MobileCommon::BTDevice specific
        /// </summary>
        public string BluetoothName
        {
            get { return (_device != null) ? _device.Name : null; }
        }
        /// <summary>
        /// These getters read the subscription info captured at Login. They return null, or 0 for
        /// CurrentBankNumber, before that info exists. UpdateControllerFirmwareStatus later
        /// rewrites the bank fields they read.
        /// </summary>
        public string SerialNumber
        {
            get { return (_deviceInfo != null) ? _deviceInfo.SerialNumber : null; }
        }
        public string Bank1Version
        {
            get { return (_deviceInfo != null) ? _deviceInfo.GetBankVersion(1) : null; }
        }
        public string Bank2Version
        {
            get { return (_deviceInfo != null) ? _deviceInfo.GetBankVersion(2) : null; }
        }
        public string CurrentBankVersion
        {
            get { return (_deviceInfo != null) ? _deviceInfo.GetCurrentBankVersion() : null; }
        }
        public int CurrentBankNumber
        {
            get { return _deviceInfo != null ? _deviceInfo.CurrentBank : 0; }
        }
        public string BLEModuleVersion
        {
            get
            {
                // Returns an empty string rather than null when no BleStatus has arrived yet, and
                // logs the miss on each read.
                var result = string.Empty;
                if (BleModuleStatus != null)
                {
                    result = BleModuleStatus.BleFirmwareVersion;
                }
                else
                {
                    NetLogger.LogMessage("BLE module version is missing");
                }

                return result;
            }
        }
        /// <summary>
        /// Pre-increments, so the first firmware update uses id 1 and each later update the next
        /// number. UpdateFirmware reads it once per update, and the bulk-data handlers compare
        /// incoming DownloadId with CurrentDownloadId to drop events that belong to earlier
        /// transfers.
        /// </summary>
        private uint NextDownloadId
        {
            get
            {
                return ++_downloadId;
            }
        }
        /// <summary>
        /// Reads without incrementing. It is 0 until the first update starts.
        /// </summary>
        private uint CurrentDownloadId
        {
            get
            {
                return _downloadId;
            }
        }
        /// <summary>
        /// Reads the per-location lower bound from the controller configuration array: index 0 for
        /// OnBoard, 1 for Cpu and 2 for External. A missing configuration, a null or short array,
        /// or another location leaves the default 0. For example, a two-element array has no
        /// External bound, so External returns 0.
        /// </summary>
        public int GetTemperatureLowerBound(TemperatureLocationType temperatureLocation)
        {
            var lowerBound = 0;

            if (_controllerConfig != null)
            {
                var tmpLowerBound = _controllerConfig.TemperatureLowerBound;
                if (tmpLowerBound != null)
                {
                    if (temperatureLocation == TemperatureLocationType.OnBoard)
                    {
                        if (tmpLowerBound.Length > 0)
                        {
                            lowerBound = tmpLowerBound[0];
                        }
                    }
                    else if (temperatureLocation == TemperatureLocationType.Cpu)
                    {
                        if (tmpLowerBound.Length > 1)
                        {
                            lowerBound = tmpLowerBound[1];
                        }
                    }
                    else if (temperatureLocation == TemperatureLocationType.External)
                    {
                        if (tmpLowerBound.Length > 2)
                        {
                            lowerBound = tmpLowerBound[2];
                        }
                    }
                }
            }

            return lowerBound;
        }
        /// <summary>
        /// Same indexing as GetTemperatureLowerBound, but the fallback is 60 instead of 0, so a
        /// one-element array returns 60 for both Cpu and External.
        /// </summary>
        public int GetTemperatureUpperBound(TemperatureLocationType temperatureLocation)
        {
            var upperBound = 60;

            if (_controllerConfig != null)
            {
                var tmpUpperBound = _controllerConfig.TemperatureUpperBound;
                if (tmpUpperBound != null)
                {
                    if (temperatureLocation == TemperatureLocationType.OnBoard)
                    {
                        if (tmpUpperBound.Length > 0)
                        {
                            upperBound = tmpUpperBound[0];
                        }
                    }
                    else if (temperatureLocation == TemperatureLocationType.Cpu)
                    {
                        if (tmpUpperBound.Length > 1)
                        {
                            upperBound = tmpUpperBound[1];
                        }
                    }
                    else if (temperatureLocation == TemperatureLocationType.External)
                    {
                        if (tmpUpperBound.Length > 2)
                        {
                            upperBound = tmpUpperBound[2];
                        }
                    }
                }
            }

            return upperBound;
        }
        #region Private section
        /// <summary>
        /// Private so that Instance stays the only object. Collections are created once here and
        /// only cleared later, with two exceptions: BuildNodes replaces _cards, and BuildNodes
        /// replaces _extensions while CleanObjects sets it to null.
        /// </summary>
        private S1000Controller()
        {
            // Passed to CreateTimer in Login. TurnPuttyLog scales seconds by 1000 for the same
            // call, so this polls status every 60 seconds.
            _statusGetInterval = 60 * 1000;
            // While true, the next FetchStatus seeds _lastEventID from the domain status, and
            // every status message is also fed to _cards directly. FetchStatus clears it, and
            // UnsubscribeFromPhysicalDevice sets it again.
            _initialStatus = true;
            _cards = new DeviceNodes();
            _awaitingStatuses = new Dictionary<int, TaskCompletionSource<DeviceNode>>();
            _previousEvents = new Dictionary<int, DeviceNodeImpl>();

            // configurations
            _arcConfig = new Dictionary<int, ArcConfiguration>();
            _areaConfig = new Dictionary<int, AreaConfiguration>();
            _deviceConfig = new Dictionary<int, DeviceConfiguration>();
            _extensions = new List<S1000ExptensionCard>();
            _doorConfig = new Dictionary<int, DoorConfiguration>();
            _inputConfig = new Dictionary<int, InputConfiguration>();
            _outputConfig = new Dictionary<int, OutputConfiguration>();
            _readerConfig = new Dictionary<int, ReaderConfiguration>();
            _userConfig = new List<UserConfiguration>();

            // Maps expansion slot numbers 1 to 3 to the node types that BuildNodes creates for
            // them. ValidateExpansionBoard and getConfiguredCardInExpansionSlot index it only for
            // slots in that range.
            _slotNumberToExpansionTypeDictionary = new Dictionary<int, DeviceNodeType>()
            {
                { 1, DeviceNodeType.Expansion1 },
                { 2, DeviceNodeType.Expansion2 },
                { 3, DeviceNodeType.Expansion3 }
            };

            // Bulk data
            _eventBulkData = new EventSemaphore("bulkdata_semaphore");

            // network and GPRS test
            _eventNetworkTesting = new EventSemaphore("network_testing_semaphore");

            // putty log
            _puttyLogRecords = new SortedDictionary<ulong, PuttyLogTraceEvent>();
        }
        /// <summary>
        /// Disconnects first, then detaches handlers and clears every cache through
        /// UnsubscribeFromPhysicalDevice, so the next Login starts from an empty model.
        /// </summary>
        public void Reset()
        {
            _device?.Disconnect();
            UnsubscribeFromPhysicalDevice();
            NetLogger.LogMessage("S1000Controller::Reset()");
        }
        /// <summary>
        /// Sets the shared cancel flag that every retry loop, fetch and firmware transfer checks.
        /// The flag stays set until Login, UpdateFirmware, SimulateUpdateFirmware or
        /// ResetCancelOperation clears it. Until then, FetchEvents, FetchConfiguration and
        /// FetchStatus report false.
        /// </summary>
        public void CancelCurrentOperation(bool bForceDisconnect)
        {
            NetLogger.LogMessage(String.Format("S1000Controller::CancelCurrentOperation() disconnect: {0} -> ENTER", bForceDisconnect));
            _cancelCurrentOperation = true;
            if (_device != null)
            {
                _device?.CancelCurrentOperation();

                // With bForceDisconnect, a device that is still connected is also dropped after
                // its current operation is cancelled.
                if (bForceDisconnect)
                {
                    if (_device?.ConnectionState == ConnectionState.Connected)
                    {
                        _device?.Disconnect();
                    }
                }
            }
            else
            {
                // if we don't have the device, call anyway to cancel LOGIN OPERATION!
                // important for user experience
                AppCore.Instance.NativeComponents.BluetoothManager.CancelCurrentOperation();
            }
            NetLogger.LogMessage("S1000Controller::CancelCurrentOperation() -> EXIT");
        }
        /// <summary>
        /// Order matters. The cancel flag is reset, the event database is opened, and only then is
        /// the Bluetooth connection made. Only with a device and no cancel does it request the
        /// putty log off, attach device handlers, register the disconnect handler and start the
        /// status timer. A cancel that arrives during Connect disconnects again and returns false.
        /// OnLoginSuccess fires only on a true result.
        /// </summary>
        public async Task<bool> Login(DeviceConnectionProperties loginData)
        {
            _cancelCurrentOperation = false;
            _database = DeviceDatabaseService.Instance;
            // Created before connecting so that GetHighestEventId and AddEventsToDatabase have a
            // store as soon as events can be fetched.
            await _database.CreateDatabase<DeviceNodeImpl>("lorvevik_setup_events.db");

            // A null device leaves result false and skips all of the setup below.
            _device = await AppCore.Instance.NativeComponents.BluetoothManager.Connect(loginData.MacAddress, loginData.UserId, loginData.UserPassword);

            
            var result = false;
            if (_device != null && !_cancelCurrentOperation)
            {
                // Requests the putty log off on every new connection. If the device accepts,
                // TurnPuttyLogPrivate also records _puttyLogIsOn as false.
                TurnPuttyLogPrivate(false, 0, 0);
                // Must run before any fetch, because configuration, status and event replies reach
                // the caches only through the handlers attached here.
                SubscribeOnPhysicalDevice(_device);

                _disconnectDeviceHandler = new CoreEventHandler<String>(
                    (handler) =>
                    {
                        _device.OnDeviceDisconnected += handler;
                    },
                    (args) => OnDeviceDisconnected(args)
                );

                // The timer drives OnStatusTimerElapsed, which polls statuses and refetches a
                // missing controller configuration.
                _statusTimer = AppCore.Instance.Application.Utils.CreateTimer(_statusGetInterval);

                _timerStatusHandler = new CoreEventHandler<DateTime>(
                    (handler) =>
                    {
                        _statusTimer.OnTimerElapsed += handler;
                    },
                    (args) => OnStatusTimerElapsed(args)
                );
                _statusTimer.Start();
                result = true;
            }

            // Checked after the setup so that a cancel which landed while Connect was awaited
            // still undoes a successful connection.
            if (_cancelCurrentOperation)
            {
                if (result)
                {
                    _device?.Disconnect();
                }
                NetLogger.LogMessage("S1000Controller::Login() -> OPERATION CANCELED!");
                result = false;
            }

            if (result)
            {
                OnLoginSuccess?.Invoke(this, null);
            }

            return result;
        }
        /// <summary>
        /// Fetches one window of ids. The window starts just after the newest event already in the
        /// database when that is later than the window the controller's last event id suggests. For
        /// example, _lastEventID 120 gives ids 70 to 120; if the database already holds up to 99,
        /// the window moves to 100 to 150. With _lastEventID at or below 50, the window starts as 1
        /// to 50.
        /// </summary>
        public async Task<bool> FetchEvents()
        {
            if (_device == null)
            {
                return false;
            }
            var sw = Stopwatch.StartNew();

            ulong firstEventId = 1;
            ulong lastEventId = FetchEventsCount;

            if (_lastEventID > FetchEventsCount)
            {
                firstEventId = _lastEventID - FetchEventsCount;
                lastEventId = _lastEventID;
            }

            // The +1 turns the highest stored id into the first id still missing; if
            // GetHighestEventId reports 0, the window starts at 1.
            var database_highest_event_id = (await _database.GetHighestEventId()) + 1;
            if (firstEventId < database_highest_event_id)
            {
                firstEventId = database_highest_event_id;
                lastEventId = firstEventId + FetchEventsCount;
            }

            // _previousEvents carries input states between events of one batch in
            // UpdateEventState. Clearing it before and after keeps one fetch from leaking state
            // into the next.
            _previousEvents.Clear();

            // The reply is a SortedDictionary keyed by event id, so AddEventsToDatabase processes
            // events in ascending id order.
            var events = await _device?.GetEvents(firstEventId, lastEventId);
            var databaseSpentTime = (long)0;
            try
            {
                // Events are stored only if the operation was not cancelled meanwhile. Exceptions
                // from storing are logged and swallowed, so the method can still return true.
                if (events.Count > 0 && !_cancelCurrentOperation)
                {
                    var beforeAddToDatabase = Stopwatch.StartNew();
                    await AddEventsToDatabase(events);
                    beforeAddToDatabase.Stop();
                    databaseSpentTime += beforeAddToDatabase.ElapsedMilliseconds;

                    OnEventsUpdated?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage($"EXCEPTION: S1000Controller::FetchEvents -> {ex.Message}");
            }
            NetLogger.LogMessage($"PERFORMANCE: Add events to database -> {databaseSpentTime}");

            _previousEvents.Clear();

            sw.Stop();

            NetLogger.LogMessage($"PERFORMANCE: Fetch events -> {sw.ElapsedMilliseconds}");

            if (_cancelCurrentOperation)
            {
                NetLogger.LogMessage("S1000Controller::FetchEvents() -> OPERATION CANCELED!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts each event into a DeviceNodeImpl and skips events that InitiWithEvent rejects.
        /// Accepted events have their input state completed by UpdateEventState and are written one
        /// by one in key order.
        /// </summary>
        private async Task AddEventsToDatabase(SortedDictionary<ulong, MessageDataEventBase> events)
        {
            NetLogger.LogMessage(String.Format("S1000Controller::AddEventsToDatabase() -> ENTER ({0} events)", events.Count));

            foreach (var e in events)
            {
                var deviceNode = new DeviceNodeImpl();

                if(deviceNode.InitiWithEvent(e.Value))
                {
                    UpdateEventState(deviceNode);

                    await _database.AddTableItem(deviceNode);
                }
            }

            NetLogger.LogMessage("S1000Controller::AddEventsToDatabase() -> EXIT");
        }
        /// <summary>
        /// Full refresh. CleanObjects first drops the cached configurations and statuses. Then it
        /// requests, in order, the controller configuration once, area, input, output, device,
        /// reader and door configurations with up to three tries each, and the users. BuildNodes
        /// runs last because it reads whatever the configuration handler has stored by then. A
        /// cancel skips the user request and BuildNodes and returns false.
        /// </summary>
        public async Task<bool> FetchConfiguration()
        {
            if (_device == null)
            {
                return false;
            }

            CleanObjects();

            // A retries value of 1 means a single attempt with no delay. A missing controller
            // configuration is only logged, so the fetch continues and GetNameForDevice falls back
            // to its fixed label.
            await GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerConfiguration, 1);

            // Stores the controller name in the app settings under the Bluetooth address. It runs
            // right after the controller configuration so that the saved name is current.
            UpdateCachedDeviceConfig();

            if (_controllerConfig == null || _device == null)
            {
                NetLogger.LogMessage("S1000Controller::FetchConfiguration -> Can not fetch controller configuration");
            }

            await GetConfigurationWithRetry(RequestConfigurationNodeType.AreaConfiguration);
            await GetConfigurationWithRetry(RequestConfigurationNodeType.InputConfiguration);
            await GetConfigurationWithRetry(RequestConfigurationNodeType.OutputConfiguration);
            await GetConfigurationWithRetry(RequestConfigurationNodeType.DeviceConfiguration);
            await GetConfigurationWithRetry(RequestConfigurationNodeType.ReaderConfiguration);

            await GetConfigurationWithRetry(RequestConfigurationNodeType.DoorConfiguration);


            if (!_cancelCurrentOperation)
            {
                // The handler appends user configurations one message at a time, so the list is
                // cleared first to avoid duplicates.
                _userConfig.Clear();
                await _device?.GetConfiguration(0, RequestConfigurationNodeType.UserConfiguration, false);
            }

            if (!_cancelCurrentOperation)
            {
                BuildNodes();
            }

            if (_cancelCurrentOperation)
            {
                NetLogger.LogMessage("S1000Controller::FetchConfiguration() -> OPERATION CANCELED!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches single configuration node
        /// </summary>
        /// <param name="requestedConfig"></param>
        /// <param name="nodeId">
        /// Logical index for array-based configs. Better be zero for single-instance configs.
        /// </param>
        /// <returns></returns>
        public async Task<bool> FetchSingleConfiguration(RequestConfigurationNodeType requestedConfig, ushort nodeId)
        {
            NetLogger.LogMessage("S1000Controller::FetchSingleConfiguration() -> ENTER");
            if (_device == null)
            {
                return false;
            }

            // There are two retry styles. For the controller, ARC, serial, GPRS, Ethernet,
            // Ethernet 2 and WiFi configurations, the matching *Received flag is cleared and
            // requests repeat until OnDeviceConfigurationReceived sets it. For the other types,
            // requests repeat until GetConfiguration itself returns true. With retryCount 3, the
            // last argument is true on the first two attempts and false on the third.
            var retryCount = 3; // let it be
            var requestResult = false;
            switch (requestedConfig)
            {
                case RequestConfigurationNodeType.ControllerConfiguration:
                    _ctrlConfigReceived = false;
                    while (!_ctrlConfigReceived &&
                           retryCount-- > 0 &&
                           _device != null &&
                           !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    // Throws when no controller configuration is cached after the retries. A
                    // configuration cached by an earlier fetch passes this check, because the
                    // field is not cleared here.
                    if (_controllerConfig == null)
                    {
                        throw new Exception("Can not fetch controller configuration");
                    }
                    break;
                case RequestConfigurationNodeType.ControllerArcConfiguration:
                    _ctrlArcConfigReceived = false;
                    while (!_ctrlArcConfigReceived &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.ControllerSerialPortConfiguration:
                    _serialPortConfigReceived = false;
                    while (!_serialPortConfigReceived &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.ControllerGprsPortConfiguration:
                    _gprsPortConfigReceived = false; // for waiting response below
                    while (!_gprsPortConfigReceived &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.ControllerEthernetPortConfiguration:
                    _ethernetConfigReceived = false;
                    while (!_ethernetConfigReceived &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    // Both Ethernet ports follow the same rule: a missing configuration or a lost
                    // device raises an exception instead of returning false.
                    if (_ethernetPortConfig == null || _device == null)
                    {
                        throw new Exception("Can not fetch Ethernet port configuration");
                    }
                    break;
                case RequestConfigurationNodeType.ControllerEthernetPort2Configuration:
                    _ethernet2ConfigReceived = false;
                    while (!_ethernet2ConfigReceived &&
                           retryCount-- > 0 &&
                           _device != null &&
                           !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    if (_ethernetPort2Config == null || _device == null)
                    {
                        throw new Exception("Can not fetch Ethernet port configuration");
                    }
                    break;
                case RequestConfigurationNodeType.ControllerWiFiPortConfiguration:
                    _wifiPortReceived = false;
                    while (!_wifiPortReceived &&
                           retryCount-- > 0 &&
                           _device != null &&
                           !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.DoorConfiguration:
                    // Door configurations are cleared and requested in a single attempt, so a
                    // failed request leaves the door dictionary empty.
                    _doorConfig.Clear();
                    requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, true);
                    break;
                case RequestConfigurationNodeType.InputConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.OutputConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.ReaderConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.UserConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.AreaConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.ArcConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                case RequestConfigurationNodeType.DeviceConfiguration:
                    while (!requestResult &&
                        retryCount-- > 0 &&
                        _device != null &&
                        !_cancelCurrentOperation) // while no response and haven't exhausted retries
                    {
                        requestResult = await _device?.GetConfiguration(nodeId, requestedConfig, retryCount > 0);
                    }
                    break;
                default:
                    NetLogger.LogMessage("S1000Controller::FetchSingleConfiguration() -> unsupported configuration requested!" + requestedConfig.ToString());
                    break;
            }

            // The logged retryCount shows how much was left: 2 after success on the first try, and
            // -1 after three failed tries, because the final loop check still decrements it.
            NetLogger.LogMessage(string.Format("S1000Controller::FetchSingleConfiguration() -> config request [{0}]. retryCount={1} (Type={2}, Id={3})",
                requestResult ? "Ok" : "Failed",
                retryCount,
                requestedConfig,
                nodeId));

            // A cancel overrides a successful request and reports false.
            if (_cancelCurrentOperation)
            {
                NetLogger.LogMessage("S1000Controller::FetchSingleConfiguration() -> EXIT(OPERATION CANCELED!)");
                return false;
            }
            NetLogger.LogMessage("S1000Controller::FetchSingleConfiguration() -> EXIT");
            return requestResult;
        }

        /// <summary>
        /// Rebuilds the node tree from the cached configurations, passing a running counter as each
        /// node's first argument. The order is: outputs, inputs, ten fixed controller nodes, the
        /// three expansion slots, areas, doors, one GPRS card per cellular device configuration,
        /// one dual card per dual Ethernet configuration, and finally the controller itself, owned
        /// by Self. For example, 4 outputs and 8 inputs give outputs 0 to 3, inputs 4 to 11 and
        /// fixed nodes 12 to 21.
        /// </summary>
        private void BuildNodes()
        {
            _cards = new DeviceNodes();

            // _extensions is rebuilt at the same time, one entry per extension slot that has a
            // device configuration, because the pin assignment at the end needs the card types.
            _extensions = new List<S1000ExptensionCard>();

            int cardsCount = 0;
            
            // create output nodes
            foreach( var output in _outputConfig)
            {
                var cfg = output.Value;
                // Each output and input is owned by the device that S1000Helper.FindNodeOwner
                // resolves from its configuration. Its OnParentId later selects its pin when an
                // expansion card owns it.
                _cards.AddNode(cardsCount++, DeviceNodeType.Output, cfg.LogicalId, S1000Helper.FindNodeOwner(DeviceNodeType.Output, cfg, _deviceConfig), cfg.OnParentId);
            }
            // create input nodes
            foreach (var input in _inputConfig)
            {
                var cfg = input.Value;
                _cards.AddNode(cardsCount++, DeviceNodeType.Input, cfg.LogicalId, S1000Helper.FindNodeOwner(DeviceNodeType.Input, cfg, _deviceConfig), cfg.OnParentId);
            }
            // create additional nodes
            var owner = S1000DeviceType.MainController;
            _cards.AddNode(cardsCount++, DeviceNodeType.PowerInputVoltage, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.PowerBatterySupply, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.SensorExternal, DeviceNode.DeviceLogicalID, owner, -1);
            // The serial port nodes use the fixed logical ids 1 and 3, while the other fixed nodes
            // use DeviceNode.DeviceLogicalID.
            _cards.AddNode(cardsCount++, DeviceNodeType.PortSerial1, 1, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.PortSerial2, 3, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.Tamper, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.PortEthernet, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.Module, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.Card, DeviceNode.DeviceLogicalID, owner, -1);
            _cards.AddNode(cardsCount++, DeviceNodeType.SensorOnBoard, DeviceNode.DeviceLogicalID, owner, -1);

            // create expantion nodes
            var expDevCfg = S1000Helper.FindConfiguration(S1000DeviceType.Extension1, _deviceConfig);
            // An empty slot still gets an expansion node, with DeviceNode.DeviceLogicalID as its
            // id, but AddExtensionCard adds nothing for it.
            _cards.AddNode(cardsCount++, DeviceNodeType.Expansion1, (expDevCfg != null) ? expDevCfg.LogicalId : DeviceNode.DeviceLogicalID, owner, -1);
            AddExtensionCard(S1000DeviceType.Extension1, expDevCfg);
            expDevCfg = S1000Helper.FindConfiguration(S1000DeviceType.Extension2, _deviceConfig);
            _cards.AddNode(cardsCount++, DeviceNodeType.Expansion2, (expDevCfg != null) ? expDevCfg.LogicalId : DeviceNode.DeviceLogicalID, owner, -1);
            AddExtensionCard(S1000DeviceType.Extension2, expDevCfg);
            expDevCfg = S1000Helper.FindConfiguration(S1000DeviceType.Extension3, _deviceConfig);
            _cards.AddNode(cardsCount++, DeviceNodeType.Expansion3, (expDevCfg != null) ? expDevCfg.LogicalId : DeviceNode.DeviceLogicalID, owner, -1 );
            AddExtensionCard(S1000DeviceType.Extension3, expDevCfg);

            // create {Area} nodes
            foreach (var area in _areaConfig)
            {
                var cfg = area.Value;
                _cards.AddNode(cardsCount++, DeviceNodeType.Area, cfg.LogicalId, owner, -1);
            }
            // create {Door} nodes
            foreach (var door in _doorConfig)
            {
                var cfg = door.Value;
                _cards.AddNode(cardsCount++, DeviceNodeType.Door, cfg.LogicalId, owner, -1);
            }


            // add GSM card extension
            foreach (var card in _deviceConfig)
            {
                var deviceCfg = card.Value;
                if (deviceCfg.ExpansionCardType == ExpansionType.Cellular4GCard)
                {
                    var ownerType = S1000Helper.FindNodeOwner(DeviceNodeType.GPRSCard, null, _deviceConfig);
                    // GPRS and dual Ethernet card nodes use logical id 65535 and take their owner
                    // from FindNodeOwner; their parent id comes from the device configuration.
                    _cards.AddNode(cardsCount++, DeviceNodeType.GPRSCard, 65535, ownerType, deviceCfg.ExpansionCardOnParentId);
                }
            }
            // add 2 Ethernet card extension
            foreach (var card in _deviceConfig)
            {
                var deviceCfg = card.Value;
                if (deviceCfg.ExpansionCardType == ExpansionType.DualEthernetCard)
                {
                    var ownerType = S1000Helper.FindNodeOwner(DeviceNodeType.DualCard, null, _deviceConfig);
                    _cards.AddNode(cardsCount++, DeviceNodeType.DualCard, 65535, ownerType, deviceCfg.ExpansionCardOnParentId);
                }
            }

            _cards.AddNode(cardsCount++, DeviceNodeType.Controller, DeviceNode.DeviceLogicalID, S1000DeviceType.Self, -1);

            // Pins can be assigned only once every node and every _extensions entry exists.
            AssignCardNodesPins();
        }

        /// <summary>
        /// Assigns PinId per node. Main controller nodes are assigned by type and logical id, with
        /// -1 for expansion nodes. For extension-owned nodes, GPRS cards go through the GSM helper,
        /// dual cards always get pin 1, and other nodes get a pin from OnParentId on an IO82 or
        /// six-output card. Nodes on any other card type, or owned by neither the controller nor an
        /// extension, keep their existing PinId.
        /// </summary>
        private void AssignCardNodesPins()
        {
            foreach (var node in _cards.Nodes)
            {
                if (node.Owner == S1000DeviceType.MainController)
                {
                    if (node.NodeType == DeviceNodeType.Expansion1 || node.NodeType == DeviceNodeType.Expansion2 || node.NodeType == DeviceNodeType.Expansion3)
                    {
                        node.PinId = S1000Helper.AssignCardPin(node.NodeType, -1);
                    }
                    else
                    {
                        node.PinId = S1000Helper.AssignCardPin(node.NodeType, node.LogicalId);
                    }
                }
                else if (node.Owner == S1000DeviceType.Extension1 || node.Owner == S1000DeviceType.Extension2 || node.Owner == S1000DeviceType.Extension3)
                {
                    if (node.NodeType == DeviceNodeType.GPRSCard)
                    {
                        node.PinId = S1000Helper.AssignGSMExtensionCardPin(node.NodeType, 1);
                    }
                    else if (node.NodeType == DeviceNodeType.DualCard)
                    {
                        node.PinId = 1;
                    }
                    else
                    {
                        // GetExtensionCardByType returns null when the owning slot has no
                        // configured expansion card, and the pin is then left untouched.
                        S1000ExptensionCard card = GetExtensionCardByType(node.Owner);
                        if (card != null)
                        {
                            if (card.ExpansionCardType == ExpansionType.InputOutputCard)
                            {
                                node.PinId = S1000Helper.AssignIO82ExtensionCardPin(node.NodeType, node.OnParentId);
                            }
                            else if (card.ExpansionCardType == ExpansionType.SixOutputCard)
                            {
                                node.PinId = S1000Helper.AssignOutput6ExtensionCardPin(node.NodeType, node.OnParentId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The slot number follows the extension: Extension1 is slot 1, Extension2 slot 2 and
        /// Extension3 slot 3. Any other type would get -1 and is not added. A null configuration
        /// adds nothing, so empty slots have no entry.
        /// </summary>
        private void AddExtensionCard(S1000DeviceType deviceType, DeviceConfiguration devConfig)
        {
            if (devConfig != null)
            {
                var extCard = new S1000ExptensionCard
                {
                    s1000DeviceType = deviceType,
                    AssignedSlot = (deviceType == S1000DeviceType.Extension3) ? 3 : (deviceType == S1000DeviceType.Extension2) ? 2 : (deviceType == S1000DeviceType.Extension1) ? 1 : -1,
                    DeviceType = devConfig.Device,
                    ExpansionCardType = devConfig.ExpansionCardType,
                    Configuration = devConfig
                };
                if (extCard.AssignedSlot != -1)
                {
                    _extensions?.Add(extCard);
                }
            }
        }
        /// <summary>
        /// Linear search over _extensions for an expansion-card entry of the given extension type.
        /// Returns null when _extensions is null after CleanObjects or no entry matches.
        /// </summary>
        private S1000ExptensionCard GetExtensionCardByType(S1000DeviceType type)
        {
            if (_extensions == null)
            {
                return null;
            }

            foreach (var extensionCard in _extensions)
            {
                if ((extensionCard.DeviceType == LORVEVIK.Embedded.Messaging.S1000.DeviceType.S1000ExpansionCard) && (type == extensionCard.s1000DeviceType))
                {
                    return extensionCard;
                }
            }

            return null;
        }
        /// <summary>
        /// Same search keyed by node type: Expansion1 matches Extension1, and so on, as decided by
        /// DoesExtensionCorrespondsExpansion.
        /// </summary>
        private S1000ExptensionCard FindExtensionCard(DeviceNodeType extensionCard)
        {
            if (_extensions == null)
            {
                return null;
            }

            foreach (var extensionCardImpl in _extensions)
            {
                if ((extensionCardImpl.DeviceType == LORVEVIK.Embedded.Messaging.S1000.DeviceType.S1000ExpansionCard) && DoesExtensionCorrespondsExpansion(extensionCard, extensionCardImpl.s1000DeviceType))
                {
                    return extensionCardImpl;
                }
            }

            return null;
        }
        private bool DoesExtensionCorrespondsExpansion(DeviceNodeType expansionCard, S1000DeviceType extensionType)
        {
            if ((DeviceNodeType.Expansion1 == expansionCard && S1000DeviceType.Extension1 == extensionType) ||
                (DeviceNodeType.Expansion2 == expansionCard && S1000DeviceType.Extension2 == extensionType) ||
                (DeviceNodeType.Expansion3 == expansionCard && S1000DeviceType.Extension3 == extensionType))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Refuses to run during a network test, and sets _statusesFetchingIsOngoing so that
        /// InitiateNetworkTest can wait for it. It first asks for all statuses at once. For each of
        /// domain, power, temperature, Ethernet, Ethernet 2 and tamper status, it sends one more
        /// targeted request if that status is still null. It reports false if any of them stays
        /// null. A status cached from an earlier round counts as received.
        /// </summary>
        public async Task<bool> FetchStatus()
        {
            if (_device == null || _networkTestIsOngoing)
            {
                return false;
            }
            _statusesFetchingIsOngoing = true;

            var result = true;

            // The result of the combined request is the starting value; the checks below can only
            // lower it to false.
            result = await _device?.GetStatus(RequestStatusNodeType.All, 0);

            // numRetries 1 means at most one extra request per status type.
            var numRetries = 1;
            var retryCount = numRetries;

            while (DomainStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.ControllerDomainStatus, DeviceNode.DeviceLogicalID);
            }

            if (DomainStatus == null ||
                _device == null)
            {
                result = false;
            }

            retryCount = numRetries;
            while (PowerStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.ControllerPowerStatus, DeviceNode.DeviceLogicalID);
            }
            if (PowerStatus == null ||
                _device == null)
            {
                result = false;
            }

            retryCount = numRetries;
            while (TemperatureStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.TemperatureStatus, DeviceNode.DeviceLogicalID);
            }

            if (TemperatureStatus == null ||
                _device == null)
            {
                result = false;
            }

            retryCount = numRetries;
            while (EthernetPortStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.EthernetPortStatus, DeviceNode.DeviceLogicalID);
            }
            if (EthernetPortStatus == null ||
                _device == null)
            {
                result = false;
            }

            retryCount = numRetries;
            while (EthernetPort2Status == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.EthernetPort2Status, DeviceNode.DeviceLogicalID);
            }
            if (EthernetPort2Status == null ||
                _device == null)
            {
                result = false;
            }

            retryCount = numRetries;
            while (TamperStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.TamperStatus, DeviceNode.DeviceLogicalID);
            }
            if (TamperStatus == null ||
                _device == null)
            {
                result = false;
            }

            // On the first domain status after connecting, the controller's event id becomes
            // _lastEventID, which FetchEvents uses to place its window. Later rounds leave that
            // value to FetchDomainStatus.
            if (_initialStatus &&
                DomainStatus != null)
            {
                _lastEventID = DomainStatus.EventId;
                _initialStatus = false;
            }

            if (_cancelCurrentOperation)
            {
                NetLogger.LogMessage("S1000Controller::FetchStatus() -> OPERATION CANCELED!");
                result = false;
            }

            // Cleared before returning, so a network test waiting in InitiateNetworkTest can
            // continue.
            _statusesFetchingIsOngoing = false;

            return result;
        }
        /// <summary>
        /// Sends up to three domain status requests, but only while no domain status is cached,
        /// then copies its EventId into _lastEventID. When a domain status is already cached, no
        /// request is sent and the cached EventId is used.
        /// </summary>
        public async Task<bool> FetchDomainStatus()
        {
            if (_device == null)
            {
                return false;
            }

            var result = true;

            var retryCount = 3;
            while (DomainStatus == null &&
                   retryCount-- > 0 &&
                   _device != null &&
                   !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                await _device?.GetStatus(RequestStatusNodeType.ControllerDomainStatus, DeviceNode.DeviceLogicalID);
            }

            if (DomainStatus == null ||
                _device == null)
            {
                result = false;
            }
            else
            {
                _lastEventID = DomainStatus.EventId;
                NetLogger.LogMessage(String.Format("S1000Controller::FetchDomainStatus() -> Updated last event id: {0}", _lastEventID));
            }

            return result;
        }
        /// <summary>
        /// Maps a node type to the status request that covers it. Inputs and outputs use the given
        /// id. Sensors, power, Ethernet, module, tamper and expansion nodes ask for controller-wide
        /// statuses with DeviceNode.DeviceLogicalID. Area, GPRSCard and Door send id 0. Serial
        /// ports, Card and unlisted types leave requestType at 0, so nothing is sent and the result
        /// is false.
        /// </summary>
        public async Task<bool> FetchStatus(DeviceNodeType nodeType, ushort LogicalId)
        {
            if (_device == null)
            {
                return false;
            }
            RequestStatusNodeType requestType = 0;
            ushort logID = 0;

            switch (nodeType)
            {
                case DeviceNodeType.Input:
                    requestType = RequestStatusNodeType.InputStatus;
                    logID = LogicalId;
                    break;
                case DeviceNodeType.Output:
                    requestType = RequestStatusNodeType.OutputStatus;
                    logID = LogicalId;
                    break;
                case DeviceNodeType.SensorOnBoard:
                case DeviceNodeType.SensorOnCPU:
                case DeviceNodeType.SensorExternal:
                    requestType = RequestStatusNodeType.TemperatureStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.PowerInputVoltage:
                case DeviceNodeType.PowerBatterySupply:
                    requestType = RequestStatusNodeType.ControllerPowerStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.PortSerial1:
                case DeviceNodeType.PortSerial2:
                    NetLogger.LogMessage(String.Format("S1000Controller:: FetchStatus() -> nodetype: {0} - HOW TO GET SERIAL PORT STATUS?", nodeType));
                    break;
                case DeviceNodeType.PortEthernet:
                    requestType = RequestStatusNodeType.EthernetPortStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.Module:
                    requestType = RequestStatusNodeType.BleStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.Card:
                    NetLogger.LogMessage(String.Format("S1000Controller:: FetchStatus() -> nodetype: {0} - HOW TO GET CARD STATUS?", nodeType));
                    break;
                case DeviceNodeType.Tamper:
                    requestType = RequestStatusNodeType.TamperStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.Expansion1:
                case DeviceNodeType.Expansion2:
                case DeviceNodeType.Expansion3:
                    requestType = RequestStatusNodeType.ControllerDomainStatus;
                    logID = DeviceNode.DeviceLogicalID;
                    break;
                case DeviceNodeType.Area:
                    requestType = RequestStatusNodeType.AreaStatus;
                    break;
                case DeviceNodeType.GPRSCard:
                    requestType = RequestStatusNodeType.GprsPortStatus;
                    break;
                case DeviceNodeType.Door:
                    requestType = RequestStatusNodeType.DoorStatus;
                    break;
                default:
                    NetLogger.LogMessage(String.Format("S1000Controller:: FetchStatus() -> nodetype: {0} - not supported in cards!", nodeType));
                    break;
            }

            var result = false;
            if (requestType != 0)
            {
                // Only the send result is returned; the status itself arrives later through
                // OnDeviceStatusReceived.
                result = await _device.GetStatus(requestType, logID);
            }
            return result;
        }
        public List<int> UpdateFromEvent(MessageDataEventBase eventBase)
        {
            return _cards.ProcessEvent(eventBase);
        }
        /// <summary>
        /// Temperature status is cached on this path as well. The node indices returned by
        /// ProcessStatus complete any FetchStatusAsync waiters for those nodes.
        /// </summary>
        public List<int> UpdateFromStatus(MessageDataStatusBase statusBase)
        {
            if (statusBase.DataType == SerializedDataType.TemperatureStatus)
            {
                TemperatureStatus = statusBase as TemperatureStatus;
            }
            var result = _cards.ProcessStatus(statusBase);

            UpdateStatusAwaiters(result);
            
            return result;
        }
        /// <summary>
        /// Captures the subscription info and wraps three device events so
        /// UnsubscribeFromPhysicalDevice can detach them later. It reads _device rather than its
        /// argument, so _device must already be set.
        /// </summary>
        private void SubscribeOnPhysicalDevice(IBTDevice device)
        {
            _deviceInfo = _device.SubscriptionInfo;
            _deviceEventHandler = new CoreEventHandler<MessageDataEventBase>(
                (handler) =>
                {
                    _device.OnDeviceEventReceived += handler;
                },
                (args) => OnDeviceEventReceived(args)
            );
            _deviceStatusHandler = new CoreEventHandler<MessageDataStatusBase>(
                (handler) =>
                {
                    _device.OnDeviceStatusReceived += handler;
                },
                (args) => OnDeviceStatusReceived(args)
            );
            _deviceConfigurationHandler = new CoreEventHandler<MessageDataConfigurationBase>(
                (handler) =>
                {
                    _device.OnDeviceConfigurationReceived += handler;
                },
                (args) => OnDeviceConfigurationReceived(args)
            );
        }

        /// <summary>
        /// Clears _device first so that every method with a null check stops at once. It then stops
        /// the status timer, detaches the three message handlers and clears the caches.
        /// _initialStatus and _lastEventID are reset so the next connection seeds the event id
        /// again.
        /// </summary>
        private void UnsubscribeFromPhysicalDevice()
        {
            _device = null;
            _statusTimer?.Stop();
            _timerStatusHandler?.Unsubscribe();
            _deviceEventHandler?.Unsubscribe();
            _deviceStatusHandler?.Unsubscribe();
            _deviceConfigurationHandler?.Unsubscribe();
            CleanObjects();
            _initialStatus = true;
            _lastEventID = 0;
        }
        /// <summary>
        /// Clears the configuration dictionaries, nulls most single configurations and statuses,
        /// and nulls _extensions. _cards keeps its object and only has its nodes reset.
        /// </summary>
        private void CleanObjects()
        {
            _cards.ResetNodes();

            // configurations
            _arcConfig.Clear();
            _areaConfig.Clear();
            _calendarConfig = null;
            _ctrlArcConfig = null;
            _controllerConfig = null;
            _ethernetPortConfig = null;
            _gprsPortConfig = null;
            _serialPortConfig = null;
            _wifiPortConfig = null;
            _deviceConfig.Clear();
            _doorConfig.Clear();
            _inputConfig.Clear();
            _macroConfig = null;
            _outputConfig.Clear();
            _readerConfig.Clear();
            _timeScheduleConfig = null;
            _userConfig.Clear();

            // status instances
            DomainStatus = null;
            PowerStatus = null;
            TamperStatus = null;
            TemperatureStatus = null;
            EthernetPortStatus = null;
            BleModuleStatus = null;
            _extensions = null;
        }
        /// <summary>
        /// Runs every 60 s on the status timer. It is async void, so its exceptions are not
        /// returned to the timer. It skips its round while a firmware update runs. Otherwise it
        /// refetches a missing controller configuration with three tries, then polls statuses.
        /// </summary>
        private async void OnStatusTimerElapsed(DateTime e)
        {
            NetLogger.LogMessage("S1000Controller::OnStatusTimerElapsed() -> ENTER");
            if (FirmwareUpdateInProgress != null)
            {
                NetLogger.LogMessage("S1000Controller::OnStatusTimerElapsed() -> Ignored status update during firmware update. -- EXIT");
                return;
            }

            if (_controllerConfig == null)
            {
                await GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerConfiguration);
                UpdateCachedDeviceConfig();
                if (_controllerConfig == null || _device == null)
                {
                    NetLogger.LogMessage("S1000Controller::OnStatusTimerElapsed -> Can not fetch controller configuration");
                }
            }
            await FetchStatus();
            NetLogger.LogMessage("S1000Controller::OnStatusTimerElapsed() -> EXIT");
        }
        /// <summary>
        /// Detaches everything and clears FirmwareUpdateInProgress, so a new UpdateFirmware can
        /// start after a reconnect.
        /// </summary>
        private void OnDeviceDisconnected(String reason)
        {
            UnsubscribeFromPhysicalDevice();
            FirmwareUpdateInProgress = null;
        }
        /// <summary>
        /// While _initialStatus is set, every status message also updates the node tree directly.
        /// After FetchStatus clears the flag, only UpdateFromStatus feeds statuses into the tree.
        /// </summary>
        private void OnDeviceStatusReceived(MessageDataStatusBase statusMsg)
        {
            if (_initialStatus)
            {
                _cards?.ProcessStatus(statusMsg);
            }

            switch (statusMsg.DataType)
            {
                case SerializedDataType.ControllerDomainStatus:
                    // DomainStatus is replaced by every message; the connection list is built only
                    // for the log line.
                    DomainStatus = statusMsg as ControllerDomainStatus;
                    // log info about status
                    string connections = "";
                    if (DomainStatus.ArcConnections.Count > 0)
                    {
                        foreach (var cp in DomainStatus.ArcConnections)
                        {
                            connections += " \n" + cp.ToString();
                        }
                    }
                    NetLogger.LogMessage(String.Format("ControllerDomainStatus: online={0}, ConnectedOnPrimary() returns: {1}, connections=[{2}]",
                        DomainStatus.Online, DomainStatus.ConnectedOnPrimary(), connections));

                    OnControllerDomainStatusUpdated?.Invoke(this, DomainStatus);

                    // A waiting network test step takes this message whatever status it asked for,
                    // so each step checks the type of StatusResponse afterwards.
                    if (_eventNetworkTesting != null && _eventNetworkTesting.IsAwaiting())
                    {
                        _eventNetworkTesting.StatusResponse = statusMsg;
                        _eventNetworkTesting.Complete(true);
                    }
                    break;
                case SerializedDataType.ControllerPowerStatus:
                    PowerStatus = statusMsg as ControllerPowerStatus;
                    break;
                case SerializedDataType.TamperStatus:
                    TamperStatus = statusMsg as TamperStatus;
                    break;
                case SerializedDataType.TemperatureStatus:
                    TemperatureStatus = statusMsg as TemperatureStatus;
                    break;
                case SerializedDataType.EthernetPortStatus:
                    EthernetPortStatus = statusMsg as EthernetPortStatus;
                    // For a port with DHCP off, the live addresses are copied into the cached
                    // configuration.
                    UpdateEthernetConfigFromStatus();
                    if (_eventNetworkTesting != null && _eventNetworkTesting.IsAwaiting())
                    {
                        _eventNetworkTesting.StatusResponse = statusMsg;
                        _eventNetworkTesting.Complete(true);
                    }
                    break;
                case SerializedDataType.EthernetPort2Status:
                    EthernetPort2Status = statusMsg as EthernetPort2Status;
                    UpdateEthernet2ConfigFromStatus();
                    break;
                case SerializedDataType.BleStatus:
                    BleModuleStatus = statusMsg as BleStatus;
                    OnBLEFirmwareVersionUpdated?.Invoke(this, BleModuleStatus.BleFirmwareVersion);
                    break;
                case SerializedDataType.GprsPortStatus:
                    // Cellular status is cached here and, like domain and Ethernet status, can
                    // complete a waiting network test step.
                    CellularPortStatus = statusMsg as GprsPortStatus;
                    if (_eventNetworkTesting != null && _eventNetworkTesting.IsAwaiting())
                    {
                        _eventNetworkTesting.StatusResponse = statusMsg;
                        _eventNetworkTesting.Complete(true);
                    }
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Handles live events that change cached state or drive waiting flows; other event types
        /// are ignored.
        /// </summary>
        private void OnDeviceEventReceived(MessageDataEventBase eventMsg)
        {
            switch (eventMsg.DataType)
            {
                case SerializedDataType.EthernetPortChangedEvent:
                    EthernetPortChangedEvent ethEvent = eventMsg as EthernetPortChangedEvent;
                    // InterfaceIndex 0 updates the first Ethernet port and any other value the
                    // second. The update happens only when the event's logical id matches the
                    // cached configuration and a status is cached.
                    if (ethEvent.InterfaceIndex == 0)
                    {
                        if (_ethernetPortConfig != null && _ethernetPortConfig.LogicalId == ethEvent.LogicalId)
                        {
                            if (EthernetPortStatus != null)
                            {
                                EthernetPortStatus.EthernetCableStatus = ethEvent.Status;
                            }
                        }
                    }
                    else {
                        if (_ethernetPort2Config != null && _ethernetPort2Config.LogicalId == ethEvent.LogicalId)
                        {
                            if (EthernetPort2Status != null)
                            {
                                EthernetPort2Status.EthernetCableStatus = ethEvent.Status;
                            }
                        }
                    }
                    break;

                case SerializedDataType.ConfigurationChangeEvent:
                    var configChange = eventMsg as ConfigurationChangeEvent;
                    NetLogger.LogMessage($"ConfigurationChangeEvent: Cfg Id={configChange.ConfigurationId}, NodeType={configChange.Audit.NodeIdType} Node={configChange.Audit.NodeId} : {configChange.ToString()}");
                    // A time schedule change arms the flag. A later access profile change while it
                    // is armed disarms it and raises OnProfileUpdateFinished once. Access profile
                    // changes without a preceding time schedule change raise nothing.
                    if (configChange.Audit.NodeIdType == SerializedDataType.TimeScheduleConfiguration)
                    {
                        if (!_profileUpdatingCrutchActive)
                        {
                            _profileUpdatingCrutchActive = true;
                        }
                    }
                    else if (configChange.Audit.NodeIdType == SerializedDataType.AccessProfileConfiguration)
                    {
                        if (_profileUpdatingCrutchActive)
                        {
                            _profileUpdatingCrutchActive = false;
                            NetLogger.LogMessage("ConfigurationChangeEvent: Treating it as 'Profile Update finished'");
                            OnProfileUpdateFinished?.Invoke(this, new EventArgs());
                        }
                    }
                    break;

                case SerializedDataType.ConfigurationDeleteEvent:
                    var cfgDelEvent = eventMsg as ConfigurationDeleteEvent;
                    NetLogger.LogMessage($"ConfigurationDeleteEvent: NodeId: {cfgDelEvent.ConfigurationNode}, of type: {cfgDelEvent.ConfigurationNodeType}, Cfg Id: {cfgDelEvent.ConfigurationId}");
                    DeleteConfiguration(cfgDelEvent.ConfigurationNodeType, cfgDelEvent.ConfigurationNode);
                    break;

                case SerializedDataType.BulkDataRequestEvent:
                    NetLogger.LogMessage("S1000Controller::OnDeviceEventReceived() -> BulkDataRequestEvent");
                    // All three bulk-data branches act only on events carrying CurrentDownloadId,
                    // so a late reply from an earlier transfer cannot drive the current loop.
                    var bulkBulkDataRequest = eventMsg as BulkDataRequestEvent;
                    // check if waiting, and signal awaiting loop to continue.
                    if (bulkBulkDataRequest.DownloadId == CurrentDownloadId)
                    {
                        _eventBulkData.ConfigurationResponseEvent = bulkBulkDataRequest;
                        _eventBulkData.Complete(true);
                    }
                    break;

                case SerializedDataType.BulkDataRequestFailedEvent:
                    NetLogger.LogMessage("S1000Controller::OnDeviceEventReceived() -> BulkDataRequestFailedEvent");
                    var bulkBulkDataRequestFail = eventMsg as BulkDataRequestFailedEvent;
                    // check if waiting, and signal awaiting loop to continue.
                    if (bulkBulkDataRequestFail.DownloadId == CurrentDownloadId)
                    {
                        _eventBulkData.ConfigurationResponseEvent = bulkBulkDataRequestFail;
                        _eventBulkData.Complete(true);
                    }
                    break;

                // Progress events are only logged; UpdateFirmware computes progress from chunk
                // offsets instead.
                case SerializedDataType.BulkDataRequestProccessingEvent:
                    var bulkDataRequestProcessing = eventMsg as BulkDataRequestProccessingEvent;
                    if (bulkDataRequestProcessing.DownloadId == CurrentDownloadId)
                    {
                        NetLogger.LogMessage(String.Format("S1000Controller::OnDeviceEventReceived() -> BulkDataRequestProccessingEvent - progress: {0}%...", bulkDataRequestProcessing.Progress));
                    }
                    break;

                case SerializedDataType.BulkDataRequestSuccessEvent:
                    NetLogger.LogMessage("S1000Controller::OnDeviceEventReceived() -> BulkDataRequestSuccessEvent");
                    var bulkDataRequestSuccess = eventMsg as BulkDataRequestSuccessEvent;
                    // check if waiting, and signal awaiting loop to continue.
                    if (bulkDataRequestSuccess.DownloadId == CurrentDownloadId)
                    {
                        _eventBulkData.ConfigurationResponseEvent = bulkDataRequestSuccess;
                        _eventBulkData.Complete(true);
                    }
                    break;

                case SerializedDataType.PuttyLogTraceEvent:
                    PuttyLogTraceEvent putEvent = eventMsg as PuttyLogTraceEvent;
                    NetLogger.LogMessage("S1000Controller::OnDeviceEventReceived() -> PuttyLogTraceEvent: " + putEvent.ToString());
                    // Stored and announced once per EventId, but the network test and SIM checks
                    // below also run for repeated ids.
                    if (!_puttyLogRecords.ContainsKey(putEvent.EventId))
                    {
                        _puttyLogRecords.Add(putEvent.EventId, putEvent);
                        OnNewPuttyLogEvent?.Invoke(this, putEvent);
                    }

                    CheckPuttyLogForNetworkTestingMsg(putEvent);
                    CheckPuttyLogForSimCardMsg(putEvent);

                    break;
                default:
                    break;
            }
        }
        private void DeleteConfiguration(SerializedDataType nodeType, ushort nodeId)
        {
            NetLogger.LogMessage(String.Format("S1000Controller::DeleteConfiguration( nodeType = {0}, nodeId={1} )", nodeType, nodeId));
            NetLogger.LogMessage("Deletion of  configurations is currently not supported. Use 'Synchronize Data' menu");
        }
        /// <summary>
        /// Acts only when the configuration flags are None (DHCP off). A Static interface copies
        /// IP, mask, gateway and DNS from the status. DhcpPending copies only gateway and DNS. Any
        /// other state logs and leaves the configuration as is. EthernetPortStatus is used without
        /// a check because the caller has just set it.
        /// </summary>
        private void UpdateEthernetConfigFromStatus()
        {
            if (_ethernetPortConfig != null)
            {
                if (_ethernetPortConfig.Flags.State == EthernetPortFlags.None) // DHCP off
                {
                    switch (EthernetPortStatus.InterfaceStatus)
                    {
                        case IPInterfaceStatusType.Static:
                            _ethernetPortConfig.IPAddress = EthernetPortStatus.IPAddress;
                            _ethernetPortConfig.Mask = EthernetPortStatus.Mask;
                            _ethernetPortConfig.GatewayIPAddress = EthernetPortStatus.DefaultGateway;
                            _ethernetPortConfig.DnsServerIPAddress = GetActiveDNS(EthernetPortStatus);

                            break;
                        case IPInterfaceStatusType.DhcpPending:
                            // wait for interface to become Up, in between we assume configuration did not change
                            _ethernetPortConfig.GatewayIPAddress = EthernetPortStatus.DefaultGateway;
                            _ethernetPortConfig.DnsServerIPAddress = GetActiveDNS(EthernetPortStatus);
                            break;

                        default:
                            NetLogger.LogMessage(String.Format("Ethernet interface status is {0}, avoiding overwriting configuration ( IP={1}, Mask={2}, Gateway: {3})",
                                EthernetPortStatus.InterfaceStatus, EthernetPortStatus.IPAddress, EthernetPortStatus.Mask, EthernetPortStatus.DefaultGateway));
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same rules as UpdateEthernetConfigFromStatus, to the second port.
        /// </summary>
        private void UpdateEthernet2ConfigFromStatus()
        {
            if (_ethernetPort2Config != null)
            {
                if (_ethernetPort2Config.Flags.State == EthernetPortFlags.None) // DHCP off
                {
                    switch (EthernetPort2Status.InterfaceStatus)
                    {
                        case IPInterfaceStatusType.Static:
                            _ethernetPort2Config.IPAddress = EthernetPort2Status.IPAddress;
                            _ethernetPort2Config.Mask = EthernetPort2Status.Mask;
                            _ethernetPort2Config.GatewayIPAddress = EthernetPort2Status.DefaultGateway;
                            _ethernetPort2Config.DnsServerIPAddress = GetActiveDNS(EthernetPort2Status);

                            break;
                        case IPInterfaceStatusType.DhcpPending:
                            // wait for interface to become Up, in between we assume configuration did not change
                            _ethernetPort2Config.GatewayIPAddress = EthernetPort2Status.DefaultGateway;
                            _ethernetPort2Config.DnsServerIPAddress = GetActiveDNS(EthernetPort2Status);
                            break;

                        default:
                            NetLogger.LogMessage(String.Format("Ethernet 2 interface status is {0}, avoiding overwriting configuration ( IP={1}, Mask={2}, Gateway: {3})",
                                EthernetPort2Status.InterfaceStatus, EthernetPort2Status.IPAddress, EthernetPort2Status.Mask, EthernetPort2Status.DefaultGateway));
                            break;
                    }
                }
            }
        }

        private IPAddress GetActiveDNS(EthernetPortStatus ethernetPort)
        {
            var usedDNS = ethernetPort.DomainNameServer3;
            if (usedDNS.ToString() == "0.0.0.0")
            {
                usedDNS = ethernetPort.DomainNameServer2;
                if (usedDNS.ToString() == "0.0.0.0")    
                {
                    usedDNS = ethernetPort.DomainNameServer1;
                }
            }

            return usedDNS;
        }

        /// <summary>
        /// Central store for configuration replies. Single-instance types replace their field and
        /// set their *Received flag, which FetchSingleConfiguration loops on. Keyed types overwrite
        /// the entry for their LogicalId, so a repeated reply replaces rather than duplicates.
        /// Users are appended. Device, input and output configurations are also passed on to
        /// DeviceConfigService.
        /// </summary>
        private void OnDeviceConfigurationReceived(MessageDataConfigurationBase configMsg)
        {
            switch (configMsg.DataType)
            {
                case SerializedDataType.ControllerConfiguration:
                    var ctrlCfg = configMsg as ControllerConfiguration;
                    
                    bool wifiBitChanged = false;
                    // The WiFi comparison needs both an earlier reply and a cached configuration.
                    // EnableWiFi going from false to true raises OnWifiEnabled with true.
                    if (_ctrlConfigReceived && _controllerConfig != null)
                    {
                        if (ctrlCfg.EnableWiFi != _controllerConfig.EnableWiFi)
                        {
                            wifiBitChanged = true;
                        }
                    }

                    _controllerConfig = ctrlCfg;
                    _ctrlConfigReceived = true;

                    if (wifiBitChanged)
                    {
                        OnWifiEnabled?.Invoke(this, ctrlCfg.EnableWiFi);
                    }
                    break;

                case SerializedDataType.ArcConfiguration:
                    var arcCfg = configMsg as ArcConfiguration;
                    _arcConfig [arcCfg.LogicalId] = arcCfg;
                    break;

                case SerializedDataType.AreaConfiguration:
                    var areaCfg = configMsg as AreaConfiguration;
                    _areaConfig [areaCfg.LogicalId] = areaCfg;
                    break;

                case SerializedDataType.CalendarConfiguration:
                    _calendarConfig = configMsg as CalendarConfiguration;
                    break;
                case SerializedDataType.ControllerArcConfiguration:
                     _ctrlArcConfig = configMsg as ControllerArcConfiguration;
                    _ctrlArcConfigReceived = true;
                    break;
                case SerializedDataType.ControllerEthernetPortConfiguration:
                    _ethernetPortConfig = configMsg as ControllerEthernetPortConfiguration;
                    _ethernetConfigReceived = true;
                    break;
                case SerializedDataType.ControllerEthernetPort2Configuration:
                    _ethernetPort2Config = configMsg as ControllerEthernetPort2Configuration;
                    _ethernet2ConfigReceived = true;
                    break;
                case SerializedDataType.ControllerGprsPortConfiguration:
                    _gprsPortConfig = configMsg as ControllerGprsPortConfiguration;
                    _gprsPortConfigReceived = true;
                    break;
                case SerializedDataType.ControllerSerialPortConfiguration:
                    _serialPortConfig = configMsg as ControllerSerialPortConfiguration;
                    _serialPortConfigReceived = true;
                    break;
                case SerializedDataType.ControllerWiFiPortConfiguration:
                    NetLogger.LogMessage("S1000Controller::OnDeviceConfigurationReceived( ControllerWiFiPortConfiguration)");
                    _wifiPortConfig = configMsg as ControllerWiFiPortConfiguration;
                    _wifiPortReceived = true;
                    OnWifiCfgUpdated?.Invoke(this, _wifiPortConfig);
                    break;
                case SerializedDataType.DeviceConfiguration:
                    var devCfg = configMsg as DeviceConfiguration;
                    _deviceConfig [devCfg.LogicalId] = devCfg;

                    DeviceConfigService.Instance.OnConfigReceived(devCfg);
                    break;

                case SerializedDataType.DoorConfiguration:
                    var doorCfg = configMsg as DoorConfiguration;
                    _doorConfig [doorCfg.LogicalId] = doorCfg;
                    break;

                case SerializedDataType.InputConfiguration:
                    var inputCfg = configMsg as InputConfiguration;
                    _inputConfig [inputCfg.LogicalId] = inputCfg;

                    DeviceConfigService.Instance.OnConfigReceived(inputCfg);
                    break;

                case SerializedDataType.MacroConfiguration:
                    _macroConfig = configMsg as MacroConfiguration;
                    break;

                case SerializedDataType.OutputConfiguration:
                    var outputCfg = configMsg as OutputConfiguration;
                    _outputConfig [outputCfg.LogicalId] = outputCfg;

                    DeviceConfigService.Instance.OnConfigReceived(outputCfg);
                    break;

                case SerializedDataType.ReaderConfiguration:
                    var readerCfg = configMsg as ReaderConfiguration;
                    _readerConfig [readerCfg.LogicalId] = readerCfg;
                    break;

                case SerializedDataType.TimeScheduleConfiguration:
                    _timeScheduleConfig = configMsg as TimeScheduleConfiguration;
                    break;

                case SerializedDataType.UserConfiguration:
                    // Appended rather than keyed; FetchConfiguration clears the list before
                    // requesting users.
                    _userConfig.Add(configMsg as UserConfiguration);
                    break;

                default:
                    NetLogger.LogMessage(String.Format("S1000Controller::OnDeviceConfigurationReceived(). Unexpected configuration received: {0}", configMsg.DataType));
                    break;
            }
        }

        /// <summary>
        /// Workaround for error in Jalvemex firmware. In version V1324TSL and below it always indicates that temperature status was failed.
        /// </summary>
        private void FixTemperatureFlags()
        {
            if (TemperatureStatus != null)
            {
                foreach (var temp in TemperatureStatus.Temperature)
                {
                    switch (temp.Location)
                    {
                        case TemperatureLocationType.OnBoard:
                            if (temp.TemperatureValue > (GetTemperatureUpperBound(TemperatureLocationType.OnBoard) + S1000Controller.TemperatureMaxRange))
                            {
                                temp.TemperatureFailed = true;
                            }
                            break;

                        case TemperatureLocationType.Cpu:
                            if (temp.TemperatureValue > (GetTemperatureUpperBound(TemperatureLocationType.Cpu) + S1000Controller.TemperatureMaxRange))
                            {
                                temp.TemperatureFailed = true;
                            }
                            break;

                        case TemperatureLocationType.External:
                            if (temp.TemperatureValue > (GetTemperatureUpperBound(TemperatureLocationType.External) + S1000Controller.TemperatureMaxRange))
                            {
                                temp.TemperatureFailed = true;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        #region Write methods

        /// <summary>
        /// Writes the first port's settings to the device and, on success, copies them into the
        /// cached configuration. A blank or whitespace field falls back to the current status
        /// value, and a blank DNS falls back to DomainNameServer1 rather than GetActiveDNS. The
        /// cached configuration, and EthernetPortStatus for any fallback, must exist when the write
        /// succeeds.
        /// </summary>
        public async Task<bool> SaveEthernetConfig(string ipAdress, string subNetMask, string gateWayIP, string dnsServerIP,
            EthernetPortFlags dhcpFlags)
        {
            var result = false;

            if (_device != null)
            {
                result = await _device.SetEthernetConfiguration(ipAdress, subNetMask, gateWayIP, dnsServerIP, dhcpFlags);
                if (result)
                {
                    if (!String.IsNullOrEmpty(ipAdress) &&
                        !String.IsNullOrWhiteSpace(ipAdress))
                    {
                        _ethernetPortConfig.IPAddress = IPAddress.Parse(ipAdress);
                    }
                    else
                    {
                        _ethernetPortConfig.IPAddress = EthernetPortStatus.IPAddress;
                    }

                    if (!String.IsNullOrEmpty(subNetMask) &&
                        !String.IsNullOrWhiteSpace(subNetMask))
                    {
                        _ethernetPortConfig.Mask = IPAddress.Parse(subNetMask);
                    }
                    else
                    {
                        _ethernetPortConfig.Mask = EthernetPortStatus.Mask;
                    }

                    if (!String.IsNullOrEmpty(gateWayIP) &&
                        !String.IsNullOrWhiteSpace(gateWayIP))
                    {
                        _ethernetPortConfig.GatewayIPAddress = IPAddress.Parse(gateWayIP);
                    }
                    else
                    {
                        _ethernetPortConfig.GatewayIPAddress = EthernetPortStatus.DefaultGateway;
                    }

                    if ((!String.IsNullOrEmpty(dnsServerIP) &&
                         !String.IsNullOrWhiteSpace(dnsServerIP)))
                    {
                        _ethernetPortConfig.DnsServerIPAddress = IPAddress.Parse(dnsServerIP);
                    }
                    else
                    {
                        _ethernetPortConfig.DnsServerIPAddress = EthernetPortStatus.DomainNameServer1;
                    }

                    // Flags are replaced as a whole, so no earlier DHCP bit remains.
                    _ethernetPortConfig.Flags.Clear();
                    _ethernetPortConfig.Flags.Set(dhcpFlags);
                }
            }

            return result;
        }

        /// <summary>
        /// Works like SaveEthernetConfig for the second port, using EthernetPort2Status for the
        /// fallbacks.
        /// </summary>
        public async Task<bool> SaveEthernet2Config(string ipAdress, string subNetMask, string gateWayIP, string dnsServerIP,
            EthernetPortFlags dhcpFlags)
        {
            var result = false;

            if (_device != null)
            {
                result = await _device.SetEthernet2Configuration(ipAdress, subNetMask, gateWayIP, dnsServerIP, dhcpFlags);
                if (result)
                {
                    if (!String.IsNullOrEmpty(ipAdress) &&
                        !String.IsNullOrWhiteSpace(ipAdress))
                    {
                        _ethernetPort2Config.IPAddress = IPAddress.Parse(ipAdress);
                    }
                    else
                    {
                        _ethernetPort2Config.IPAddress = EthernetPort2Status.IPAddress;
                    }

                    if (!String.IsNullOrEmpty(subNetMask) &&
                        !String.IsNullOrWhiteSpace(subNetMask))
                    {
                        _ethernetPort2Config.Mask = IPAddress.Parse(subNetMask);
                    }
                    else
                    {
                        _ethernetPort2Config.Mask = EthernetPort2Status.Mask;
                    }

                    if (!String.IsNullOrEmpty(gateWayIP) &&
                        !String.IsNullOrWhiteSpace(gateWayIP))
                    {
                        _ethernetPort2Config.GatewayIPAddress = IPAddress.Parse(gateWayIP);
                    }
                    else
                    {
                        _ethernetPort2Config.GatewayIPAddress = EthernetPort2Status.DefaultGateway;
                    }

                    if ((!String.IsNullOrEmpty(dnsServerIP) &&
                         !String.IsNullOrWhiteSpace(dnsServerIP)))
                    {
                        _ethernetPort2Config.DnsServerIPAddress = IPAddress.Parse(dnsServerIP);
                    }
                    else
                    {
                        _ethernetPort2Config.DnsServerIPAddress = EthernetPort2Status.DomainNameServer1;
                    }

                    _ethernetPort2Config.Flags.Clear();
                    _ethernetPort2Config.Flags.Set(dhcpFlags);
                }
            }

            return result;
        }


        /// <summary>
        /// On success, every GPRS field, primary and backup, is copied into the cached
        /// configuration exactly as passed, including empty strings. _gprsPortConfig must be cached
        /// by then.
        /// </summary>
        public async Task<bool> SaveGprsConfig(String apn, String userName, String pwd, string simPin, 
                                              String backupApn, String backupUserName, String backupPwd, String backupSimPin, bool backupSimEnabled,
                                              GprsPdpAuthenticationType pdpAuthType, GprsPdpAuthenticationType pdpBackupAuthType)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetGprsConfiguration(apn, userName, pwd, simPin, backupApn, backupUserName, backupPwd, backupSimPin, backupSimEnabled, pdpAuthType, pdpBackupAuthType);
                if (result)
                {
                    _gprsPortConfig.Apn = apn;
                    _gprsPortConfig.UserName = userName;
                    _gprsPortConfig.Password = pwd;
                    _gprsPortConfig.SimPin = simPin;

                    _gprsPortConfig.BackupApn = backupApn;
                    _gprsPortConfig.BackupUserName = backupUserName;
                    _gprsPortConfig.BackupPassword = backupPwd;
                    _gprsPortConfig.BackupSimPin = backupSimPin;
                    _gprsPortConfig.BackupSimEnabled = backupSimEnabled;
                    _gprsPortConfig.PdpAuthentication = pdpAuthType;
                    _gprsPortConfig.BackupPdpAuthentication = pdpBackupAuthType;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes two writes: the WiFi port settings, then a fresh ControllerConfiguration with only
        /// EnableWiFi assigned, false for Hotspot and true for any other function. The return value
        /// is that of the second write, so a failed second write reports false even though the WiFi
        /// cache was already updated.
        /// </summary>
        public async Task<bool> SaveWiFiConfig(WiFiFunctionType wiFiFunctionType, String ssidName, String pwd, WiFiSecurityType securityType, JalvemexWiFiRegionType regionType, WiFiHiddenType hiddenType)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetWiFiConfiguration(wiFiFunctionType, ssidName, pwd, securityType, regionType, hiddenType);
                if (result)
                {
                    if (_wifiPortConfig != null)
                    {
                        _wifiPortConfig.Function = wiFiFunctionType;
                        _wifiPortConfig.SSIDName = ssidName;
                        _wifiPortConfig.Password = pwd;
                        _wifiPortConfig.Security = securityType;
                        _wifiPortConfig.Region = regionType;
                        _wifiPortConfig.Hidden = hiddenType;
                    }
                    // Set enable/Disable flag back to controller
                    var ctrlCfg = new ControllerConfiguration();
                    ctrlCfg.EnableWiFi = (wiFiFunctionType == WiFiFunctionType.Hotspot) ? false : true;
                    result = await _device.SetControllerConfiguration(ctrlCfg);
                    if (result && _controllerConfig != null)
                    {
                        _controllerConfig.EnableWiFi = ctrlCfg.EnableWiFi;
                    }
                }
            }

            return result;
        }

        public async Task<bool> SaveArcConfig(UInt16 logicalId, UInt16 portNumber, string address, ArcTable table,
            ArcProtocolType arcProtocol, ArcTransportLayerType layerType, ArcTypeIdentifier typeIdentifier,
            bool primary)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetArcConfiguration(logicalId, portNumber, address, table, arcProtocol, layerType, typeIdentifier,
                    primary);
               if (result)
               {
                   // Only an already cached entry is updated; a new logical id stays absent until
                   // configuration is fetched again.
                   var arcCfg = _arcConfig.ContainsKey(logicalId) ? _arcConfig[logicalId] : null;
                   if (arcCfg != null)
                   {
                       arcCfg.PortNumber = portNumber;
                       arcCfg.Address = address;
                       arcCfg.Table = table;
                       arcCfg.Protocol = arcProtocol;
                       arcCfg.TransportLayer = layerType;
                       arcCfg.TypeIdentifier = typeIdentifier;
                       arcCfg.IsPrimary = primary;
                   }
               }
            }

            return result;
        }

        /// <summary>
        /// Writes the fields of arcCfg under targetId. The cache under targetId is updated only if
        /// an entry already exists there.
        /// </summary>
        public async Task<bool> SaveArcConfigToNewEntry(ushort targetId, ArcConfiguration arcCfg)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetArcConfiguration(targetId, arcCfg.PortNumber, arcCfg.Address, arcCfg.Table, arcCfg.Protocol, arcCfg.TransportLayer, arcCfg.TypeIdentifier,
                    arcCfg.IsPrimary);
                if (result)
                {
                    var ctrlArcCfg = _arcConfig.ContainsKey(targetId) ? _arcConfig[targetId] : null;
                    if (ctrlArcCfg != null)
                    {
                        ctrlArcCfg.PortNumber = arcCfg.PortNumber;
                        ctrlArcCfg.Address = arcCfg.Address;
                        ctrlArcCfg.Table = arcCfg.Table;
                        ctrlArcCfg.Protocol = arcCfg.Protocol;
                        ctrlArcCfg.TransportLayer = arcCfg.TransportLayer;
                        ctrlArcCfg.TypeIdentifier = arcCfg.TypeIdentifier;
                        ctrlArcCfg.IsPrimary = arcCfg.IsPrimary;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces the cached reference with the object sent, so the caller's object becomes the
        /// cache and later edits to it affect the cache.
        /// </summary>
        public async Task<bool> SaveControllerConfig(ControllerConfiguration ctrlConfig)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetControllerConfiguration(ctrlConfig);
                if (result)
                {
                    _controllerConfig = ctrlConfig;
                }
            }

            return result;
        }
        /// <summary>
        /// Temporary hack so that granular changes don't cause overwrite.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveControllerConfig()
        {
            var result = false;
            if (_device != null)
            {
                // Resends the cached object as it stands, so in-place edits made through
                // ControllerConfiguration reach the device. Nothing cached changes here.
                result = await _device.SetControllerConfiguration(_controllerConfig);
            }

            return result;
        }

        /// <summary>
        /// Sets controller name
        /// </summary>
        /// <param name="name">Maximum string length is 31</param>
        /// <returns></returns>
        public async Task<bool> SetControllerName(string name)
        {
            var result = false;
            if (_device != null)
            {
                // Sends a new ControllerConfiguration with only the name assigned. On success it
                // patches the cached object and the name stored in the app settings.
                var ctrlConfig = new ControllerConfiguration();
                ctrlConfig.Name = name;
                result = await _device.SetControllerConfiguration(ctrlConfig);
                if (result)
                {
                    _controllerConfig.Name = name;
                    UpdateCachedDeviceConfig();
                }
            }

            return result;
        }

        public async Task<bool> SaveTime(DateTime utc, short timeZoneOffset)
        {
            var result = false;
            if (_device != null)
            {
                result = await _device.SetTime(utc, timeZoneOffset);
                if (result)
                {
                    // Only the offset is cached; the UTC time itself is not stored.
                    _controllerConfig.UtcOffset = timeZoneOffset;
                }
            }

            return result;
        }

        public async Task<bool> SaveGPSLocation(float lat, float lng)
        {
            var result = false;
            if (_device != null)
            {
                // Like SetControllerName, sends only latitude and longitude in a fresh
                // configuration object and patches the cache on success.
                var ctrlConfig = new ControllerConfiguration();
                ctrlConfig.Latitude = lat;
                ctrlConfig.Longitude = lng;
                result = await _device.SetControllerConfiguration(ctrlConfig);
                if (result)
                {
                    _controllerConfig.Latitude = lat;
                    _controllerConfig.Longitude = lng;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one bulk-data transfer. It prepares with a new download id, then loops on
        /// _eventBulkData, which OnDeviceEventReceived completes with each request, failure or
        /// success event for that id. A request event sends the chunk at the requested offset and
        /// size and reports progress. Failure or success ends the loop; a Wait that returns false
        /// ends it as a timeout, or as Cancelled after a cancel.
        /// </summary>
        public async Task<FirmwareDownloadError> UpdateFirmware(FirmwareInfo firmwareInfo)
        {
            if (FirmwareUpdateInProgress != null)
            {
                // A second call while a transfer is running returns at once, without touching that
                // transfer.
                return FirmwareDownloadError.HardwareBusyError;
            }

            FirmwareUpdateInProgress = firmwareInfo;
            // Clears any earlier cancel so that the loop below is not stopped before it starts.
            _cancelCurrentOperation = false;
            NetLogger.LogMessage(String.Format("S1000Controller::UpdateFirmware() -> version: {0} -> ENTER", firmwareInfo.GetVersion));
            var fwError = FirmwareDownloadError.NoError;
            if (_device != null)
            {
                // we assume driver can handle only one active request for firmware update, second request
                // IPhone driver simply overwrote data and disrupted firmware upgrade process.
                // it is not crucial if firmware initiation request is lost. 
                _eventBulkData.Reset();
                NetLogger.LogMessage(String.Format("S1000Controller::UpdateFirmware() -> FirmwareUpdatePrepare"));
                if (await _device.FirmwareUpdatePrepare(NextDownloadId, firmwareInfo))
                {
                    var bCompleted = false;

                    while (!bCompleted && !_cancelCurrentOperation)
                    {
                        NetLogger.LogMessage("S1000Controller::UpdateFirmware() -> Waiting for BulkDataRequestEvent");
                        if (await _eventBulkData.Wait())
                        {
                            var eventBase = _eventBulkData.ConfigurationResponseEvent;
                            // The semaphore is reset before acting on the event, so the device's
                            // next request can be captured while this chunk is being sent.
                            _eventBulkData.Reset();

                            switch (eventBase.DataType)
                            {
                                case SerializedDataType.BulkDataRequestEvent:
                                    var bulkDataRequest = eventBase as BulkDataRequestEvent;
                                    if (await _device.FirmwareUpdateSendNextChunk(CurrentDownloadId, firmwareInfo.BinaryFile, bulkDataRequest.Offset, bulkDataRequest.RequestedPacketSize))
                                    {
                                        // Progress is the offset as a whole percentage of the file
                                        // length: offset 5120 of a 20480-long file gives 25.
                                        var newProgress = (int)(((bulkDataRequest.Offset * 100) / firmwareInfo.BinaryFile.Length));
                                        OnFirmwareUpdateProgress?.Invoke(this, newProgress);
                                        if (FirmwareUpdateInProgress != null)
                                        {
                                            FirmwareUpdateInProgress.Progress = newProgress;
                                        }
                                    }
                                    break;
                                case SerializedDataType.BulkDataRequestFailedEvent:
                                    var bulkDataRequestFailed = eventBase as BulkDataRequestFailedEvent;
                                    fwError = bulkDataRequestFailed.Error;
                                    NetLogger.LogMessage(String.Format("S1000Controller::UpdateFirmware() -> ERROR: {0}", fwError));
                                    bCompleted = true;
                                    break;
                                case SerializedDataType.BulkDataRequestSuccessEvent:
                                    NetLogger.LogMessage("S1000Controller::UpdateFirmware() -> FIRMWARE UPDATED!");
                                    bCompleted = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            NetLogger.LogMessage("S1000Controller::UpdateFirmware() -> BulkDataRequestEvent - no event got!");
                            if (!_cancelCurrentOperation)
                            {
                                fwError = FirmwareDownloadError.TimeoutError;
                            }
                            else
                            {
                                fwError = FirmwareDownloadError.Cancelled;
                            }
                            bCompleted = true;
                        }
                    }
                }
                else
                {
                    fwError = FirmwareDownloadError.HardwareBusyError;
                    // When prepare fails, a failure event already captured by the semaphore gives
                    // a more specific error than HardwareBusyError.
                    if (_eventBulkData != null && _eventBulkData.ConfigurationResponseEvent is BulkDataRequestFailedEvent)
                    {
                        var msgReq = _eventBulkData.ConfigurationResponseEvent as BulkDataRequestFailedEvent;
                        fwError = msgReq.Error;
                    }
                }

            }

            // Cleared on every path once the busy check has passed, which also re-enables status
            // polling.
            FirmwareUpdateInProgress = null;

            NetLogger.LogMessage(String.Format("S1000Controller::UpdateFirmware() -> version: {0}, canceled: {1}, result: {2} -> EXIT",
                firmwareInfo.GetVersion, _cancelCurrentOperation, fwError));

            return fwError;
        }
        /// <summary>
        /// Exercises progress listeners without a device: 100 steps of 400 ms, about 40 seconds,
        /// raising 1 to 100 unless cancelled. It does not set FirmwareUpdateInProgress.
        /// </summary>
        public async Task<FirmwareDownloadError> SimulateUpdateFirmware(FirmwareInfo firmwareInfo)
        {
            NetLogger.LogMessage(String.Format("S1000Controller::SimulateUpdateFirmware() -> version: {0} -> ENTER", firmwareInfo.GetVersion));
            _cancelCurrentOperation = false;
            var fwError = FirmwareDownloadError.NoError;
            var nPercent = 0;
            while (nPercent < 100 && !_cancelCurrentOperation)
            {

                NetLogger.LogMessage("S1000Controller::SimulateUpdateFirmware() -> Simulate Waiting for BulkDataRequestEvent");
                await System.Threading.Tasks.Task.Delay(400);

                nPercent++;
                OnFirmwareUpdateProgress?.Invoke(this, nPercent);
            }

            NetLogger.LogMessage(String.Format("S1000Controller::SimulateUpdateFirmware() -> version: {0}, canceled: {1}, result: {2} -> EXIT",
                firmwareInfo.GetVersion, _cancelCurrentOperation, fwError));

            return fwError;
        }

        public event EventHandler<int> OnFirmwareUpdateProgress;
        #endregion

        /// <summary>
        /// Completes the waiter registered under each changed node's logical id with that node.
        /// TrySetResult ignores a waiter that is already completed, such as one that
        /// FetchStatusAsync has timed out.
        /// </summary>
        private void UpdateStatusAwaiters(List<int> indices)
        {
            foreach (var index in indices)
            {
                var node = _cards.Nodes[index];
                var logicalId = node.LogicalId;
                if (_awaitingStatuses.ContainsKey(logicalId))
                {
                    TaskCompletionSource<DeviceNode> subscriber = null;
                    _awaitingStatuses.TryGetValue(logicalId, out subscriber);
                    if (subscriber != null)
                    {
                        subscriber.TrySetResult(node);
                        NetLogger.LogMessage($"S1000Controller::UpdateStatusAwaiters() -> Fetched status, logical id: {node.LogicalId}, node type: {node.NodeType.ToString()}");
                    }
                }
            }
        }
        /// <summary>
        /// Returns the node for one status request, or null. Waiters are keyed only by logical id,
        /// so a second caller for the same id awaits the first caller's result, even for another
        /// node type. It tries up to three requests through FetchStatus, waits at most 5000 ms for
        /// UpdateStatusAwaiters, then removes the entry. Unsupported node types fail all three
        /// requests and give null.
        /// </summary>
        public async Task<DeviceNode> FetchStatusAsync(DeviceNodeType nodeType, UInt16 logicalId)
        {
            // An entry here means a request for this id is already in flight; this caller shares
            // its result instead of sending another.
            if (_awaitingStatuses.ContainsKey(logicalId))
            {
                var t = await _awaitingStatuses[logicalId].Task;
            
                return t;
            }
            // add handler
            _awaitingStatuses[logicalId] = new TaskCompletionSource<DeviceNode>();

            var retryCount = 3;
            var getStatusSuccessful = false;
            while (!getStatusSuccessful &&
                    retryCount-- > 0 &&
                    _device != null &&
                    !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                getStatusSuccessful = await FetchStatus(nodeType, logicalId);
                if (!getStatusSuccessful)
                {
                    if (retryCount != 0)
                    {
                        NetLogger.LogMessage($"S1000Controller::FetchStatusAsync() -> retrying request for status: {nodeType.ToString()}, Id: {logicalId}");
                    }
                }
            }

            var taskToReturn = _awaitingStatuses[logicalId].Task;

            var statusReceived = false;
            if (getStatusSuccessful)
            {
                // initial and most radical fix for UI locking while waiting for the response
                var timeoutTask = Task.Delay(5000);
                // Takes whichever finishes first: the waiter completed by UpdateStatusAwaiters or
                // the 5000 ms delay, so a missing reply cannot keep the caller waiting
                // indefinitely.
                var resultTask = await Task.WhenAny(_awaitingStatuses[logicalId].Task, timeoutTask);
                statusReceived = resultTask == taskToReturn;
            }
            if (!statusReceived)
            {
                // Completing with null on failure or timeout also releases any second caller
                // waiting on the same entry.
                _awaitingStatuses[logicalId].TrySetResult(null);
            }

            _awaitingStatuses.Remove(logicalId);
            return await taskToReturn;
        }
        /// <summary>
        /// Fills in missing input states within an event batch. The first event for an input takes
        /// the live node's state from _cards when that state is known. Later events for the same
        /// input with state Unknown inherit the previous event's state. For example, with events 10
        /// and 11 for input 3 and the second one Unknown, event 11 gets event 10's state. Inputs
        /// with no node in _cards are not tracked.
        /// </summary>
        private void UpdateEventState(DeviceNodeImpl node)
        {
            if (node.NodeType == DeviceNodeType.Input)
            {
                DeviceNodeImpl previousInputEvent;
                if (_previousEvents.ContainsKey(node.LogicalId))
                {
                    if (node.inputState == InputState.Unknown)
                    {
                        previousInputEvent = _previousEvents[node.LogicalId];
                        if (previousInputEvent != null)
                        {
                            node.inputState = previousInputEvent.inputState;
                        }
                    }
                    // The newest event becomes the reference for the next one, whatever its state.
                    _previousEvents[node.LogicalId] = node;
                }
                else
                {
                    var status = _cards.GetDeviceNode(DeviceNodeType.Input, node.LogicalId);
                    if (status != null)
                    {
                        var state = status.inputState;
                        if (state != InputState.Unknown)
                        {
                            node.inputState = state;
                        }
                        _previousEvents[node.LogicalId] = node;
                    }
                }
            }
        }
        /// <summary>
        /// Requests configuration id 0 of the given type up to retries times, pausing 64 ms between
        /// failures but not after the last one. With retries 3 and every attempt failing, that is
        /// three requests and two pauses. Success depends only on GetConfiguration's return value,
        /// not on a reply having reached the handler.
        /// </summary>
        public async Task<bool> GetConfigurationWithRetry(RequestConfigurationNodeType type, int retries = 3)
        {
            var retryCount = retries;
            bool success = false;

            while (!success &&
                    retryCount-- > 0 &&
                    _device != null &&
                    !_cancelCurrentOperation) // while no response and haven't exhausted retries
            {
                success = await _device?.GetConfiguration(0, type, false);
                if (!success)
                {
                    if (retryCount != 0)
                    {
                        NetLogger.LogMessage("S1000Controller::GetConfigurationWithRetry() -> retrying request for configuration: " + type.ToString());
                        await Task.Delay(64);
                    }
                }
            }
            if (!success)
            {
                NetLogger.LogMessage("S1000Controller::GetConfigurationWithRetry -> Unable to fetch configuration " + type.ToString());
            }

            return success;
        }

        /// <summary>
        /// Clears the cancel flag without starting anything, so later fetches and loops run again
        /// after a cancel.
        /// </summary>
        public void ResetCancelOperation()
        {
            _cancelCurrentOperation = false;
        }
        public void UpdateControllerFirmwareStatus(ControllerFirmwareStatus status)
        {
            // Ignored until Login has captured subscription info, and a null status changes
            // nothing.
            if (status == null || _deviceInfo == null)
            {
                return;
            }

            // Support for less than 1.1.3 devices:
            // Cold upgrade devices still send CurrentBank = 3, while OtherBank = 3 too. (normally they reverse each other);
            // which is confusing, and yields BankNumberUnavailable error not allowing commit new FW
            // updating missing info, giving a process a chance to continue
            //
            // Be carefull here coping this insanity: this method is certain being called from event, while actual device info 
            // could be about another controller. More proper check would be for serial number, not a type by itself
            _deviceInfo.CurrentBank = status.CurrentBank;
            _deviceInfo.OtherBank = status.OtherBank;
            _deviceInfo.FirmwareMajor = status.FirmwareMajor;
            _deviceInfo.FirmwareMinor = status.FirmwareMinor;
            _deviceInfo.Build = status.Build;
            _deviceInfo.OtherFirmwareMajor = status.OtherFirmwareMajor;
            _deviceInfo.OtherFirmwareMinor = status.OtherFirmwareMinor;
            _deviceInfo.OtherBuild = status.OtherBuild;

            NetLogger.LogMessage($"S1000Controller::UpdateControllerFirmwareStatus -> Current bank id: {CurrentBankNumber}, Current bank version: {CurrentBankVersion} " +
                $"Bank1: {Bank1Version}, Bank2: {Bank2Version}");

            OnControllerFirmwareStatusUpdated?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Compares the card configured in a slot with the card the domain status reports.
        /// Configured but not reported gives DeviceOffline; reported but not configured gives
        /// DeviceNotConfigured; different types give ConfigurationMismatch. When the types match,
        /// the slot's expansion node decides: Ok if online, DeviceOffline if not, and
        /// ConfigurationMismatch if its expansionSlot differs. An empty slot on both sides, or a
        /// slot outside 1 to 3, also gives ConfigurationMismatch.
        /// </summary>
        public BoardStatus ValidateExpansionBoard(int boardSlot)
        {
            var cardExpTypeModel = getConfiguredCardInExpansionSlot(boardSlot);

            var cardExpTypeReal = getActualCardInExpansionSlot(boardSlot);

            if ((cardExpTypeModel != ExpansionType.Unassigned) && (cardExpTypeReal == ExpansionType.Unassigned))
            {

                return (BoardStatus.DeviceOffline);

            }
            else if (cardExpTypeReal != ExpansionType.Unassigned)
            {
                if (cardExpTypeModel != cardExpTypeReal)
                {
                    if (cardExpTypeModel == ExpansionType.Unassigned)
                    {
                        return (BoardStatus.DeviceNotConfigured);
                    }
                    else
                    {
                        return (BoardStatus.ConfigurationMismatch);
                    }

                }
                else
                {
                    foreach (var node in _cards.Nodes)
                    {
                        // Only the first node of the slot's expansion type decides the outcome; a
                        // slot with no such node falls through to a mismatch.
                        if (node.NodeType == _slotNumberToExpansionTypeDictionary[boardSlot])
                        {
                            // check expansion pass

                            if (node.expansionSlot == cardExpTypeReal)
                            {
                                return ((node.Online) ? BoardStatus.Ok : BoardStatus.DeviceOffline);
                            }
                            else
                            {
                                return (BoardStatus.ConfigurationMismatch);
                            }
                        }
                    }
                    return (BoardStatus.ConfigurationMismatch);
                }
            }
            return (BoardStatus.ConfigurationMismatch);
        }
        /// <summary>
        /// Reads the card type reported for a slot from DomainStatus.Expansions. Returns Unassigned
        /// when no domain status is cached, the slot is outside 1 to 3, or no entry has that slot
        /// number.
        /// </summary>
        public ExpansionType getActualCardInExpansionSlot(int boardSlot)
        {
            var cardType = ExpansionType.Unassigned;

            if (DomainStatus != null && DomainStatus.Expansions != null && boardSlot >= 1 && boardSlot <= 3)
            {
                foreach (var expPair in DomainStatus.Expansions)
                {
                    if (boardSlot == expPair.SlotNumber)
                    {
                        cardType = expPair.Type;
                        break;
                    }
                }
            }

            return cardType;
        }
        /// <summary>
        /// The configured type comes from _extensions, which BuildNodes builds, so it is Unassigned
        /// until configuration has been fetched.
        /// </summary>
        public ExpansionType getConfiguredCardInExpansionSlot(int boardSlot)
        {
            if (boardSlot >= 1 && boardSlot <= 3)
            {
                var foundExtensionCard = FindExtensionCard(_slotNumberToExpansionTypeDictionary[boardSlot]);
                if (foundExtensionCard == null)
                    return (ExpansionType.Unassigned);
                return foundExtensionCard.ExpansionCardType;
            }
            return ExpansionType.Unassigned;
        }
        /// <summary>
        /// Writes the controller's display name into MobileSettings.Instance.Devices under the
        /// Bluetooth address, creating the dictionary when none exists and assigning it back.
        /// Nothing is written without a device or an address.
        /// </summary>
        private void UpdateCachedDeviceConfig()
        {
            if (_device == null ||
                String.IsNullOrEmpty(_device.Address))
            {
                return;
            }

            var devices = MobileSettings.Instance.Devices;
            if (devices == null)
            {
                devices = new Dictionary<string, DeviceInfo>();
            }

            var devInfo = new DeviceInfo();
            devInfo.Name = GetNameForDevice(S1000DeviceType.MainController);
            devices [_device.Address] = devInfo;
            MobileSettings.Instance.Devices = devices;
        }
        #region Event log fetching
        /// <summary>
        /// Fetches an explicit id range and rejects a start greater than the end before sending any
        /// request. Unlike FetchEvents, it does not clear _previousEvents, so input states can
        /// carry over from an earlier batch. Storage errors are logged and swallowed; once a device
        /// is present, only a cancel makes the result false.
        /// </summary>
        public async Task<bool> FetchEventsRangeAsync(ulong startEventId, ulong endEventId)
        {
            var result = false;

            NetLogger.LogMessage(String.Format("S1000Controller::FetchEventsRangeAsync({0}, {1}) -> ENTER", startEventId, endEventId));

            // assert
            if (_device == null)
            {
                return result;
            }

            if (startEventId > endEventId)
            {
                NetLogger.LogMessage(String.Format("S1000Controller::FetchEventsRangeAsync({0}, {1}) -> EXIT: start > end", startEventId, endEventId));
                return result;
            }

            var sw = Stopwatch.StartNew();
            
            try
            {
                var events = await _device?.GetEvents(startEventId, endEventId);
                var firstEventID = (ulong)0;
                var lastEventID = (ulong)0;

                if (events.Count > 0)
                {
                    // Because the reply is sorted by id, these are the lowest and highest ids
                    // received; they are used only for logging.
                    firstEventID = events.ElementAt(0).Value.EventId;
                    lastEventID = events.ElementAt(events.Count-1).Value.EventId;
                }
                NetLogger.LogMessage(String.Format("S1000Controller::FetchEventsRangeAsync({0}, {1}) -> received {2} events! ([{3} - {4}])", startEventId, endEventId, events.Count, firstEventID, lastEventID));

                if (events.Count > 0)
                {
                    await AddEventsToDatabase(events);
                    OnEventsUpdated?.Invoke(this, new EventArgs());
                    var lastIndex = events.Count - 1;
                    NetLogger.LogMessage(String.Format("S1000Controller::FetchEventsRangeAsync({0}, {1}) -> startId: {2}, endId: {3}",
                        startEventId, endEventId, events.Keys.ElementAt(0), events.Keys.ElementAt(lastIndex)));
                }
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage($"S1000Controller::FetchEventsRangeAsync({startEventId}, {endEventId}) - EXCEPTION -> {ex.Message}");
            }
            sw.Stop();

            NetLogger.LogMessage($"S1000Controller::FetchEventsRangeAsync({startEventId}, {endEventId}) - PERFORMANCE: Fetch events range -> {sw.ElapsedMilliseconds}ms");

            if (_cancelCurrentOperation)
            {
                NetLogger.LogMessage("S1000Controller::FetchEventsRangeAsync({startEventId}, {endEventId}) -> EXIT: OPERATION CANCELED!");
                return false;
            }

            NetLogger.LogMessage(String.Format("S1000Controller::FetchEventsRangeAsync({0}, {1}) -> EXIT", startEventId, endEventId));

            return true;
        }
        #endregion
        #region Diagnostics test
        protected void DiagnoseIPSettings()
        {
            
        }
        #endregion
        #region Putty log
        /// <summary>
        /// Returns a new list in ascending EventId order. Clearing the stored records later does
        /// not empty a list already returned, though the trace objects themselves are shared.
        /// </summary>
        public List<PuttyLogTraceEvent> GetPuttyLogs()
        {
            var putLogTraceList = new List<PuttyLogTraceEvent>();

            foreach(var putLog in _puttyLogRecords)
            {
                putLogTraceList.Add(putLog.Value);
            }

            return putLogTraceList;
        }

        /// <summary>
        /// Refused while a network test runs, because the test switches the putty log itself. When
        /// switching on, a timer of secondsToWork * 1000 ms is created, so 30 seconds gives 30000.
        /// Switching off stops an existing timer.
        /// </summary>
        public async Task<bool> TurnPuttyLog(bool on, UInt32 flags, UInt32 secondsToWork = 0)
        {
            bool bSuccess = false;
            if (!_networkTestIsOngoing)
            {
                bSuccess = await TurnPuttyLogPrivate(on, flags, secondsToWork);
                if (bSuccess)
                {
                    if (on)
                    {
                        _puttyAutoStopTimer = AppCore.Instance.Application.Utils.CreateTimer((double)secondsToWork * 1000);

                        _puttyAutoStopTimerHandler = new CoreEventHandler<DateTime>(
                            (handler) =>
                            {
                                _puttyAutoStopTimer.OnTimerElapsed += handler;
                            },
                            (args) => OnPuttyAutoStopTimerElapsed(args)
                        );
                        // start timer
                        _puttyAutoStopTimer.Start();
                    }
                    else
                    {
                        if (_puttyAutoStopTimer != null)
                        {
                            _puttyAutoStopTimer.Stop();
                        }
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Sends the on/off request and updates local state only if the device accepts it.
        /// Switching on records flags, duration and start time, which InitiateNetworkTest uses to
        /// work out what to restore.
        /// </summary>
        private async Task<bool> TurnPuttyLogPrivate(bool on, UInt32 flags, UInt32 secondsToWork = 0)
        {
           var result = await _device?.TurnPuttyLog(on, flags, secondsToWork);
            if (result)
            {
                _puttyLogIsOn = on;
                if (on)
                {
                    _puttyLogSavedFlags = flags;
                    _puttyLogSavedDuration = secondsToWork;
                    _puttyLogSavedStartTime = DateTime.Now;
                }

                OnPuttyLogTurned?.Invoke(this, _puttyLogIsOn);
            }

            return result;
        }

        private void ResetPuttyLogState()
        {
            _puttyLogSavedFlags = 0;
            _puttyLogSavedDuration = 0;
        }

        public void ClearPuttyLog()
        {
            _puttyLogRecords.Clear();
        }
        #endregion
        /// <summary>
        /// Runs only if the log is still on. It marks the log as off locally and raises
        /// OnPuttyLogTurned with false.
        /// </summary>
        private void OnPuttyAutoStopTimerElapsed(DateTime e)
        {
            if (_puttyLogIsOn)
            {
                _puttyLogIsOn = false;
                _puttyAutoStopTimer.Stop();

                OnPuttyLogTurned?.Invoke(this, false);
            }
        }
        #region NetworkTest
        /// <summary>
        /// During a network test, LineMon traces are offered to both test results, and cellular
        /// info traces to the mobile result.
        /// </summary>
        private void CheckPuttyLogForNetworkTestingMsg(PuttyLogTraceEvent logEvent)
        {
            if (_networkTestIsOngoing)
            {
                if (logEvent.Source == PuttyLogTraceEvent.PuttyLogSource.LineMon)
                {
                    if (_ethResult != null)
                    {
                        _ethResult.ApplyPuttyLogMessage(logEvent.MessageText);
                    }
                    if (_mobileResult != null)
                    {
                        _mobileResult.ApplyPuttyLogMessage(logEvent.MessageText);
                    }
                }

                if (logEvent.Source == PuttyLogTraceEvent.PuttyLogSource.Cellular && logEvent.MessageType == PuttyLogTraceEvent.PuttyLogMsgType.Info)
                {
                    if (_mobileResult != null)
                    {
                        if (_mobileResult.ApplyPuttyLogMessage(logEvent.MessageText)) // signals test complete.
                        {
                            _networkTestSIMCardThroughPuttyLogCrutchActive = false;
                            NetLogger.LogMessage($"CheckPuttyLogForNetworkTestingMsg - Event applied to GPRS tests. Sim card test result: {_mobileResult.SIMCardValid}");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Matches cellular info traces without regard to case. For example, "SIM|Sim not inserted"
        /// lowercases and splits into "sim" and "sim not inserted", which raises
        /// OnGPRSNotifySIMCardInserted with false. Any segments after the second one are ignored.
        /// </summary>
        private void CheckPuttyLogForSimCardMsg(PuttyLogTraceEvent logEvent)
        {
            if (logEvent.Source == PuttyLogTraceEvent.PuttyLogSource.Cellular && logEvent.MessageType == PuttyLogTraceEvent.PuttyLogMsgType.Info)
            {
                var splittedMsg = logEvent.MessageText.ToLower().Split('|');
                if (splittedMsg.Length>1 &&
                    splittedMsg[0].StartsWith("sim", StringComparison.Ordinal) &&
                    splittedMsg[1] == "sim not inserted")
                {
                    OnGPRSNotifySIMCardInserted?.Invoke(this, false);
                }
            }
        }
        /// <summary>
        /// Requests Ethernet status and waits up to 3300 ms on _eventNetworkTesting. The request is
        /// repeated only while sending it fails and no reply has come, at most four attempts with
        /// retries 3. A request that is sent but gets no reply ends after one wait. Only an
        /// EthernetPortStatus reply is applied; another status type or a timeout applies null.
        /// </summary>
        private async Task TestEthernetStatus()
        {
            var retries = 3;
            NetLogger.LogMessage($"InitiateNetworkTest - Requesting EthernetStatus -> ENTER");
            _eventNetworkTesting.Reset();

            Task<bool> waitingStatusTask;
            bool bStatusTaskResult;
            do
            {
                waitingStatusTask = _device?.GetStatus(RequestStatusNodeType.EthernetPortStatus, DeviceNode.DeviceLogicalID);
                bStatusTaskResult = await _eventNetworkTesting.WaitWithTimeout(3300);
            } while ((await waitingStatusTask == false) && (retries-- >0) && (bStatusTaskResult == false));

            if (bStatusTaskResult && _eventNetworkTesting.StatusResponse is EthernetPortStatus)
            {
                var ethPortStatus = _eventNetworkTesting.StatusResponse as EthernetPortStatus;
                _ethResult.ApplyEthernetStatus(ethPortStatus);
            }
            else
            {
                NetLogger.LogMessage($"InitiateNetworkTest - EthernetStatus - {(bStatusTaskResult ? "wrong status error" :"TimeOUT")}");
                _ethResult.ApplyEthernetStatus(null);
            }

            NetLogger.LogMessage($"InitiateNetworkTest - Requesting EthernetStatus -> EXIT");
        }
        /// <summary>
        /// Follows the same request-and-wait pattern as TestEthernetStatus, for GPRS status.
        /// </summary>
        private async Task TestGPRSStatus()
        {
            var retries = 3;
            NetLogger.LogMessage($"InitiateNetworkTest - Requesting GPRS Status -> ENTER");
            _eventNetworkTesting.Reset();
            Task<bool> waitingStatusTask;
            bool bStatusTaskResult;
            do
            {
                waitingStatusTask = _device?.GetStatus(RequestStatusNodeType.GprsPortStatus, DeviceNode.DeviceLogicalID);
                bStatusTaskResult = await _eventNetworkTesting.WaitWithTimeout(3300);
            } while ((await waitingStatusTask == false) && (retries-- >0) && (bStatusTaskResult == false));
             
            if (bStatusTaskResult && _eventNetworkTesting.StatusResponse is GprsPortStatus)
            {
                var gprsPortStatus = _eventNetworkTesting.StatusResponse as GprsPortStatus;
                _mobileResult.ApplyGPRSStatus(gprsPortStatus);
            }
            else
            {
                NetLogger.LogMessage($"InitiateNetworkTest - GPRSStatus - {(bStatusTaskResult ? "wrong status error" :"TimeOUT")}");
                _mobileResult.ApplyGPRSStatus(null);
            }

            NetLogger.LogMessage($"InitiateNetworkTest - Requesting GPRS Status -> EXIT");
        }
        /// <summary>
        /// Follows the same pattern for domain status with a 6000 ms wait, and applies the reply to
        /// both the Ethernet and the mobile result.
        /// </summary>
        private async Task TestMainStatus()
        {
            var retries = 3;
            NetLogger.LogMessage($"InitiateNetworkTest - Requesting domainStatus -> ENTER");

            _eventNetworkTesting.Reset();

            Task<bool> waitingStatusTask;
            bool bStatusTaskResult;
            do
            {
                waitingStatusTask = _device?.GetStatus(RequestStatusNodeType.ControllerDomainStatus, DeviceNode.DeviceLogicalID);
                bStatusTaskResult = await _eventNetworkTesting.WaitWithTimeout(6000);
            } while ((await waitingStatusTask == false) && (retries-- >0) && (bStatusTaskResult == false));
            
            if (bStatusTaskResult && _eventNetworkTesting.StatusResponse is ControllerDomainStatus)
            {
                var ctrlDomainStatus = _eventNetworkTesting.StatusResponse as ControllerDomainStatus;
                _ethResult.ApplyDomainStatus(ctrlDomainStatus);
                _mobileResult.ApplyDomainStatus(ctrlDomainStatus);
            }
            else
            {
                NetLogger.LogMessage($"InitiateNetworkTest - DomainStatus - {(bStatusTaskResult ? "wrong status error" :"TimeOUT")}");
                _ethResult.ApplyDomainStatus(null);
                _mobileResult.ApplyDomainStatus(null);
            }
            

            NetLogger.LogMessage($"InitiateNetworkTest - Requesting domainStatus -> EXIT");
        }

        public bool IsPuttyLogOn { get { return _puttyLogIsOn; } }

        /// <summary>
        /// Runs one network test at a time. It waits in 200 ms steps for a running FetchStatus to
        /// finish, and FetchStatus refuses to start meanwhile. It makes sure the putty log carries
        /// LineMon and Cellular traces, then runs the Ethernet, GPRS and domain status steps in
        /// that order, publishing results after each. Afterwards it restores or switches off the
        /// putty log, finalises both results and signals completion.
        /// </summary>
        public async Task InitiateNetworkTest()
        {
            NetLogger.LogMessage($"InitiateNetworkTest - Start. testIsOngoing ={_networkTestIsOngoing}");

            if (_networkTestIsOngoing)
            {
                return;
            }

            _networkTestIsOngoing = true;
            // A fresh completion source and cancellation source are created for each run;
            // CancelNetworkTest cancels the token and awaits the source.
            _networkTestCompletion = new TaskCompletionSource<bool>();
            _cancelTestToken = new CancellationTokenSource();
            _eventNetworkTesting.Reset();
            OnNetTestStarted?.Invoke(this, null);
            _ethResult= new EthernetTestResult();
            _mobileResult = new MobilenetTestResult();

            // will wait for current statuses update procedure to complete
            while(_statusesFetchingIsOngoing && !_cancelTestToken.IsCancellationRequested)
            {
                NetLogger.LogMessage($"InitiateNetworkTest - Awaiting for fetching status procedure to complete...");
                // Polls while FetchStatus is running; a cancelled token also ends the loop.
                await Task.Run(async ()=>
                {
                    await Task.Delay(200);
                }, _cancelTestToken.Token);
            }

            // Publishes the freshly created, still empty results before any step runs.
            OnEthernetTestingComplete?.Invoke(this, _ethResult);
            OnMobileNetTestingComplete?.Invoke(this, _mobileResult);
            var puttyFlagsToRestore = (UInt32)0;
            var puttyDurationToRestore = (UInt32)0;
            

            var needRestorePuttyLogs = false;
            // putty log in its dump mode won`t work with relation to timings we expect, so...
            if (_puttyLogIsOn)
            {
                // if our flags are not correct,
                if (((_puttyLogSavedFlags & (1u << (int)PuttyLogTraceEvent.PuttyLogSource.LineMon)) != (1u << (int)PuttyLogTraceEvent.PuttyLogSource.LineMon)) ||
                    ((_puttyLogSavedFlags & (1u << (int)PuttyLogTraceEvent.PuttyLogSource.Cellular)) != (1u << (int)PuttyLogTraceEvent.PuttyLogSource.Cellular)))
                {
                    // This branch runs when the saved flags lack the LineMon bit or the Cellular
                    // bit, each tested as 1 shifted by the source's enum value. If both bits are
                    // present, the current log is left running and nothing is restored.
                    puttyFlagsToRestore = _puttyLogSavedFlags;
                    // Remaining time of the user's putty session: 300 s saved with 120 s elapsed
                    // leaves 180 s to restore. Once the elapsed time passes the saved duration,
                    // the result is 0, which later means switching off instead.
                    var elapsedSeconds = (uint)(DateTime.Now - _puttyLogSavedStartTime).TotalSeconds;
                    puttyDurationToRestore = _puttyLogSavedDuration > elapsedSeconds ? _puttyLogSavedDuration - elapsedSeconds : 0;
                    needRestorePuttyLogs = true;
                    await TurnPuttyLogPrivate(true, (1u << (int)PuttyLogTraceEvent.PuttyLogSource.Cellular) | (1u << (int)PuttyLogTraceEvent.PuttyLogSource.LineMon), 0);
                }
            }
            else
            {
                // A log that was off is switched on for the test and switched off again
                // afterwards, because puttyFlagsToRestore stays 0.
                needRestorePuttyLogs = true;
                await TurnPuttyLogPrivate(true, (1u << (int)PuttyLogTraceEvent.PuttyLogSource.Cellular) | (1u << (int)PuttyLogTraceEvent.PuttyLogSource.LineMon), 0);
            }

            try
            {
                // Each step runs through Task.Run with the test token. If the token is cancelled
                // before a step starts, awaiting that step throws; the catch below logs it and the
                // remaining steps are skipped.
                await Task.Run(async () =>
                {
                    await TestEthernetStatus();
                }, _cancelTestToken.Token);

                OnEthernetTestingComplete?.Invoke(this, _ethResult);

                await Task.Run(async () =>
                {
                    await TestGPRSStatus();
                }, _cancelTestToken.Token);

                OnMobileNetTestingComplete?.Invoke(this, _mobileResult);

                if (_mobileResult.GPRSEnabled == TestStatus.Failed)
                {
                    _networkTestSIMCardThroughPuttyLogCrutchActive = false;
                }

                await Task.Run(async () =>
                {
                    await TestMainStatus();
                }, _cancelTestToken.Token);

                _eventNetworkTesting.Reset();
                OnEthernetTestingComplete?.Invoke(this, _ethResult);
                OnMobileNetTestingComplete?.Invoke(this, _mobileResult);
            }
            catch (Exception ex)
            {
                NetLogger.LogMessage("InitiateNetworkTest - Exception: "+ ex.Message);
            }

            // Restoring happens only if the log is still on. A restored session gets its original
            // flags and remaining seconds; otherwise the log is switched off.
            if (needRestorePuttyLogs && _puttyLogIsOn)
            {
                if (puttyFlagsToRestore != 0 && puttyDurationToRestore > 0)
                {
                    NetLogger.LogMessage("InitiateNetworkTest - restoring putty logs state");
                    await TurnPuttyLogPrivate(true, puttyFlagsToRestore, puttyDurationToRestore);
                }
                else
                {
                    NetLogger.LogMessage("InitiateNetworkTest - turning off putty logs");
                    await TurnPuttyLogPrivate(false, 0, 0);
                }
            }
            var numTimedOut = 0;

            // FinalizeTest returns a count of timed-out checks for each result; the two counts are
            // added for the log line.
            numTimedOut += _ethResult.FinalizeTest();
            OnEthernetTestingComplete?.Invoke(this, _ethResult);

            numTimedOut += _mobileResult.FinalizeTest();
            OnMobileNetTestingComplete?.Invoke(this, _mobileResult);

            OnNetTestCompleted?.Invoke(this, true);

            NetLogger.LogMessage($"InitiateNetworkTest - Finish: {numTimedOut} tests timed Out");

            // Cleared before the completion source is set, so CancelNetworkTest resumes with the
            // flag already off.
            _networkTestIsOngoing = false;
            _networkTestCompletion.TrySetResult(true);
        }
        /// <summary>
        /// Cancels the token, waits until InitiateNetworkTest has signalled completion, then raises
        /// OnNetTestCompleted with false. It does nothing when no test is running.
        /// </summary>
        public async Task CancelNetworkTest()
        {
            if (_networkTestIsOngoing)
            {
                _cancelTestToken?.Cancel();
                if (_networkTestCompletion != null)
                {
                    await _networkTestCompletion.Task;
                }
                _networkTestIsOngoing = false;
                OnNetTestCompleted?.Invoke(this, false);
            }
        }

        /// <summary>
        /// While set, it blocks FetchStatus and TurnPuttyLog and stops a second
        /// InitiateNetworkTest.
        /// </summary>
        private bool _networkTestIsOngoing;
        private bool _networkTestSIMCardThroughPuttyLogCrutchActive;

        private EthernetTestResult _ethResult;
        private MobilenetTestResult _mobileResult;
        #endregion
        #region putty log member variables
        private bool _puttyLogIsOn;
        /// <summary>
        /// Flags, duration and start time of the last putty log switched on; InitiateNetworkTest
        /// uses them to restore a user session.
        /// </summary>
        private UInt32 _puttyLogSavedFlags;
        private UInt32 _puttyLogSavedDuration;
        private DateTime _puttyLogSavedStartTime;
        #endregion
        #region ArcPath finders
        /// <summary>
        /// Scans ARC ids 1 to 10 in ascending order and returns the first entry whose Table is
        /// First, or null when none is cached.
        /// </summary>
        public ArcConfiguration GetArcPrimaryConfiguration()
        {
            ArcConfiguration result = null;
            for (var cfgIdx = 1; cfgIdx <= 10 ; ++cfgIdx)
            {
                if (_arcConfig.TryGetValue(cfgIdx, out result) 
                    &&
                    result.Table == ArcTable.First)
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the second entry with Table First in ascending id order. For example, if ids 2
        /// and 5 are both First, the entry at 5 is returned.
        /// </summary>
        public ArcConfiguration GetArcSecondaryConfiguration()
        {
            ArcConfiguration result = null;
            var primaryFound = false;
            for (var cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                if (_arcConfig.TryGetValue(cfgIdx, out result)
                &&
                result.Table == ArcTable.First)
                {
                    if (!primaryFound)
                    {
                        primaryFound = true;
                    }
                    else
                    {
                        return result;
                    }   
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first entry with Table Second among ids 1 to 10.
        /// </summary>
        public ArcConfiguration GetArcDualConfiguration()
        {
            for (var cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                ArcConfiguration result = null;
                if (_arcConfig.TryGetValue(cfgIdx, out result)
                && result.Table == ArcTable.Second)
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// These index finders mirror the finders above but return 0 when nothing matches, since
        /// ids start at 1.
        /// </summary>
        public UInt16 FindArcPathPrimaryCfgIndex()
        {
            UInt16 result = 0;
            for (UInt16 cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                ArcConfiguration tmp = null;
                if (_arcConfig.TryGetValue(cfgIdx, out tmp) && tmp.Table == ArcTable.First)
                {
                    result = cfgIdx;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the id of the second entry with Table First, or 0 when fewer than two exist.
        /// </summary>
        public UInt16 FindArcPathSecondaryCfgIndex() // this will return second ARC entry with ID 1
        {
            UInt16 result = 0;
            var primaryFound = false;
            for (UInt16 cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                ArcConfiguration tmp = null;
                if (_arcConfig.TryGetValue(cfgIdx, out tmp) && tmp.Table == ArcTable.First)
                {
                    if (primaryFound)
                    {
                        result = cfgIdx;
                        break;
                    }
                    else
                    {
                        primaryFound = true;
                    }
                }
            }
            return result;
        }
        public UInt16 FindArcPathPrimary2CfgIndex()
        {
            UInt16 result = 0;
            for (UInt16 cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                ArcConfiguration tmp = null;
                if (_arcConfig.TryGetValue(cfgIdx, out tmp) && tmp.Table == ArcTable.Second)
                {
                    result = cfgIdx;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the first cached id whose Table is Unassigned. Absent ids are recorded as the
        /// loop goes on, so without such an entry the result is the last absent id. For example,
        /// ids 1 to 8 in use with 9 and 10 absent gives 10. Ids 1 to 3 in use, 4 absent and 5
        /// Unassigned gives 5. All ten cached and in use gives 0.
        /// </summary>
        public UInt16 FindArcPathUnassignedIndex()
        {
            UInt16 result = 0;
            for (UInt16 cfgIdx = 1; cfgIdx <= 10; ++cfgIdx)
            {
                ArcConfiguration tmp = null;
                if (_arcConfig.TryGetValue(cfgIdx, out tmp))
                {
                    if (tmp.Table != ArcTable.Unassigned)
                    {
                        continue;
                    }
                    result = cfgIdx;
                    break;
                }
                else
                {
                    result = cfgIdx;
                }
            }
            return result;
        }
        #endregion
        #region member variables
        /// <summary>
        /// Null outside a live connection; most methods return false or do nothing while it is
        /// null.
        /// </summary>
        private IBTDevice _device;
        private DeviceDatabaseService _database;
        private CoreEventHandler<String> _disconnectDeviceHandler;
        private CoreEventHandler<MessageDataEventBase> _deviceEventHandler;
        private CoreEventHandler<MessageDataStatusBase> _deviceStatusHandler;
        private CoreEventHandler<MessageDataConfigurationBase> _deviceConfigurationHandler;

        /// <summary>
        /// The controller's newest event id as taken from domain status. FetchEvents places its
        /// window from it, and it resets to 0 on disconnect.
        /// </summary>
        private ulong _lastEventID;
        /// <summary>
        /// Highest configuration update event id recorded through SaveLastCfgUpdateEventId; 0 means
        /// none has been recorded.
        /// </summary>
        private ulong _lastEventCfgUpdateId;
        /// <summary>
        /// Shared by every long operation; CancelCurrentOperation sets it, and Login, the firmware
        /// methods and ResetCancelOperation clear it.
        /// </summary>
        private bool _cancelCurrentOperation;
        private readonly double _statusGetInterval;
        private ITimer _statusTimer;
        private ITimer _puttyAutoStopTimer;
        private CoreEventHandler _timerStatusHandler;
        private CoreEventHandler _puttyAutoStopTimerHandler;
        private bool _initialStatus;
        /// <summary>
        /// Set while FetchStatus runs; InitiateNetworkTest waits for it to clear.
        /// </summary>
        private bool _statusesFetchingIsOngoing;

        // Crutches tied to specific behavior
        private bool _profileUpdatingCrutchActive;

        /// <summary>
        /// Node tree for the UI. BuildNodes replaces it, CleanObjects resets its nodes, and status
        /// and event processing update it.
        /// </summary>
        private DeviceNodes _cards;

        /// <summary>
        /// Pending FetchStatusAsync calls keyed by logical id; each entry lives only for the
        /// duration of one call.
        /// </summary>
        private Dictionary<int, TaskCompletionSource<DeviceNode>> _awaitingStatuses;
        /// <summary>
        /// Last event per input logical id within a batch, used by UpdateEventState.
        /// </summary>
        private Dictionary<int, DeviceNodeImpl> _previousEvents;

        // configurations
        private Dictionary<int, ArcConfiguration> _arcConfig;
        private Dictionary<int, AreaConfiguration> _areaConfig;
        private CalendarConfiguration _calendarConfig;
        private ControllerArcConfiguration _ctrlArcConfig;
        /// <summary>
        /// Each *Received flag is set by OnDeviceConfigurationReceived when its configuration
        /// arrives, and cleared by FetchSingleConfiguration before it asks again.
        /// </summary>
        private Boolean _ctrlArcConfigReceived;
        private ControllerConfiguration _controllerConfig;
        private Boolean _ctrlConfigReceived;
        private ControllerEthernetPortConfiguration _ethernetPortConfig;
        private Boolean _ethernetConfigReceived;
        private ControllerEthernetPort2Configuration _ethernetPort2Config;
        private Boolean _ethernet2ConfigReceived;
        private ControllerGprsPortConfiguration _gprsPortConfig;
        private Boolean _gprsPortConfigReceived;
        private ControllerSerialPortConfiguration _serialPortConfig;
        private Boolean _serialPortConfigReceived;

        private ControllerWiFiPortConfiguration _wifiPortConfig;
        private Boolean _wifiPortReceived;
        private Dictionary<int, DeviceConfiguration> _deviceConfig;
        private List<S1000ExptensionCard> _extensions;
        private Dictionary<int, DoorConfiguration> _doorConfig;
        private Dictionary<int, InputConfiguration> _inputConfig;
        private MacroConfiguration _macroConfig;
        private Dictionary<int, OutputConfiguration> _outputConfig;
        private Dictionary<int, ReaderConfiguration> _readerConfig;
        private TimeScheduleConfiguration _timeScheduleConfig;
        private List<UserConfiguration> _userConfig;
        /// <summary>
        /// Subscription info captured at Login; UpdateControllerFirmwareStatus patches its bank and
        /// firmware fields.
        /// </summary>
        private EstablishSubscriptionEvent _deviceInfo;

        private Dictionary<int, DeviceNodeType> _slotNumberToExpansionTypeDictionary = null;
        /// <summary>
        ///  DownloadId used by bulk data.
        ///  It is being increased each time new firmware update request was initiated. But S1000 has only one
        ///  available bank for upgrade files transfer. We are aware of it and have only one flight at a time.
        /// </summary>
        private uint _downloadId;
        /// <summary>
        /// Passes the latest bulk-data event for the current download id from OnDeviceEventReceived
        /// to UpdateFirmware.
        /// </summary>
        private EventSemaphore _eventBulkData;

        #region NetworkTesting helper variables
        /// <summary>
        /// Holds the status reply that a network test step is waiting for.
        /// </summary>
        private EventSemaphore _eventNetworkTesting;
        #endregion

        #region putty log member variables
        private SortedDictionary<ulong, PuttyLogTraceEvent> _puttyLogRecords;
        #endregion
        /// <summary>
        /// Completed at the end of InitiateNetworkTest; CancelNetworkTest awaits it.
        /// </summary>
        private TaskCompletionSource<bool> _networkTestCompletion;
        private CancellationTokenSource _cancelTestToken;
        #endregion
        #endregion
    }
}
