/*
 * Defines configuration records exchanged as MessagePack maps: a reader, a set of time schedules,
 * a set of user roles and the controller's second Ethernet port. It also defines a comparable key
 * that identifies a user by card number or user id. Each record writes its fields into a
 * short-keyed dictionary in GetObjectData and reads them back in a constructor that takes the
 * decoded map. That constructor passes the map to the base class first and ignores unknown keys.
 * Records that hold lists keep one list instance and fill it in place from the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MsgPack;
using LORVEVIK.Embedded.Common.S1000;
using MessagePack = MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// Reader configuration
    /// </summary>
    public class ReaderConfiguration : MessageDataConfigurationBase
    {
        public ushort LogicalId {get;set;}
        /// <summary>
        /// ParentDeviceId, OnParentId, AreaId and AccessScheduleId are plain fields serialized
        /// under PID, OID, A and AS; both constructors leave them at 0 unless the map supplies
        /// them.
        /// </summary>
        public ushort ParentDeviceId;
        public byte OnParentId;
        /// <summary>
        /// AreaId
        /// </summary>
        public ushort AreaId;
        public ushort AccessScheduleId;
        public string Name;
        public bool Enabled;
        /// <summary>
        /// Only the ReportEvents and HighLowEventPriority flags are serialized, each as its own
        /// boolean key.
        /// </summary>
        public FlagsKeeper<ReaderFlags> Flags;

        /// <summary>
        /// This is excluded from automatic MessagePack serialization; it identifies the record kind
        /// and is not itself a data field.
        /// </summary>
        [MsgPack.Serialization.MessagePackIgnore]
        public override SerializedDataType DataType {
          get { return SerializedDataType.ReaderConfiguration; }
        }
		
        /// <summary>
        /// Ctor.
        /// </summary>
        public ReaderConfiguration()
        {
			LogicalId = 0;
			Enabled = false;
			Name = "Reader";
			Flags = new FlagsKeeper<ReaderFlags>();
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", LogicalId);
            data.Add("E", Enabled);
			// Name is cut to at most 20 characters on the way out, so "Main Door Reader North" (22
			// characters) is sent as "Main Door Reader Nor"; Name must not be null here.
			data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            data.Add("PID", ParentDeviceId);
            data.Add("OID", OnParentId);
            data.Add("A", AreaId);
            data.Add("AS", AccessScheduleId);
            // Flag bits travel as separate booleans under RRE and RHPE rather than as the whole
            // flag set.
            data.Add("RRE", Flags.IsSet(ReaderFlags.ReportEvents));
            data.Add("RHPE", Flags.IsSet(ReaderFlags.HighLowEventPriority));
        }
        
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="map"></param>
		public ReaderConfiguration(MsgPack.MessagePackObjectDictionary map) : base(map)
		{
			// Flags and Name are set before the loop so that keys absent from the map keep these
			// defaults; LogicalId, Enabled and the numeric fields stay 0 or false.
			Flags = new FlagsKeeper<ReaderFlags>();
			Name = "Reader";
			
			foreach (var fieldName in map.Keys)
			{
				switch ((string)fieldName)
				{
				case "ID": LogicalId = map["ID"].AsUInt16(); break;
				// Name is taken as received; the 20-character limit applies only when writing.
				case "NM": Name = map["NM"].AsString(); break;
				case "E": Enabled = map["E"].AsBoolean(); break;
				// A false value clears the flag, so the map fully decides each flag it contains.
				case "RRE": if (map["RRE"].AsBoolean()) { Flags.Set(ReaderFlags.ReportEvents); } else { Flags.Clear(ReaderFlags.ReportEvents); }; break;
				case "RHPE": if (map["RHPE"].AsBoolean()) { Flags.Set(ReaderFlags.HighLowEventPriority); } else { Flags.Clear(ReaderFlags.HighLowEventPriority); }; break;
				case "PID": ParentDeviceId = map["PID"].AsUInt16(); break;
				case "OID": OnParentId = map["OID"].AsByte(); break;
				case "A" : AreaId = map["A"].AsUInt16(); break;
				case "AS" : AccessScheduleId = map["AS"].AsUInt16(); break;
				}
			}
    	}

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Enabled={2} Name={3}",
                                 base.ToString(), LogicalId, (Enabled ? "Yes" : "No"), Name);
        }
    }

    /// <summary>
    /// TimeScheduleConfiguration configuration
    /// </summary>
    public class TimeScheduleConfiguration : MessageDataConfigurationBase
    {
        #region Fields

        private UInt16 logicalId;
        /// <summary>
        /// The list is created once per instance and never replaced; the map constructor fills it
        /// in place through Deserialize, and TimeSchedules hands out this same reference.
        /// </summary>
        private ConfigurationPairLists.TimeScheduleList timeSchedules = new ConfigurationPairLists.TimeScheduleList();

        #endregion

        #region Properties

        public UInt16 LogicalId
        {
            get { return logicalId; }
            set { logicalId = value; }
        }

        public ConfigurationPairLists.TimeScheduleList TimeSchedules
        {
            get { return timeSchedules; }
        }

        #endregion

		#region Overrides

		[MsgPack.Serialization.MessagePackIgnore]
		public override SerializedDataType DataType
		{
			get { return SerializedDataType.TimeScheduleConfiguration; }
		}
		#endregion

        /// <summary>
        /// Ctor.
        /// </summary>
        public TimeScheduleConfiguration()
        {
        }
			
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", LogicalId);
            // The list object itself is stored under TS, not a copy, so any changes made to it
            // before packing are included.
            data.Add("TS", timeSchedules);
        }
        
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="map"></param>
		public TimeScheduleConfiguration(MsgPack.MessagePackObjectDictionary map) : base(map)
		{
			foreach (var fieldName in map.Keys)
			{
				switch ((string)fieldName)
				{
				case "ID": LogicalId = map["ID"].AsUInt16(); break;
				// Deserialize receives the raw MessagePack value under TS and fills the existing
				// list.
				case "TS": timeSchedules.Deserialize(map["TS"]); break;
				}
			}
    	}

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

			sb.AddLogicalId("LogicalId", LogicalId);
			// Reports ValidCount rather than the list's total count.
			sb.AddDescription("NumberOfSchedules", TimeSchedules.ValidCount.ToString());

            return string.Format("{0} {1}", base.ToString(), sb);
        }
    }

    /// <summary>
    /// Suitable represation for UserConfiguration as a key in Dictionary
    /// </summary>
    public class UserConfigurationKey
        :IComparable
    {
        #region Fields

        /// <summary>
        /// The key is 18 bytes: byte 0 is the credential type, byte 1 the bit length, and bytes 2
        /// to 17 hold either the card number (up to 16 bytes) or the four BitConverter bytes of a
        /// user id in machine byte order. Equality, hashing and ordering all work on this array.
        /// </summary>
        byte[] pattern = new byte[18];

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a User key from card number
        /// </summary>
        /// <param name="credentialBitLength">Credential bit length</param>
        /// <param name="credential">Card number</param>
        public UserConfigurationKey(byte credentialBitLength, byte[] credential)
        {
            // Rejects null, cards longer than 16 bytes and a zero bit length; an empty array with
            // a non-zero length passes and yields a key with no card bytes.
            if (credential == null || credential.Length > 16 || credentialBitLength == 0)
            {
                throw new ArgumentException("Invalid credential");
            }

            Array.Clear(pattern, 0, pattern.Length);

            // Type and length are stored in bytes 0 and 1 of pattern, so they must be set after
            // the clear above.
            CredentialType = UserCredentialType.Card;
            CredentialBitLength = credentialBitLength;
			
			// Bits are numbered from the most significant bit of byte 0, and every bit at or past
			// credentialBitLength is cleared so the key depends only on the counted bits. For 4
			// bytes and a length of 26, i runs from 26 to 31 in byte 3, clearing bit positions 5
			// down to 0 and keeping that byte's top two bits. The caller's array is modified in
			// place.
			for (int i = credentialBitLength; i < credential.Length * 8; i++) //clear extra bits from last byte
			{
				int byteIndex = i / 8;
				int bitIndex = 8 - (i - byteIndex * 8) - 1;
				credential[byteIndex] = (byte) (credential[byteIndex] & ~(1 << bitIndex));
			}
			
            // Card bytes are placed from offset 2; a shorter card leaves the remaining bytes zero
            // from the earlier clear.
            Array.Copy(credential, 0, pattern, 2, credential.Length);
        }

        /// <summary>
        /// Constructs a User key from user ID
        /// </summary>
        /// <param name="userId">UserId > 0</param>
        public UserConfigurationKey(uint userId)
        {
            // Zero is refused; the user id is stored with a fixed bit length of 32.
            if (userId == 0)
            {
                throw new ArgumentException("Invalid userId");
            }

            Array.Clear(pattern, 0, pattern.Length);
            CredentialType = UserCredentialType.UserId;
            CredentialBitLength = 32;
            byte[] intBytes = BitConverter.GetBytes(userId);
            Array.Copy(intBytes, 0, pattern, 2, intBytes.Length);
        }

        /// <summary>
        /// Constructs a User key from card
        /// </summary>
        /// <param name="configuration">User configuration</param>
        public UserConfigurationKey(UserConfiguration configuration)
        {
            // The layout follows the configuration's credential type, and any type other than
            // UserId is stored as Card.
            if (configuration.CredentialType == UserCredentialType.UserId)
            {
                if (configuration.UserId == 0)
                {
                    throw new ArgumentException("Invalid userId");
                }

                Array.Clear(pattern, 0, pattern.Length);
                CredentialType = UserCredentialType.UserId;
                CredentialBitLength = 32;
                byte[] intBytes = BitConverter.GetBytes(configuration.UserId);
                Array.Copy(intBytes, 0, pattern, 2, intBytes.Length);
            }
            else
            {
                // Card bytes are copied as stored, without the trailing-bit masking or the
                // zero-length check of the byte-array constructor. This key therefore equals one
                // built from raw card bytes only when the stored bytes already have those bits
                // clear.
                if (configuration.CardNumber == null || configuration.CardNumber.Length > 16)
                {
                    throw new ArgumentException("Invalid credential");
                }

                Array.Clear(pattern, 0, pattern.Length);

                CredentialType = UserCredentialType.Card;
                CredentialBitLength = configuration.CredentialBitLength;
                Array.Copy(configuration.CardNumber, 0, pattern, 2, configuration.CardNumber.Length);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// User credential type
        /// </summary>
        public UserCredentialType CredentialType
        {
            get { return (UserCredentialType)pattern[0]; }
            private set { pattern[0] = (byte)value; }
        }

        /// <summary>
        /// Case for Wiegand transaction. The user providing both a Proximity card number 
        /// and a PIN, CredentialBitLength defines the bit boundry for Wiegand transaction. 
        /// This allows the entire Wiegand pattern to be returned, in the form thatcontains some of the card bits 
        /// in the Wiegand PIN
        /// </summary>
        public byte CredentialBitLength
        {
            get { return pattern[1]; }
            private set { pattern[1] = value; }
        }

		/// <summary>
		/// The stored credential bytes (empty unless the key is a user ID key)
		/// </summary>
		public byte[] Credential
        {
            get
            {
                // For a user-id key this returns 16 bytes: the four id bytes followed by 12 zeros.
                return CredentialType == UserCredentialType.UserId ? pattern.Skip(2).Take(16).ToArray() : new byte[0];
            }
        }
		
		/// <summary>
		/// User ID (0 if user ID not set)
		/// </summary>
		public uint UserId
		{
            // Reads the four bytes at offset 2 in machine byte order, the same order
            // BitConverter.GetBytes used when the key was built; card keys return 0.
            get { return CredentialType == UserCredentialType.UserId ? BitConverter.ToUInt32(pattern, 2) : 0; }
		}

        #endregion
			
        #region Object overloads

        /// <summary>
        /// Starts at 19 (the length plus 1) and, from the last byte to the first, multiplies by 257
        /// and XORs in the byte; int overflow wraps in the default unchecked context. Equal
        /// patterns give equal hashes, as Equals needs.
        /// </summary>
        public override int GetHashCode()
        {
            //Inspired by java's string gethascode
            int i = pattern.Length;
            int result = i + 1;
            while ((--i) >= 0)
            {
                result *= 257;
                result ^= pattern[i];
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            UserConfigurationKey objAsUserConfigurationKey = obj as UserConfigurationKey;
            if (objAsUserConfigurationKey == null)
            {
                return false;
            }
            // Keys are equal only when all 18 bytes match, so the type, bit length and credential
            // bytes must all agree.
            return objAsUserConfigurationKey.pattern.SequenceEqual(pattern);
        }
			
        public override string ToString()
        {
            return string.Format("Type {0} Length {1}",
                CredentialType == UserCredentialType.UserId ? "UserId" :
                (CredentialType == UserCredentialType.Card ? "Card" : "Unkown"),
                CredentialBitLength);
        }

        #endregion
			
        #region IComparable Members

        public int CompareTo(object obj)
        {
            var userConfigurationKey = obj as UserConfigurationKey;

            if (userConfigurationKey == null)
            {
                // This key sorts before null or any object that is not a UserConfigurationKey.
                return -1;
			}

			// Comparison is byte by byte, so keys order first by credential type, then by bit
			// length, then by credential bytes; both arrays are always 18 bytes, so equal arrays
			// reach the length comparison and get 0.
			for (int i = 0; i < Math.Min(pattern.Length, userConfigurationKey.pattern.Length); i++)
			{
                int result = pattern[i].CompareTo(userConfigurationKey.pattern[i]);
                if (result != 0)
                {
                    return result;
                }
			}
			
			return pattern.Length.CompareTo(userConfigurationKey.pattern.Length);
		}

        #endregion
    }

    /// <summary>
    /// Common configuration constants
    /// </summary>
    public class CommonConsts
    {
        /// <summary>
        /// Controller logical id constant
        /// </summary>
        public static UInt16 ControllerLogicalId = UInt16.MaxValue;

        /// <summary>
        /// Minimum temperature
        /// </summary>
        public static int MinTemperature = -20;
        /// <summary>
        /// Maximum temperature
        /// </summary>
        public static int MaxTemperature = 100;

        /// <summary>
        /// Default Temperature Lower Bound (Celsius)
        /// </summary>
        public static int DefaultTemperatureLowerBound = 0;
        /// <summary>
        /// Default Temperature Upper Bound (Celsius)
        /// </summary>
        public static int DefaultTemperatureUpperBound = 60;

        /// <summary>
        /// Minimum custom duration 
        /// </summary>
        public static byte MinCustomAreaModeDuration = 1;

        /// <summary>
        /// Max custom duration 
        /// </summary>
        public static byte MaxCustomAreaModeDuration = 144;
    }

    /// <summary>
    /// UserRoleConfiguration configuration
    /// </summary>
    public class UserRoleConfiguration : MessageDataConfigurationBase
    {
        
        #region Fields

        private UInt16 logicalId;
        /// <summary>
        /// One list exists per instance; Roles hands out this reference read-only and the map
        /// constructor fills it in place.
        /// </summary>
        private ConfigurationPairLists.UserRoleList roles = new ConfigurationPairLists.UserRoleList();

        #endregion

        public UInt16 LogicalId
        {
            get { return logicalId; }
            set { logicalId = value; }
        }

        public ConfigurationPairLists.UserRoleList Roles
        {
            get { return roles; }
        }

		#region Overrides
			
		[MsgPack.Serialization.MessagePackIgnore]
		public override SerializedDataType DataType
		{
			get { return SerializedDataType.UserRoleConfiguration; }
		}

        #endregion

        /// <summary>
        /// Ctor.
        /// </summary>
        public UserRoleConfiguration()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("ID", LogicalId);
            data.Add("R", roles);
        }
        
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="map"></param>
		public UserRoleConfiguration(MsgPack.MessagePackObjectDictionary map) : base(map)
		{
			foreach (var fieldName in map.Keys)
			{
				switch ((string)fieldName)
				{
				case "ID": LogicalId = map["ID"].AsUInt16(); break;
				// Deserialize receives the raw value under R and fills the existing list; ID and R
				// may arrive in any order.
				case "R": roles.Deserialize(map["R"]); break;
				}
			}
    	}

        public override string ToString()
        {
            // Unlike the time schedule record, this reports the list's full Count.
            return string.Format("{0} LogicalId={1} NumberOfRoles={2}",
                                 base.ToString(), LogicalId, Roles.Count);
        }
    }

    /// <summary>
    /// ControllerEthernet configuration
    /// </summary>
    public class ControllerEthernetPort2Configuration:MessageDataConfigurationBase
    {
        public UInt16 LogicalId {get;set;}
        /// <summary>
        /// Field initializers set each address to Any. The parameterless constructor replaces all
        /// four with None, while the string and map constructors keep Any for every address they
        /// are not given.
        /// </summary>
        public LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress IPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Any;
        public LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress Mask = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Any;
        public LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress GatewayIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Any;
        public LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress DnsServerIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Any;
        public FlagsKeeper<EthernetPortFlags> Flags;

        [MsgPack.Serialization.MessagePackIgnore]
        public override SerializedDataType DataType
        {
          get { return SerializedDataType.ControllerEthernetPort2Configuration; }
        }
		
        /// <summary>
        /// Ctor.
        /// </summary>
        public ControllerEthernetPort2Configuration()
        {
            // Every constructor uses CommonConsts.ControllerLogicalId, which is UInt16.MaxValue
            // (65535) unless it is changed at run time.
            LogicalId = CommonConsts.ControllerLogicalId;
            IPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.None;
            Mask = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.None;
            GatewayIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.None;
            DnsServerIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.None;
            Flags = new FlagsKeeper<EthernetPortFlags>();
        }

        public ControllerEthernetPort2Configuration(string ipAdress, string subNetMask,
            string gateWayIP, string dnsServerIP,
            EthernetPortFlags dhcpFlags)
        {
            LogicalId = CommonConsts.ControllerLogicalId;

            // Null, empty or whitespace-only strings are skipped, leaving the address at Any.
            if (!string.IsNullOrEmpty(ipAdress) && !string.IsNullOrWhiteSpace(ipAdress))
            {
                IPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(ipAdress);
            }

            if (!string.IsNullOrEmpty(subNetMask) && !string.IsNullOrWhiteSpace(subNetMask))
            {
                Mask = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(subNetMask);
            }

            if (!string.IsNullOrEmpty(gateWayIP) && !string.IsNullOrWhiteSpace(gateWayIP))
            {
                GatewayIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(gateWayIP);
            }

            if (!string.IsNullOrEmpty(dnsServerIP) && !string.IsNullOrWhiteSpace(dnsServerIP))
            {
                DnsServerIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(dnsServerIP);
            }

            Flags = new FlagsKeeper<EthernetPortFlags>();

            // All bits of dhcpFlags are set on a fresh flag set, although only UseDhcpSrver is
            // serialized.
            Flags.Set(dhcpFlags);
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Addresses are sent as strings, and the logical id is not written because every
            // constructor sets it to the controller constant.
            data.Add("IPA2", IPAddress.ToString());
            data.Add("IPM2", Mask.ToString());
            data.Add("IPG2", GatewayIPAddress.ToString());
            data.Add("DNS2", DnsServerIPAddress.ToString());
            data.Add("DHC2", Flags.IsSet(EthernetPortFlags.UseDhcpSrver));
        }
        
		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="map"></param>
		public ControllerEthernetPort2Configuration(MsgPack.MessagePackObjectDictionary map) : base(map)
		{
            LogicalId = CommonConsts.ControllerLogicalId;
            Flags = new FlagsKeeper<EthernetPortFlags>();
			
			foreach (var fieldName in map.Keys)
			{
				switch ((string)fieldName)
				{
                    // NUL characters are removed before parsing so that a value padded with zero
                    // bytes still parses; addresses missing from the map keep Any.
                    case "IPA2": IPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(map["IPA2"].AsString().Replace("\0", string.Empty)); break;
                    case "IPM2": Mask = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(map["IPM2"].AsString().Replace("\0", string.Empty)); break;
                    case "IPG2": GatewayIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(map["IPG2"].AsString().Replace("\0", string.Empty)); break;
                    case "DNS2": DnsServerIPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse(map["DNS2"].AsString().Replace("\0", string.Empty)); break;
                    case "DHC2": if (map["DHC2"].AsBoolean()) { Flags.Set(EthernetPortFlags.UseDhcpSrver); } else { Flags.Clear(EthernetPortFlags.UseDhcpSrver); }; break;
				}
			}
    	}

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} IPAddress={2} Mask={3} Gateway={4} DnsServer={5} UseDHCP={6}",
                                 base.ToString(), LogicalId, IPAddress.ToString(), Mask.ToString(),
                                 GatewayIPAddress.ToString(), DnsServerIPAddress.ToString(),
                                 (Flags.IsSet(EthernetPortFlags.UseDhcpSrver) ? "Enabled" : "Disabled"));
        }
    }
}
