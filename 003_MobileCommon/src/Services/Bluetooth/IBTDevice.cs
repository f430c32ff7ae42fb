/*
 * Contract for one controller reached over Bluetooth. It covers connection state, RSSI and login,
 * plus typed requests that read status, configuration and events, act on areas, inputs, outputs
 * and doors, set network and time settings, and send firmware. Nearly every request returns a
 * Task<bool>. Incoming message data is delivered through events typed by event, status and
 * configuration message bases. CancelCurrentOperation lets a caller stop the operation in
 * progress.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Events;

namespace Mobile.Common.Services.Bluetooth
{
    public interface IBTDevice
    {
        /// <summary>
        /// Reports the signal value as a plain int, the same type as the Rssi property.
        /// </summary>
        event EventHandler<int> OnRssiUpdate;
        event EventHandler<string> OnDeviceDisconnected;
        event EventHandler<MessageDataEventBase> OnDeviceEventReceived;
        event EventHandler<MessageDataStatusBase> OnDeviceStatusReceived;
        event EventHandler<MessageDataConfigurationBase> OnDeviceConfigurationReceived;
        event EventHandler OnDeviceCallTimeout;

        string Name { get; }
        string Address { get; }
        ConnectionState ConnectionState { get; }

        Task<bool> Connect();
        Task Disconnect();
        Task<bool> Transmit(byte[] data);
        Task<bool> Login(string pin, string pwd);
        void CancelCurrentOperation();

        int Rssi { get; }
        EstablishSubscriptionEvent SubscriptionInfo { get; }
        bool IsArmPending { get; }

        Task<bool> ActivateOutput(int outputId, bool bActivate, UInt16 duration);
        Task<bool> GetStatus(RequestStatusNodeType nodeTypeStatus, UInt16 StatusLogicalId);
        /// <summary>
        /// The result is a SortedDictionary keyed by UInt64, so enumeration yields entries in
        /// ascending key order, whatever the insertion order.
        /// </summary>
        Task<SortedDictionary<UInt64, MessageDataEventBase>> GetEvents(ulong eventStartId, ulong eventLastId);
        Task<bool> InhibitInput(UInt16 logicalId, Boolean inhibit);
        Task<bool> IsolateInput(UInt16 logicalId, Boolean isolate, UInt16 duration);
        /// <summary>
        /// ignoreTimeOut defaults to false, so a caller must pass true explicitly.
        /// </summary>
        Task<bool> GetConfiguration(ushort logicalId, RequestConfigurationNodeType nodeType, bool ignoreTimeOut = false);

        /// <summary>
        /// Takes the time as a UTC DateTime plus a separate Int16 offset, which is limited to
        /// -32768 through 32767.
        /// </summary>
        Task<bool> SetTime(System.DateTime utc, Int16 timeZoneOffset);
        /// <summary>
        /// areaNumber is a byte, so area numbers range from 0 to 255; the three flags are passed
        /// independently.
        /// </summary>
        Task<bool> ArmArea(byte areaNumber, Boolean bForce, Boolean armDelay, Boolean bWaitCompletion);
        Task<bool> CancelArming(byte areaNumber);
        Task<bool> DisarmArea(byte areaNumber, Boolean bForce);
        Task<bool> AreaSetEngineeringMode(byte areaNumber);

        Task<bool> RestartController(BankNumberType useBank);
        Task<bool> ApplyConfiguration(UInt64 configVersionId, UInt64 accessControlVersionId);
        Task<bool> DeleteConfiguration(RequestConfigurationNodeType configurationNodeType, ushort logicalId);

        Task<bool> SetEthernetConfiguration(String ipAdress, String subNetMask, String gateWayIP, String dnsServerIP, EthernetPortFlags dhcpFlags);
        Task<bool> SetEthernet2Configuration(String ipAdress, String subNetMask, String gateWayIP, String dnsServerIP, EthernetPortFlags dhcpFlags);
        Task<bool> SetGprsConfiguration(string apn, string userName, string pwd, string simPin,
                                        string backupApn, string backupUserName, string backupPwd, string backupSimPin, 
                                        bool backupSimEnabled, GprsPdpAuthenticationType pdpAuthType, GprsPdpAuthenticationType pdpBackupAuthType);
        Task<bool> SetWiFiConfiguration(WiFiFunctionType wiFiFunctionType, string ssidName, string pwd, WiFiSecurityType securityType, 
                                        JalvemexWiFiRegionType regionType, WiFiHiddenType hiddenType);
        Task<bool> SetArcConfiguration(ushort logicalId, ushort portNumber, string address, ArcTable table, ArcProtocolType arcProtocol, ArcTransportLayerType layerType, ArcTypeIdentifier typeIdentifier, bool primary);
        Task<bool> SetControllerConfiguration(LORVEVIK.Embedded.Messaging.S1000.Configuration.ControllerConfiguration ctrlConfig);

        Task<bool> FirmwareUpdatePrepare(UInt32 downloadId, FirmwareInfo firmwareInfo);
        /// <summary>
        /// Receives the whole binary together with an offset and a size that select the part to
        /// send, and uses the same UInt32 download id type as FirmwareUpdatePrepare.
        /// </summary>
        Task<bool> FirmwareUpdateSendNextChunk(UInt32 downloadId, byte[] BinaryFile, UInt32 offset, uint size);

        Task<bool> LockDoor(int doorNumber);
        Task<bool> UnlockDoor(int doorNumber);
        Task<bool> RestoreDoor(int doorNumber);

        /// <summary>
        /// The categoriesToLog default 4294967295U equals uint.MaxValue, with all 32 bits set;
        /// secondsToWork defaults to 0.
        /// </summary>
        Task<bool> TurnPuttyLog(bool on, uint categoriesToLog = 4294967295U, uint secondsToWork = 0U);

    }
}
