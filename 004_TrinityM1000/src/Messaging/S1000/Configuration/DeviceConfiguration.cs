/*
 * Describes one device's configuration with one property per setting, where each setter except
 * LogicalId's also sets a bit in a ModificationFlag keeper, so readers can tell which settings
 * were assigned. GetObjectData flattens the object into short string keys: it always sends
 * identity, state, name, interfaces, type, area and key, and adds other groups only when the
 * device type or an Ethernet connection calls for them. The map constructor reads the same keys
 * back, mostly through the setters, so most received keys also mark their flag. Each key written
 * by GetObjectData must keep a matching case in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MsgPack.Serialization;
using MessagePackObjectDictionary = MsgPack.MessagePackObjectDictionary;
using MessagePackObject = MsgPack.MessagePackObject;

using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Utils;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// This object relates to the DeviceConfiguration of Sirius and it holds the sections.
    /// </summary>
    public class DeviceConfiguration : MessageDataConfigurationBase
    {
        /// <summary>
        /// Since the values that are changeable vary so much a fast to work with way to know which are changed is devised here.
        /// The primary reason for the flag presentation is that it can be changed without any extra memory need.
        /// A per variable flag would for example be really expensive in memory since each boolean also has to be sized as 
        /// a byte and thus the need for the flags here to reduce data size. Also the flags do not need to be initialized to false,
        /// which will save up time otherwise.
        /// </summary>
        [Flags]
        public enum ModificationFlag : ushort
        {
            /// <summary>
            /// The sixteen values use every bit of the ushort underlying type, from 0x01 to 0x8000,
            /// so adding another flag needs a wider type.
            /// </summary>
            None = 0,
            Name = 0x01,
            Enabled = 0x02,
            ConnectedOn = 0x04,
            Device = 0x08,
            AuthenticationKey = 0x10,
            AccessScheduleId = 0x20,
            ParentAreaId = 0x40,
            SerialConfigurations = 0x80,
            IPAddress = 0x100,
            DeviceLoopAddress = 0x200,
            ExpansionCardType = 0x400,
            ExpansionCardParentDeviceId = 0x800,
            ExpansionCardOnParentId = 0x1000,
            CustomKeys = 0x2000,
            LockoutTime = 0x4000,
            InvalidLoginAttempts = 0x8000,
        }

        /// <summary>
        /// Starts at None. Within this class bits are only set, never cleared, and the same keeper
        /// instance is handed out by reference through ModificationFlags.
        /// </summary>
        private FlagsKeeper<ModificationFlag> modificationFlags = new FlagsKeeper<ModificationFlag>(ModificationFlag.None);
        public FlagsKeeper<ModificationFlag> ModificationFlags
        {
            get { return modificationFlags; }
        }

        /// <summary>
        /// LogicalId has no ModificationFlag, so assigning it, including from the ID key, leaves
        /// the flags unchanged.
        /// </summary>
        private UInt16 logicalId;
        public UInt16 LogicalId
        {
            get { return logicalId; }
            set { logicalId = value; }
        }

        String name = "Device";
        public String Name
        {
            get { return name; }
            set 
            { 
                name = value;
                // Every setter here follows this pattern: store the value, then set its bit, even
                // when the new value equals the old one.
                modificationFlags.Set(ModificationFlag.Name);
            }
        }

        private bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set 
            { 
                enabled = value;
                modificationFlags.Set(ModificationFlag.Enabled);
            }
        }

        private FlagsKeeper<CommunicationInterfaceType> connectedOn = new FlagsKeeper<CommunicationInterfaceType>();
        public FlagsKeeper<CommunicationInterfaceType> ConnectedOn
        {
            get { return connectedOn; }
            set
            {
                // Copies value.State into this existing keeper instead of storing the passed
                // object, so the instance returned by the getter never changes.
                connectedOn.Set(value.State);
                modificationFlags.Set(ModificationFlag.ConnectedOn);
            }
        }

        private DeviceType device;
        public DeviceType Device
        {
            get { return device; }
            set 
            { 
                device = value;
                modificationFlags.Set(ModificationFlag.Device);
            }
        }

        /// <summary>
        /// Fixed at 16 bytes; both the setter and the AK reader write into this array rather than
        /// replacing it.
        /// </summary>
        private Byte[] authenticationKey = new Byte[16];
        public Byte[] AuthenticationKey
        {
            // Returns the buffer itself, so writing through the returned array changes the key
            // without setting the AuthenticationKey flag.
            get { return authenticationKey; }
            set
            {
                // Copies into the fixed buffer, padding with zeros or truncating: a 10-byte value
                // fills bytes 0 to 9 and zeroes 10 to 15, while a 20-byte value keeps its first
                // 16.
                for (int i = 0; i < authenticationKey.Length; ++i)
                {
                    authenticationKey[i] = (i < value.Length) ? value[i] : (Byte)0;
                }

                modificationFlags.Set(ModificationFlag.AuthenticationKey);
            }
        }

        private UInt16 accessScheduleId;
        public UInt16 AccessScheduleId
        {
            get { return accessScheduleId; }
            set 
            { 
                accessScheduleId = value;
                modificationFlags.Set(ModificationFlag.AccessScheduleId);
            }
        }

        private UInt16 parentAreaId;
        public UInt16 ParentAreaId
        {
            get { return parentAreaId; }
            set
            {
                parentAreaId = value;
                modificationFlags.Set(ModificationFlag.ParentAreaId);
            }
        }

        /// <summary>
        /// The defaults of 60 for LockoutTime and 3 for InvalidLoginAttempts are what a keypad
        /// sends under LOT and ILA when neither the setters nor a map assigned them.
        /// </summary>
        private UInt32 lockoutTime = 60;
        public UInt32 LockoutTime
        {
            get { return lockoutTime; }
            set
            {
                lockoutTime = value;
                modificationFlags.Set(ModificationFlag.LockoutTime);
            }
        }

        private Byte invalidLoginAttempts = 3;
        public Byte InvalidLoginAttempts
        {
            get { return invalidLoginAttempts; }
            set
            {
                invalidLoginAttempts = value;
                modificationFlags.Set(ModificationFlag.InvalidLoginAttempts);
            }
        }

        private SerialConfigurationList serialConfigurations = new SerialConfigurationList();
        public SerialConfigurationList SerialConfigurations
        {
            get { return serialConfigurations; }
            set
            {
                // Unlike AuthenticationKey, this stores the passed list reference itself.
                serialConfigurations = value;
                modificationFlags.Set(ModificationFlag.SerialConfigurations);
            }
        }

        private String ipAddress = String.Empty;
        public String IPAddress
        {
            get { return ipAddress; }
            set
            {
                ipAddress = value;
                modificationFlags.Set(ModificationFlag.IPAddress);
            }
        }

        /// <summary>
        /// DeviceLoopAddress, ExpansionCardParentDeviceId and ExpansionCardOnParentId start at 1,
        /// not 0, and keep that value when their keys are absent.
        /// </summary>
        private UInt32 deviceLoopAddress = 1;
        public UInt32 DeviceLoopAddress
        {
            get { return deviceLoopAddress; }
            set
            {
                deviceLoopAddress = value;
                modificationFlags.Set(ModificationFlag.DeviceLoopAddress);
            }
        }

        private ExpansionType expansionCardType;
        public ExpansionType ExpansionCardType
        {
            get { return expansionCardType; }
            set
            {
                expansionCardType = value;
                modificationFlags.Set(ModificationFlag.ExpansionCardType);
            }
        }

        private UInt16 expansionCardParentDeviceId = 1;
        public UInt16 ExpansionCardParentDeviceId
        {
            get { return expansionCardParentDeviceId; }
            set
            {
                expansionCardParentDeviceId = value;
                modificationFlags.Set(ModificationFlag.ExpansionCardParentDeviceId);
            }
        }

        private Byte expansionCardOnParentId = 1;
        public Byte ExpansionCardOnParentId
        {
            get { return expansionCardOnParentId; }
            set
            {
                expansionCardOnParentId = value;
                modificationFlags.Set(ModificationFlag.ExpansionCardOnParentId);
            }
        }

        private CustomKeyList customKeys = new CustomKeyList();
        public CustomKeyList CustomKeys
        {
            get { return customKeys; }
            set
            {
                customKeys = value;
                modificationFlags.Set(ModificationFlag.CustomKeys);
            }
        }

        /// <summary>
        /// MessagePackIgnore keeps this per-class type tag out of the automatically serialized
        /// members.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.DeviceConfiguration; } }

        public DeviceConfiguration()
        {
        }

        /// <summary>
        /// Serialize is implemented by relaying the values from the serialized MessagePackDictionary.
        /// The Dictionary is just a tuple list implemented with the help of an array.
        /// We choose to only relay the values that are valid so to decrease the amount of memory used
        /// when the message is parsed with other architectures.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // These seven keys are written for every device; which of the rest follow depends on
            // Device and on ConnectedOn, not on the modification flags.
            data.Add("ID", LogicalId);
            data.Add("E", Enabled);
            // Names are cut to 20 characters: a 25-character name sends only its first 20, and
            // reading that back sets Name to the shorter text.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            // The interface flags travel as a single byte taken from the keeper's State.
            data.Add("CN", (Byte)ConnectedOn.State);
            data.Add("TY", (Byte)Device);
            data.Add("A", ParentAreaId);
            // The full 16-byte buffer is sent even when fewer bytes were set, zero padding
            // included.
            data.Add("AK", AuthenticationKey);
            // ADD is sent only when the Ethernet bit is set, and is cut to 31 characters.
            if (ConnectedOn.IsSet(CommunicationInterfaceType.Ethernet))
            {
                data.Add("ADD", IPAddress.Substring(0, Math.Min(IPAddress.Length, 31)));
            }
            if (Device.IsSlaveDevice())
            {
                data.Add("SP", SerialConfigurations);
            }
            // A device may pass several of these tests: a slave device sends SP and AD, a keypad
            // sends AD plus KT, AS, LOT and ILA, and an expansion card sends ET, PID and OID.
            if (Device.IsSlaveDevice() || Device.IsKeypad() || Device.IsReader())
            {
                data.Add("AD", DeviceLoopAddress);
            }
            if (Device.IsExpansionCard())
            {
                data.Add("ET", (Byte)ExpansionCardType);
                data.Add("PID", ExpansionCardParentDeviceId);
                data.Add("OID", ExpansionCardOnParentId);
            }
            if (Device.IsKeypad())
            {
                data.Add("KT", CustomKeys);
                data.Add("AS", AccessScheduleId);
                data.Add("LOT", LockoutTime);
                data.Add("ILA", InvalidLoginAttempts);
            }
        }

        /// <summary>
        /// Since the serialized data is just a Dictionary, we have to take out each value and then assign it.
        /// </summary>
        /// <param name="map">the serialized message data.</param>
        public DeviceConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys are handled in whatever order the map yields them. Unknown keys are ignored,
            // and absent keys leave defaults such as Name "Device".
            foreach (var key in map.Keys)
            {
                switch ((String)key)
                {
                    case "ID":
                        // Most cases assign through property setters, which set the matching
                        // ModificationFlag bit. ID has no flag, CN writes into the keeper directly
                        // and sets none, and AK, SP and KT change data in place and set their bits
                        // explicitly.
                        this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "E":
                        this.Enabled = map["E"].AsBoolean();
                        break;
                    case "NM":
                        this.Name = map["NM"].AsString();
                        break;
                    case "CN":
                        // Calls Set on the existing keeper rather than going through the
                        // ConnectedOn setter, so ModificationFlag.ConnectedOn is not marked here.
                        this.ConnectedOn.Set((CommunicationInterfaceType)map["CN"].AsByte());
                        break;
                    case "TY":
                        this.Device = (DeviceType)map["TY"].AsByte();
                        break;
                    case "AK":
                        // A non-array AK value is skipped entirely, leaving both the key and its
                        // flag untouched.
                        if (map["AK"].IsArray)
                        {
                            // Zeroing first makes a short list pad with zeros: a 4-byte list fills
                            // indices 0 to 3 and leaves 4 to 15 at 0.
                            Array.Clear(this.AuthenticationKey, 0, this.AuthenticationKey.Length);
                            var keys = map["AK"].AsList();
                            int index = 0;
                            foreach (var key2 in keys)
                            {
                                this.AuthenticationKey[index++] = key2.AsByte();
                                // Stops after 16 entries so a longer list cannot write past the
                                // fixed buffer.
                                if (index >= this.AuthenticationKey.Length)
                                {
                                    break;
                                }
                            }

                            modificationFlags.Set(ModificationFlag.AuthenticationKey);
                        }
                        break;
                    case "ADD":
                        this.IPAddress = map["ADD"].AsString();
                        break;
                    case "SP":
                        // Deserialize fills the existing list in place without going through the
                        // setter, so the flag is set by hand on the next line.
                        this.SerialConfigurations.Deserialize(map["SP"]);
                        modificationFlags.Set(ModificationFlag.SerialConfigurations);
                        break;
                    case "AD":
                        this.DeviceLoopAddress = map["AD"].AsUInt32();
                        break;
                    case "KT":
                        this.CustomKeys.Deserialize(map["KT"]);
                        modificationFlags.Set(ModificationFlag.CustomKeys);
                        break;
                    case "AS":
                        this.AccessScheduleId = map["AS"].AsUInt16();
                        break;
                    case "A":
                        this.ParentAreaId = map["A"].AsUInt16();
                        break;
                    case "LOT":
                        this.LockoutTime = map["LOT"].AsUInt32();
                        break;
                    case "ILA":
                        this.InvalidLoginAttempts = map["ILA"].AsByte();
                        break;
                    case "ET":
                        // Read as UInt16 and cast to Byte, which in the default unchecked context
                        // keeps only the low byte: 0x0102 becomes 0x02.
                        this.ExpansionCardType = (ExpansionType)(Byte)map["ET"].AsUInt16();
                        break;
                    case "PID":
                        this.ExpansionCardParentDeviceId = map["PID"].AsUInt16();
                        break;
                    case "OID":
                        this.ExpansionCardOnParentId = map["OID"].AsByte();
                        break;
                }
            }
        }

        public override String ToString()
        {
            var connects = new StringBuilder();
            connects.Append("ConnectedOn=[");
            int index = 0;
            // Walks every CommunicationInterfaceType value and prints the names of those set in
            // ConnectedOn.
            foreach (CommunicationInterfaceType cType in EnumHelper.GetValues<CommunicationInterfaceType>())
            {
                if (index > 0) connects.Append(",");

                if (this.ConnectedOn.IsSet(cType))
                    connects.Append(cType.ToString());

                ++index;
            }
            connects.Append("] ");

            connects.Append(String.Format("DeviceType={0} ", this.Device.ToString()));

            connects.Append(String.Format("OwnerArea=Area {0} ", this.ParentAreaId.ToString()));

            // Because this is an else-if, a device type that is both a keypad and an expansion
            // card would print only its custom keys.
            if (Device.IsKeypad())
            {
                foreach (var pair in this.CustomKeys)
                {
                    connects.Append(String.Format("CustomKeys=[Key={0} Trigger={1}] ", pair.Key, pair.Trigger));
                }
            }
            else if (Device.IsExpansionCard())
            {
                connects.Append(String.Format("ExpansionCard=[Type={0} ParentId={1} OnParentId={2}] ", ExpansionCardType.ToString(), 
                                                                                                        ExpansionCardParentDeviceId.ToString(),
                                                                                                        ExpansionCardOnParentId.ToString()));
            }

            // Enabled prints as Yes or No, and the ConnectedOn, type, area and type-specific text
            // built above follows the name.
            return String.Format("{0} LogicalId={1} Enabled={2} Name=[{3}] {4}",
                                                    base.ToString(), LogicalId,
                                                    Enabled ? "Yes" : "No",
                                                    Name,
                                                    connects);
        }
    }
}
