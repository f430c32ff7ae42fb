// Stands in for a real S1000 controller reached over Bluetooth LE through the TIO SDK (the IBTDevice of 002/005): it
// keeps the controller's configuration, statuses and event log as 004 message objects, answers each request from that
// state through the OnDevice*Received events (every answer passes through the 004 wire format, as from a controller),
// changes the state on each command and raises the events and statuses the change causes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using LORVEVIK.Embedded.Messaging.S1000.Utils;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Core;
using Mobile.Common.Services.Bluetooth;

namespace BLEApp.Platform
{
    public class SimulatedS1000Device : IBTDevice
    {
        private const ushort ControllerLogicalId = 0xFFFF;
        /// <summary>
        /// A 600-byte image is asked for in chunks of 256, 256 and 88 bytes.
        /// </summary>
        private const uint ChunkSize = 256;

        private readonly SortedDictionary<ulong, MessageDataEventBase> _eventLog = new SortedDictionary<ulong, MessageDataEventBase>();
        private ulong _lastEventId;
        private bool _loggedIn;
        private bool _cancel;
        private ITimer _puttyTimer;
        private uint _puttyCategories;
        private DateTime _puttyStopTime;
        private readonly Dictionary<byte, ITimer> _exitTimers = new Dictionary<byte, ITimer>();
        private uint _downloadId;
        private byte[] _firmwareImage;
        private FirmwareInfo _firmwareInfo;

        public SimulatedS1000Device(string name, string address, string serialNumber)
        {
            Name = name;
            Address = address;
            // The signal strength stays at this value, as OnRssiUpdate is never raised here.
            Rssi = -60;
            SubscriptionInfo = new EstablishSubscriptionEvent { SerialNumber = serialNumber, CPUTypeId = S1000CPUTypeIdentifier.CPU_TYPE_F4,
                CurrentBank = 1, FirmwareMajor = 1, FirmwareMinor = 2, Build = 1, OtherBank = 2, OtherFirmwareMajor = 1, OtherFirmwareMinor = 1, OtherBuild = 9 };

            Controller = new ControllerConfiguration { Name = name, UtcOffset = 60, EnableEthernet = true, EnableGprs = true, EnableBle = true,
                EnableWiFi = false, Latitude = 59.91f, Longitude = 10.75f, TemperatureLowerBound = new[] { 0, 0, 0 }, TemperatureUpperBound = new[] { 60, 85, 60 } };
            Users.Add(new UserConfiguration { UserId = 1, Pin = 1234, Name = "Installer", Enabled = true, BleUser = true });
            Users.Add(new UserConfiguration { UserId = 2, Pin = 5678, Name = "Manager", Enabled = true, BleUser = true });
            Areas.Add(new AreaConfiguration { LogicalId = 1, Name = "Ground floor", Enabled = true });
            Areas.Add(new AreaConfiguration { LogicalId = 2, Name = "First floor", Enabled = true });
            Devices.Add(new DeviceConfiguration { LogicalId = 1, Name = "IO82 card", Enabled = true, Device = DeviceType.S1000ExpansionCard,
                ExpansionCardType = ExpansionType.InputOutputCard, ExpansionCardOnParentId = 1 });
            Devices.Add(new DeviceConfiguration { LogicalId = 2, Name = "4G card", Enabled = true, Device = DeviceType.S1000ExpansionCard,
                ExpansionCardType = ExpansionType.Cellular4GCard, ExpansionCardOnParentId = 2 });
            var inputNames = new[] { "Front door contact", "Hall PIR", "Office PIR", "Back door contact", "Store PIR", "Garage door" };
            for (var i = 0; i < inputNames.Length; i++)
            {
                var onCard = i >= 4;
                // Inputs 1 to 4 sit on the controller at terminals 1 to 4, and inputs 5 and 6 on
                // device 1 at terminals 1 and 2. Inputs 1 to 3 are in area 1, the rest in area 2.
                Inputs.Add(new InputConfiguration { LogicalId = (ushort)(i + 1), Name = inputNames[i], Enabled = true, AreaLogicalId = (ushort)(i < 3 ? 1 : 2),
                    ParentDeviceId = (ushort)(onCard ? 1 : ControllerLogicalId), OnParentId = (byte)(onCard ? i - 3 : i + 1) });
                InputStatuses.Add(new InputStatus { LogicalId = (ushort)(i + 1), Area = (ushort)(i < 3 ? 1 : 2), State = InputState.Sealed, Resistance = 10000 });
            }
            var outputNames = new[] { "Siren", "Front door strike", "Strobe" };
            for (var i = 0; i < outputNames.Length; i++)
            {
                var onCard = i >= 2;
                Outputs.Add(new OutputConfiguration { LogicalId = (ushort)(i + 1), Name = outputNames[i], Enabled = true,
                    ParentDeviceId = (ushort)(onCard ? 1 : ControllerLogicalId), OnParentId = (byte)(onCard ? 1 : i + 1) });
                OutputStatuses.Add(new OutputStatus { LogicalId = (ushort)(i + 1) });
            }
            Readers.Add(new ReaderConfiguration { LogicalId = 1, Name = "Front door reader", Enabled = true, AreaId = 1 });
            Doors.Add(new DoorConfiguration { LogicalId = 1, Name = "Front door", Enabled = true, DoorContactLogicalId = 1, StrikeOutputLogicalId = 2, InReaderLogicalId = 1, StrikeTime = 5 });
            DoorStatuses.Add(new DoorStatus { LogicalId = 1, State = DoorOperationState.Closed, DoorLocked = true });
            foreach (var area in Areas)
            {
                AreaStatuses.Add(new AreaStatus { LogicalId = area.LogicalId, State = AreaState.Disarmed });
            }

            Ethernet = new ControllerEthernetPortConfiguration { LogicalId = ControllerLogicalId, IPAddress = IPAddress.Parse("192.168.1.50"),
                Mask = IPAddress.Parse("255.255.255.0"), GatewayIPAddress = IPAddress.Parse("192.168.1.1"), DnsServerIPAddress = IPAddress.Parse("192.168.1.1") };
            Ethernet2 = new ControllerEthernetPort2Configuration { LogicalId = ControllerLogicalId };
            Ethernet2.Flags.Set(EthernetPortFlags.UseDhcpSrver);
            Gprs = new ControllerGprsPortConfiguration { LogicalId = ControllerLogicalId, Apn = "internet" };
            WiFi = new ControllerWiFiPortConfiguration { LogicalId = ControllerLogicalId, SSIDName = "Site", Password = "password" };
            ArcPaths.Add(new ArcConfiguration { LogicalId = 1, Address = "arc.example.org", PortNumber = 5000, Table = ArcTable.First, IsPrimary = true });
            // the controller keeps a table of ten alarm receiver paths, the unused ones unassigned
            for (ushort arcId = 2; arcId <= 10; arcId++)
            {
                ArcPaths.Add(new ArcConfiguration { LogicalId = arcId });
            }

            EthernetStatus = new EthernetPortStatus { LogicalId = ControllerLogicalId, EthernetEnabled = true, EthernetCableStatus = true, MACAddress = address,
                InterfaceStatus = IPInterfaceStatusType.Static };
            Ethernet2Status = new EthernetPort2Status { LogicalId = ControllerLogicalId, InterfaceStatus = IPInterfaceStatusType.DhcpPending };
            GprsStatus = new GprsPortStatus { GprsPortEnabled = true, SignalQualityMeasure = 20, NetworkOperator = "Telenor", ModemModel = "EG91" };
            ApplyEthernetToStatus();

            AddEvent(new ControllerRestartedEvent { LogicalId = ControllerLogicalId, RestartReason = ControllerRestartReason.NormalPowerOn });
            // The log starts with ids 1 to 61: the restart, then sixty input events that take the
            // six inputs in turn and alternate alarm and sealed. The input statuses all stay
            // sealed.
            for (var i = 0; i < 60; i++)
            {
                var input = InputStatuses[i % InputStatuses.Count];
                AddEvent(new InputChangedEvent { LogicalId = input.LogicalId, AreaLogicalId = input.Area, CurrentState = i % 2 == 0 ? InputState.Alarm : InputState.Sealed });
            }
        }

        #region State

        public ControllerConfiguration Controller { get; }
        public List<UserConfiguration> Users { get; } = new List<UserConfiguration>();
        public List<AreaConfiguration> Areas { get; } = new List<AreaConfiguration>();
        public List<InputConfiguration> Inputs { get; } = new List<InputConfiguration>();
        public List<OutputConfiguration> Outputs { get; } = new List<OutputConfiguration>();
        public List<DoorConfiguration> Doors { get; } = new List<DoorConfiguration>();
        public List<ReaderConfiguration> Readers { get; } = new List<ReaderConfiguration>();
        public List<DeviceConfiguration> Devices { get; } = new List<DeviceConfiguration>();
        public List<ArcConfiguration> ArcPaths { get; } = new List<ArcConfiguration>();
        public ControllerEthernetPortConfiguration Ethernet { get; private set; }
        public ControllerEthernetPort2Configuration Ethernet2 { get; private set; }
        public ControllerGprsPortConfiguration Gprs { get; private set; }
        public ControllerWiFiPortConfiguration WiFi { get; private set; }

        public List<InputStatus> InputStatuses { get; } = new List<InputStatus>();
        public List<OutputStatus> OutputStatuses { get; } = new List<OutputStatus>();
        public List<AreaStatus> AreaStatuses { get; } = new List<AreaStatus>();
        public List<DoorStatus> DoorStatuses { get; } = new List<DoorStatus>();
        public EthernetPortStatus EthernetStatus { get; }
        public EthernetPort2Status Ethernet2Status { get; }
        public GprsPortStatus GprsStatus { get; }
        public DateTime ControllerTimeUtc { get; private set; } = DateTime.UtcNow;
        public FirmwareInfo InstalledFirmware { get; private set; }
        public IReadOnlyDictionary<ulong, MessageDataEventBase> EventLog { get { return _eventLog; } }

        #endregion

        #region IBTDevice

        public event EventHandler<int> OnRssiUpdate;
        public event EventHandler<string> OnDeviceDisconnected;
        public event EventHandler<MessageDataEventBase> OnDeviceEventReceived;
        public event EventHandler<MessageDataStatusBase> OnDeviceStatusReceived;
        public event EventHandler<MessageDataConfigurationBase> OnDeviceConfigurationReceived;
        public event EventHandler OnDeviceCallTimeout;

        public string Name { get; }
        public string Address { get; }
        public ConnectionState ConnectionState { get; private set; } = ConnectionState.Disconnected;
        public int Rssi { get; private set; }
        public EstablishSubscriptionEvent SubscriptionInfo { get; private set; }
        public bool IsArmPending { get { return AreaStatuses.Any(a => a.ArmPendingStatus == ArmAreaPendingType.Start); } }

        public async Task<bool> Connect()
        {
            await Task.Delay(1);
            _cancel = false;
            ConnectionState = ConnectionState.Connected;
            return true;
        }

        public async Task Disconnect()
        {
            await Task.Delay(1);
            DropConnection("disconnected by the app");
        }

        /// <summary>
        /// The bytes are not looked at; the result only tells whether a login is in place.
        /// </summary>
        public async Task<bool> Transmit(byte[] data)
        {
            await Task.Delay(1);
            return _loggedIn;
        }

        public async Task<bool> Login(string pin, string pwd)
        {
            await Task.Delay(1);
            uint userId, userPin;
            // pin is read as the user id and pwd as that user's PIN, both as numbers. "1" and
            // "1234" log in as the Installer, and text that is not a number fails.
            _loggedIn = ConnectionState == ConnectionState.Connected && !_cancel && uint.TryParse(pin, out userId) && uint.TryParse(pwd, out userPin)
                && Users.Any(u => u.Enabled && u.UserId == userId && u.Pin == userPin);
            if (_loggedIn)
            {
                SubscriptionInfo = Wire(SubscriptionInfo);
            }
            return _loggedIn;
        }

        public void CancelCurrentOperation()
        {
            _cancel = true;
        }

        public async Task<bool> GetConfiguration(ushort logicalId, RequestConfigurationNodeType nodeType, bool ignoreTimeOut = false)
        {
            if (!await Accept())
            {
                return false;
            }
            // Logical id 0 gives every node of the type. A type this device keeps no list for
            // gives nothing, yet the call still returns true.
            foreach (var configuration in ConfigurationsOf(nodeType).Where(c => logicalId == 0 || LogicalIdOf(c) == logicalId))
            {
                OnDeviceConfigurationReceived?.Invoke(this, Wire(configuration));
            }
            return true;
        }

        public async Task<bool> GetStatus(RequestStatusNodeType nodeTypeStatus, ushort StatusLogicalId)
        {
            if (!await Accept())
            {
                return false;
            }
            // All, 0 and the controller id each give every status of the kind. InputStatus with 3
            // gives only input 3's status.
            foreach (var status in StatusesOf(nodeTypeStatus).Where(s => nodeTypeStatus == RequestStatusNodeType.All || StatusLogicalId == 0 ||
                StatusLogicalId == ControllerLogicalId || LogicalIdOf(s) == StatusLogicalId))
            {
                OnDeviceStatusReceived?.Invoke(this, Wire(status));
            }
            return true;
        }

        public async Task<SortedDictionary<ulong, MessageDataEventBase>> GetEvents(ulong eventStartId, ulong eventLastId)
        {
            var result = new SortedDictionary<ulong, MessageDataEventBase>();
            if (await Accept())
            {
                foreach (var logged in _eventLog.Where(e => e.Key >= eventStartId && e.Key <= eventLastId))
                {
                    result[logged.Key] = Wire(logged.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// duration has no effect here: the output stays as set until the next command.
        /// </summary>
        public async Task<bool> ActivateOutput(int outputId, bool bActivate, ushort duration)
        {
            var output = OutputStatuses.FirstOrDefault(o => o.LogicalId == outputId);
            if (!await Accept() || output == null)
            {
                return false;
            }
            output.Active = bActivate;
            Raise(new OutputChangedEvent { LogicalId = output.LogicalId, Active = bActivate }, output);
            return true;
        }

        public async Task<bool> InhibitInput(ushort logicalId, bool inhibit)
        {
            var input = InputStatuses.FirstOrDefault(i => i.LogicalId == logicalId);
            if (!await Accept() || input == null)
            {
                return false;
            }
            var previous = input.InhibitedAlarms;
            input.InhibitedAlarms = inhibit ? InputAlarmType.All : InputAlarmType.None;
            Raise(new InputInhibitEvent { LogicalId = logicalId, AreaLogicalId = input.Area, InhibitedAlarms = input.InhibitedAlarms, PreviousInhibitedAlarms = previous }, input);
            return true;
        }

        public async Task<bool> IsolateInput(ushort logicalId, bool isolate, ushort duration)
        {
            var input = InputStatuses.FirstOrDefault(i => i.LogicalId == logicalId);
            if (!await Accept() || input == null)
            {
                return false;
            }
            var previous = input.IsolatedAlarms;
            input.IsolatedAlarms = isolate ? InputAlarmType.All : InputAlarmType.None;
            Raise(new InputIsolateEvent { LogicalId = logicalId, AreaLogicalId = input.Area, IsolatedAlarms = input.IsolatedAlarms, PreviousIsolatedAlarms = previous }, input);
            return true;
        }

        /// <summary>
        /// The time is only stored; ControllerTimeUtc does not run on from it.
        /// </summary>
        public async Task<bool> SetTime(DateTime utc, short timeZoneOffset)
        {
            if (!await Accept())
            {
                return false;
            }
            ControllerTimeUtc = utc;
            Controller.UtcOffset = timeZoneOffset;
            Raise(new TimeChangeEvent());
            return true;
        }

        public async Task<bool> ArmArea(byte areaNumber, bool bForce, bool armDelay, bool bWaitCompletion)
        {
            var area = AreaStatuses.FirstOrDefault(a => a.LogicalId == areaNumber);
            if (!await Accept() || area == null)
            {
                return false;
            }
            // Only isolation lets an unsealed input be left out; an inhibited input still blocks.
            // The refusal is logged and sent with no status.
            if (!bForce && InputStatuses.Any(i => i.Area == areaNumber && i.State != InputState.Sealed && i.IsolatedAlarms == InputAlarmType.None))
            {
                Raise(new AreaModeChangeEvent { LogicalId = areaNumber, AreaModeChangeSuccess = false, NewAreaMode = area.State });
                return false;
            }
            if (!armDelay)
            {
                CompleteArming(area);
                return true;
            }
            area.ArmPendingStatus = ArmAreaPendingType.Start;
            Raise(new ArmPendingEvent { LogicalId = areaNumber, Status = ArmAreaPendingType.Start }, area);
            // ExitTimer[0] counts seconds, so 30 gives a 30000 ms timer. Its handler arms only if
            // the area is still pending, so a cancel or disarm in between does not arm it.
            var exitTimer = AppCore.Instance.Application.Utils.CreateTimer(Areas.First(a => a.LogicalId == areaNumber).ExitTimer[0] * 1000.0);
            exitTimer.OnTimerElapsed += (sender, time) =>
            {
                exitTimer.Stop();
                if (area.ArmPendingStatus == ArmAreaPendingType.Start)
                {
                    CompleteArming(area);
                }
            };
            _exitTimers[areaNumber] = exitTimer;
            exitTimer.Start();
            return true;
        }

        public async Task<bool> CancelArming(byte areaNumber)
        {
            var area = AreaStatuses.FirstOrDefault(a => a.LogicalId == areaNumber);
            if (!await Accept() || area == null || area.ArmPendingStatus != ArmAreaPendingType.Start)
            {
                return false;
            }
            _exitTimers[areaNumber].Stop();
            area.ArmPendingStatus = ArmAreaPendingType.Stopped;
            Raise(new ArmPendingEvent { LogicalId = areaNumber, Status = ArmAreaPendingType.Stopped }, area);
            return true;
        }

        public async Task<bool> DisarmArea(byte areaNumber, bool bForce)
        {
            var area = AreaStatuses.FirstOrDefault(a => a.LogicalId == areaNumber);
            if (!await Accept() || area == null)
            {
                return false;
            }
            area.State = AreaState.Disarmed;
            area.ArmPendingStatus = ArmAreaPendingType.Stopped;
            // Disarming is never refused by input state. An exit timer still running finds the
            // pending status stopped and does nothing.
            Raise(new ArmEvent { LogicalId = areaNumber, State = AreaState.Disarmed, Mode = area.Mode, ScheduleState = AreaState.Disarmed }, area);
            return true;
        }

        public async Task<bool> AreaSetEngineeringMode(byte areaNumber)
        {
            var area = AreaStatuses.FirstOrDefault(a => a.LogicalId == areaNumber);
            if (!await Accept() || area == null)
            {
                return false;
            }
            area.Mode = AreaSubState.Test;
            Raise(new AreaModeChangeEvent { LogicalId = areaNumber, AreaModeChangeSuccess = true, NewAreaMode = area.State }, area);
            return true;
        }

        public async Task<bool> RestartController(BankNumberType useBank)
        {
            if (!await Accept())
            {
                return false;
            }
            // A bank number other than CurrentBank, unless it is RestartToLatest, swaps the two
            // banks' versions. The restart is logged but not sent, since the link drops at once.
            if (useBank != BankNumberType.RestartToLatest && (byte)useBank != SubscriptionInfo.CurrentBank)
            {
                SwapBanks();
            }
            AddEvent(new ControllerRestartedEvent { LogicalId = ControllerLogicalId, RestartReason = ControllerRestartReason.Reset });
            DropConnection("controller restarted");
            return true;
        }

        public async Task<bool> ApplyConfiguration(ulong configVersionId, ulong accessControlVersionId)
        {
            if (!await Accept())
            {
                return false;
            }
            // Nothing is applied here; only the change event is logged and sent, and
            // accessControlVersionId is not used.
            Raise(new ConfigurationChangeEvent { ConfigurationId = configVersionId });
            return true;
        }

        public async Task<bool> DeleteConfiguration(RequestConfigurationNodeType configurationNodeType, ushort logicalId)
        {
            var list = ListOf(configurationNodeType);
            // Only node types backed by a list can be deleted from; the controller and port
            // configurations cannot.
            if (!await Accept() || list == null || list.Cast<MessageDataConfigurationBase>().All(c => LogicalIdOf(c) != logicalId))
            {
                return false;
            }
            var deleted = list.Cast<MessageDataConfigurationBase>().First(c => LogicalIdOf(c) == logicalId);
            list.Remove(deleted);
            var deleteEvent = new ConfigurationDeleteEvent { ConfigurationId = deleted.ConfigurationId, ConfigurationNode = logicalId };
            deleteEvent.ConfigurationNodeType = deleted.DataType;
            Raise(deleteEvent);
            return true;
        }

        public async Task<bool> SetEthernetConfiguration(string ipAdress, string subNetMask, string gateWayIP, string dnsServerIP, EthernetPortFlags dhcpFlags)
        {
            if (!await Accept())
            {
                return false;
            }
            SetPort(Ethernet, ipAdress, subNetMask, gateWayIP, dnsServerIP, dhcpFlags);
            ApplyEthernetToStatus();
            Raise(ChangeEvent(Ethernet), EthernetStatus);
            return true;
        }

        public async Task<bool> SetEthernet2Configuration(string ipAdress, string subNetMask, string gateWayIP, string dnsServerIP, EthernetPortFlags dhcpFlags)
        {
            if (!await Accept())
            {
                return false;
            }
            SetPort(Ethernet2, ipAdress, subNetMask, gateWayIP, dnsServerIP, dhcpFlags);
            ApplyEthernetToStatus();
            Raise(ChangeEvent(Ethernet2), Ethernet2Status);
            return true;
        }

        public async Task<bool> SetGprsConfiguration(string apn, string userName, string pwd, string simPin, string backupApn, string backupUserName, string backupPwd,
            string backupSimPin, bool backupSimEnabled, GprsPdpAuthenticationType pdpAuthType, GprsPdpAuthenticationType pdpBackupAuthType)
        {
            if (!await Accept())
            {
                return false;
            }
            // GprsStatus is left as it was, and no status goes with the change event.
            Gprs = new ControllerGprsPortConfiguration { LogicalId = ControllerLogicalId, Apn = apn, UserName = userName, Password = pwd, SimPin = simPin,
                BackupApn = backupApn, BackupUserName = backupUserName, BackupPassword = backupPwd, BackupSimPin = backupSimPin, BackupSimEnabled = backupSimEnabled,
                PdpAuthentication = pdpAuthType, BackupPdpAuthentication = pdpBackupAuthType };
            Raise(ChangeEvent(Gprs));
            return true;
        }

        public async Task<bool> SetWiFiConfiguration(WiFiFunctionType wiFiFunctionType, string ssidName, string pwd, WiFiSecurityType securityType,
            JalvemexWiFiRegionType regionType, WiFiHiddenType hiddenType)
        {
            if (!await Accept())
            {
                return false;
            }
            WiFi = new ControllerWiFiPortConfiguration(wiFiFunctionType, ssidName, pwd, securityType, regionType, hiddenType) { LogicalId = ControllerLogicalId };
            Raise(ChangeEvent(WiFi));
            return true;
        }

        public async Task<bool> SetArcConfiguration(ushort logicalId, ushort portNumber, string address, ArcTable table, ArcProtocolType arcProtocol,
            ArcTransportLayerType layerType, ArcTypeIdentifier typeIdentifier, bool primary)
        {
            var index = ArcPaths.FindIndex(a => a.LogicalId == logicalId);
            // Only paths already in the table, ids 1 to 10, can be set. A set path replaces the
            // old one whole.
            if (!await Accept() || index < 0)
            {
                return false;
            }
            ArcPaths[index] = new ArcConfiguration { LogicalId = logicalId, PortNumber = portNumber, Address = address, Table = table, Protocol = arcProtocol,
                TransportLayer = layerType, TypeIdentifier = typeIdentifier, IsPrimary = primary };
            Raise(ChangeEvent(ArcPaths[index]));
            return true;
        }

        public async Task<bool> SetControllerConfiguration(ControllerConfiguration ctrlConfig)
        {
            if (!await Accept())
            {
                return false;
            }
            // The controller takes only the fields the message carries (the modified ones)
            var received = Wire(ctrlConfig);
            foreach (ControllerConfiguration.ModificationFlag flag in Enum.GetValues(typeof(ControllerConfiguration.ModificationFlag)))
            {
                var property = typeof(ControllerConfiguration).GetProperty(flag.ToString());
                // A flag is applied only when a property bears its exact name; other flags are
                // skipped without notice.
                if (flag != ControllerConfiguration.ModificationFlag.None && received.ModificationFlags.IsSet(flag) && property != null)
                {
                    property.SetValue(Controller, property.GetValue(received));
                }
            }
            Raise(ChangeEvent(Controller));
            return true;
        }

        public async Task<bool> FirmwareUpdatePrepare(uint downloadId, FirmwareInfo firmwareInfo)
        {
            if (!await Accept())
            {
                return false;
            }
            _downloadId = downloadId;
            _firmwareInfo = firmwareInfo;
            _firmwareImage = new byte[firmwareInfo.BinaryFile.Length];
            // The chunk requests come 5 ms later from another thread, so the command returns true
            // before the first request is seen.
            RaiseLater(BulkData(SerializedDataType.BulkDataRequestEvent, "OFF", 0u, "SZP", Math.Min(ChunkSize, (uint)_firmwareImage.Length)));
            return true;
        }

        public async Task<bool> FirmwareUpdateSendNextChunk(uint downloadId, byte[] BinaryFile, uint offset, uint size)
        {
            if (!await Accept() || downloadId != _downloadId || _firmwareImage == null)
            {
                return false;
            }
            // Chunks are taken at whatever offset they name. With a 600-byte image, offset 512 and
            // size 256 copy 88 bytes, and progress becomes 600 * 100 / 600 = 100, so the image is
            // checked.
            var length = (int)Math.Min(size, (uint)_firmwareImage.Length - offset);
            Array.Copy(BinaryFile, offset, _firmwareImage, offset, length);
            var next = offset + (uint)length;
            RaiseLater(BulkData(SerializedDataType.BulkDataRequestProccessingEvent, "PRG", (byte)(next * 100 / _firmwareImage.Length)));
            if (next < _firmwareImage.Length)
            {
                RaiseLater(BulkData(SerializedDataType.BulkDataRequestEvent, "OFF", next, "SZP", Math.Min(ChunkSize, (uint)_firmwareImage.Length - next)));
            }
            else if (_firmwareImage.SequenceEqual(_firmwareInfo.BinaryFile))
            {
                // The image must equal the one given to FirmwareUpdatePrepare. On a match only the
                // other bank's version changes, and it becomes current after a RestartController
                // that asks for that bank.
                InstalledFirmware = _firmwareInfo;
                SubscriptionInfo.OtherFirmwareMajor = _firmwareInfo.VersionMajor;
                SubscriptionInfo.OtherFirmwareMinor = _firmwareInfo.VersionMinor;
                SubscriptionInfo.OtherBuild = _firmwareInfo.Build;
                RaiseLater(BulkData(SerializedDataType.BulkDataRequestSuccessEvent));
            }
            else
            {
                RaiseLater(BulkData(SerializedDataType.BulkDataRequestFailedEvent, "ERR", (byte)FirmwareDownloadError.CrcError));
            }
            return true;
        }

        public async Task<bool> LockDoor(int doorNumber)
        {
            return await ChangeDoor(doorNumber, true, false, DoorOperationState.LockedPermanently);
        }

        public async Task<bool> UnlockDoor(int doorNumber)
        {
            return await ChangeDoor(doorNumber, false, true, DoorOperationState.UnlockedPermanently);
        }

        public async Task<bool> RestoreDoor(int doorNumber)
        {
            return await ChangeDoor(doorNumber, true, false, DoorOperationState.Closed);
        }

        public async Task<bool> TurnPuttyLog(bool on, uint categoriesToLog = 4294967295U, uint secondsToWork = 0U)
        {
            if (!await Accept())
            {
                return false;
            }
            _puttyTimer?.Stop();
            _puttyCategories = on ? categoriesToLog : 0;
            // secondsToWork 0 means no end. The end is checked against the clock on each 500 ms
            // tick, so time that passes for the timers alone does not reach it.
            _puttyStopTime = secondsToWork == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(secondsToWork);
            if (on)
            {
                _puttyTimer = AppCore.Instance.Application.Utils.CreateTimer(500);
                _puttyTimer.OnTimerElapsed += (sender, time) => StreamPuttyLog();
                _puttyTimer.Start();
            }
            return true;
        }

        #endregion

        #region Controller behaviour

        private async Task<bool> Accept()
        {
            // the answer comes back over the air, after the request has been sent
            await Task.Delay(1);
            return _loggedIn && ConnectionState == ConnectionState.Connected;
        }

        private void DropConnection(string reason)
        {
            var wasConnected = ConnectionState == ConnectionState.Connected;
            // Exit timers keep running after the link drops; only the log stream stops.
            // OnDeviceDisconnected fires only when the device was connected.
            _puttyTimer?.Stop();
            _loggedIn = false;
            ConnectionState = ConnectionState.Disconnected;
            if (wasConnected)
            {
                OnDeviceDisconnected?.Invoke(this, reason);
            }
        }

        private void AddEvent(MessageDataEventBase logged)
        {
            logged.EventId = ++_lastEventId;
            logged.Timestamp = DateTime.Now;
            _eventLog[logged.EventId] = logged;
        }

        // Logs the event, sends it, and sends the statuses it changed
        private void Raise(MessageDataEventBase logged, params MessageDataStatusBase[] changed)
        {
            AddEvent(logged);
            // Handlers get a wire copy and run on the calling thread before the command returns,
            // while the log keeps the original object.
            OnDeviceEventReceived?.Invoke(this, Wire(logged));
            foreach (var status in changed)
            {
                OnDeviceStatusReceived?.Invoke(this, Wire(status));
            }
        }

        private void RaiseLater(MessageDataEventBase message)
        {
            Task.Run(async () =>
            {
                await Task.Delay(5);
                OnDeviceEventReceived?.Invoke(this, message);
            });
        }

        private MessageDataEventBase BulkData(SerializedDataType type, params object[] fields)
        {
            var answer = new BulkDataAnswer(type);
            answer.Fields.Add("ID", _downloadId);
            answer.Fields.Add("TY", (byte)BulkDownloadType.S1000Controller);
            for (var i = 0; i < fields.Length; i += 2)
            {
                answer.Fields.Add((string)fields[i], fields[i + 1]);
            }
            return (MessageDataEventBase)MessageDataBase.Deserialize(MessageDataBase.Serialize(answer));
        }

        private void CompleteArming(AreaStatus area)
        {
            area.ArmPendingStatus = ArmAreaPendingType.Stopped;
            area.State = AreaState.Armed;
            Raise(new ArmEvent { LogicalId = area.LogicalId, State = AreaState.Armed, Mode = area.Mode, ScheduleState = AreaState.Armed }, area);
        }

        private async Task<bool> ChangeDoor(int doorNumber, bool locked, bool unlocked, DoorOperationState state)
        {
            var door = DoorStatuses.FirstOrDefault(d => d.LogicalId == doorNumber);
            if (!await Accept() || door == null)
            {
                return false;
            }
            door.DoorLocked = locked;
            door.DoorUnlocked = unlocked;
            door.State = state;
            Raise(new DoorStateChangedEvent { LogicalId = door.LogicalId, Restored = state == DoorOperationState.Closed, OperationState = state }, door);
            return true;
        }

        private void SwapBanks()
        {
            var info = SubscriptionInfo;
            SubscriptionInfo = new EstablishSubscriptionEvent { SerialNumber = info.SerialNumber, CPUTypeId = info.CPUTypeId,
                CurrentBank = info.OtherBank, FirmwareMajor = info.OtherFirmwareMajor, FirmwareMinor = info.OtherFirmwareMinor, Build = info.OtherBuild,
                OtherBank = info.CurrentBank, OtherFirmwareMajor = info.FirmwareMajor, OtherFirmwareMinor = info.FirmwareMinor, OtherBuild = info.Build };
        }

        private void StreamPuttyLog()
        {
            if (DateTime.Now > _puttyStopTime)
            {
                _puttyTimer.Stop();
                return;
            }
            var arc = ArcPaths.FirstOrDefault(a => a.Table == ArcTable.First);
            if ((_puttyCategories & (1u << (int)PuttyLogTraceEvent.PuttyLogSource.LineMon)) != 0)
            {
                var line = arc != null && EthernetStatus.EthernetCableStatus ? $"ARC#1:|start|{arc.Address}:{arc.PortNumber}" : "ARC#1:|terminate|no path|reason#1";
                Raise(new PuttyLogTraceEvent { Source = PuttyLogTraceEvent.PuttyLogSource.LineMon, MessageText = line });
            }
            if ((_puttyCategories & (1u << (int)PuttyLogTraceEvent.PuttyLogSource.Cellular)) != 0 && GprsStatus.GprsPortEnabled)
            {
                Raise(new PuttyLogTraceEvent { Source = PuttyLogTraceEvent.PuttyLogSource.Cellular,
                    MessageText = $"signal-strength/quality|{GprsStatus.SignalQualityMeasure}|{GprsStatus.NetworkOperator}|apn {Gprs.Apn}" });
            }
        }

        private void SetPort(dynamic port, string ipAdress, string subNetMask, string gateWayIP, string dnsServerIP, EthernetPortFlags dhcpFlags)
        {
            ((FlagsKeeper<EthernetPortFlags>)port.Flags).Clear();
            ((FlagsKeeper<EthernetPortFlags>)port.Flags).Set(dhcpFlags);
            port.IPAddress = string.IsNullOrWhiteSpace(ipAdress) ? IPAddress.Any : IPAddress.Parse(ipAdress);
            port.Mask = string.IsNullOrWhiteSpace(subNetMask) ? IPAddress.Any : IPAddress.Parse(subNetMask);
            port.GatewayIPAddress = string.IsNullOrWhiteSpace(gateWayIP) ? IPAddress.Any : IPAddress.Parse(gateWayIP);
            port.DnsServerIPAddress = string.IsNullOrWhiteSpace(dnsServerIP) ? IPAddress.Any : IPAddress.Parse(dnsServerIP);
        }

        private void ApplyEthernetToStatus()
        {
            foreach (var pair in new[] { Tuple.Create((object)Ethernet, EthernetStatus), Tuple.Create((object)Ethernet2, (EthernetPortStatus)Ethernet2Status) })
            {
                dynamic port = pair.Item1;
                var status = pair.Item2;
                var dhcp = ((FlagsKeeper<EthernetPortFlags>)port.Flags).IsSet(EthernetPortFlags.UseDhcpSrver);
                status.InterfaceStatus = dhcp ? IPInterfaceStatusType.DhcpPending : IPInterfaceStatusType.Static;
                status.IPAddress = port.IPAddress;
                status.Mask = port.Mask;
                status.DefaultGateway = port.GatewayIPAddress;
                status.DomainNameServer1 = port.DnsServerIPAddress;
            }
        }

        private MessageDataEventBase ChangeEvent(MessageDataConfigurationBase changed)
        {
            var change = new ConfigurationChangeEvent { ConfigurationId = changed.ConfigurationId };
            change.Audit.NodeIdType = changed.DataType;
            change.Audit.NodeId = LogicalIdOf(changed);
            return change;
        }

        private System.Collections.IList ListOf(RequestConfigurationNodeType nodeType)
        {
            switch (nodeType)
            {
                case RequestConfigurationNodeType.AreaConfiguration: return Areas;
                case RequestConfigurationNodeType.InputConfiguration: return Inputs;
                case RequestConfigurationNodeType.OutputConfiguration: return Outputs;
                case RequestConfigurationNodeType.DoorConfiguration: return Doors;
                case RequestConfigurationNodeType.ReaderConfiguration: return Readers;
                case RequestConfigurationNodeType.UserConfiguration: return Users;
                case RequestConfigurationNodeType.DeviceConfiguration: return Devices;
                case RequestConfigurationNodeType.ArcConfiguration: return ArcPaths;
                default: return null;
            }
        }

        private IEnumerable<MessageDataConfigurationBase> ConfigurationsOf(RequestConfigurationNodeType nodeType)
        {
            switch (nodeType)
            {
                case RequestConfigurationNodeType.ControllerConfiguration: return new MessageDataConfigurationBase[] { Controller };
                case RequestConfigurationNodeType.ControllerEthernetPortConfiguration: return new MessageDataConfigurationBase[] { Ethernet };
                case RequestConfigurationNodeType.ControllerEthernetPort2Configuration: return new MessageDataConfigurationBase[] { Ethernet2 };
                case RequestConfigurationNodeType.ControllerGprsPortConfiguration: return new MessageDataConfigurationBase[] { Gprs };
                case RequestConfigurationNodeType.ControllerWiFiPortConfiguration: return new MessageDataConfigurationBase[] { WiFi };
                default: return (ListOf(nodeType) ?? new List<MessageDataConfigurationBase>()).Cast<MessageDataConfigurationBase>().ToList();
            }
        }

        private IEnumerable<MessageDataStatusBase> StatusesOf(RequestStatusNodeType nodeType)
        {
            var all = nodeType == RequestStatusNodeType.All;
            var result = new List<MessageDataStatusBase>();
            if (all || nodeType == RequestStatusNodeType.ControllerDomainStatus) result.Add(DomainStatus());
            // Power, tamper, BLE and temperature statuses are fixed values, built anew on each
            // request.
            if (all || nodeType == RequestStatusNodeType.ControllerPowerStatus) result.Add(new ControllerPowerStatus { LogicalId = ControllerLogicalId, BatteryVoltage = 13600, BatteryLevel = 100 });
            if (all || nodeType == RequestStatusNodeType.TemperatureStatus) result.Add(Temperature());
            if (all || nodeType == RequestStatusNodeType.EthernetPortStatus) result.Add(EthernetStatus);
            if (all || nodeType == RequestStatusNodeType.EthernetPort2Status) result.Add(Ethernet2Status);
            if (all || nodeType == RequestStatusNodeType.TamperStatus) result.Add(new TamperStatus { LogicalId = ControllerLogicalId });
            if (all || nodeType == RequestStatusNodeType.BleStatus) result.Add(new BleStatus { BleFirmwareVersion = "2.1.0", BleModuleStatus = true });
            if (all || nodeType == RequestStatusNodeType.GprsPortStatus) result.Add(GprsStatus);
            if (all || nodeType == RequestStatusNodeType.ControllerFirmwareStatus) result.Add(FirmwareStatus());
            if (all || nodeType == RequestStatusNodeType.InputStatus) result.AddRange(InputStatuses);
            if (all || nodeType == RequestStatusNodeType.OutputStatus) result.AddRange(OutputStatuses);
            if (all || nodeType == RequestStatusNodeType.AreaStatus) result.AddRange(AreaStatuses);
            if (all || nodeType == RequestStatusNodeType.DoorStatus) result.AddRange(DoorStatuses);
            return result;
        }

        private ControllerDomainStatus DomainStatus()
        {
            var status = new ControllerDomainStatus { LogicalId = ControllerLogicalId, Online = true, EventId = _lastEventId };
            status.Expansions.Clear();
            status.ArcConnections.Clear();
            // Slots 1 to 3: with the constructor's cards, slot 1 shows the input/output card, slot
            // 2 the 4G card and slot 3 unassigned.
            for (byte slot = 1; slot <= 3; slot++)
            {
                var card = Devices.FirstOrDefault(d => d.ExpansionCardOnParentId == slot);
                status.Expansions.Add(new StatusPairLists.ExpansionPair { SlotNumber = slot, Type = card != null ? card.ExpansionCardType : ExpansionType.Unassigned });
            }
            foreach (var arc in ArcPaths.Where(a => a.Table != ArcTable.Unassigned))
            {
                status.ArcConnections.Add(new StatusPairLists.ArcConnectionPair { Location = (byte)arc.LogicalId, Online = EthernetStatus.EthernetCableStatus,
                    ConnectedOnPrimary = arc.IsPrimary && EthernetStatus.EthernetCableStatus, ConfiguredToConnectToBRIRELIA = arc.Table == ArcTable.First });
            }
            return status;
        }

        private TemperatureStatus Temperature()
        {
            var status = new TemperatureStatus();
            status.Temperature.Add(new StatusPairLists.TemperaturePair { Location = TemperatureLocationType.OnBoard, TemperatureValue = 31 });
            status.Temperature.Add(new StatusPairLists.TemperaturePair { Location = TemperatureLocationType.Cpu, TemperatureValue = 44 });
            return status;
        }

        private ControllerFirmwareStatus FirmwareStatus()
        {
            var info = SubscriptionInfo;
            return new ControllerFirmwareStatus { LogicalId = ControllerLogicalId, CurrentBank = info.CurrentBank, FirmwareMajor = info.FirmwareMajor,
                FirmwareMinor = info.FirmwareMinor, Build = info.Build, OtherBank = info.OtherBank, OtherFirmwareMajor = info.OtherFirmwareMajor,
                OtherFirmwareMinor = info.OtherFirmwareMinor, OtherBuild = info.OtherBuild };
        }

        private static ushort LogicalIdOf(MessageDataBase message)
        {
            dynamic node = message;
            try
            {
                return (ushort)node.LogicalId;
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
            {
                return ControllerLogicalId;
            }
        }

        // What the app receives is what came over the air: the message packed and parsed back by 004
        private static T Wire<T>(T message) where T : MessageDataBase
        {
            return (T)MessageDataBase.Deserialize(MessageDataBase.Serialize(message));
        }

        // A bulk data event as the controller packs it (its fields have no public setters on the app's side)
        private class BulkDataAnswer : MessageDataEventBase
        {
            private readonly SerializedDataType _type;

            public BulkDataAnswer(SerializedDataType type)
            {
                _type = type;
            }

            public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

            public override SerializedDataType DataType { get { return _type; } }

            public override void GetObjectData(ref Dictionary<string, object> data)
            {
                base.GetObjectData(ref data);
                foreach (var field in Fields)
                {
                    data.Add(field.Key, field.Value);
                }
            }
        }

        #endregion
    }
}
