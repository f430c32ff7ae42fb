using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using MsgPack;
using MsgPack.Serialization;

using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// User configuration.
    /// </summary>
    public class UserConfiguration : MessageDataConfigurationBase
    {
        /// <summary>
        /// Rebuild max number of users. Retained for backwards compatibility.
        /// </summary>
        public static UInt32 MaxUserId = 99999;

        /// <summary>
        /// Rebuild max number of pins. Retained for backwards compatibility.
        /// </summary>
        public static UInt32 MaxUserPin = 99999999;

        /// <summary>
        /// Credential type.
        /// </summary>
        public UserCredentialType CredentialType;

        /// <summary>
        /// Number of bits used for card number.
        /// </summary>
        public Byte CredentialBitLength;

        /// <summary>
        /// Array of bytes containing card's number.
        /// </summary>
        public Byte[] CardNumber = new Byte[16];

        /// <summary>
        /// User name.
        /// </summary>
        public String Name = "User 1";

        /// <summary>
        /// User 32bit number.
        /// </summary>
        public UInt32 UserId;

        /// <summary>
        /// User Pin.
        /// </summary>
        public UInt32 Pin;

        /// <summary>
        /// Array of role ids for user roles membership.
        /// </summary>
        public UInt16[] Roles = new UInt16[8];

        /// <summary>
        /// Valid date from. This indicates when the user has the credential enabled
        /// </summary>
        public DateTime ValidFromDate = DateTimeUtils.MinConfigurationNodeDate;

        /// <summary>
        /// Valid date to. This indicates when the user credential has expired
        /// </summary>
        public DateTime ValidToDate = DateTimeUtils.MaxConfigurationNodeDate;

        /// <summary>
        /// The exact meaning of user type is now free. The only requirement is that
        /// it needs to be mapped to only 2 possible states on the ui, and this is done
        /// by any given client, and for H14 it is simply DU vs not DU.
        ///
        /// For H12 the 2 options are Normal and Duress user types.
        ///
        /// If no value is explicitly given, is assumed to be Normal.
        /// </summary>
        public UserType UserType;

        /// <summary>
        /// User sub type.
        /// </summary>
        public UserSubType UserSubType;

        /// <summary>
        /// Indication that user configuration is enabled.
        /// </summary>
        public Boolean Enabled;

        /// <summary>
        /// FlagsKeeper to hold information about user's bool flags.
        /// </summary>
        private FlagsKeeper<UserFlags> Flags = new FlagsKeeper<UserFlags>();

        /// <summary>
        /// Blocked
        /// </summary>
        public Boolean Blocked
        {
            get { return Flags.IsSet(UserFlags.Blocked);}
            set 
            {
                if (value)
                    Flags.Set(UserFlags.Blocked);
                else
                    Flags.Clear(UserFlags.Blocked);
            }
        }

        /// <summary>
        /// Expired
        /// </summary>
        public Boolean Expired
        {
            get { return Flags.IsSet(UserFlags.Expired); }
            set
            {
                if (value)
                    Flags.Set(UserFlags.Expired);
                else
                    Flags.Clear(UserFlags.Expired);
            }
        }

        /// <summary>
        /// Handicap
        /// </summary>
        public Boolean Handicap
        {
            get { return Flags.IsSet(UserFlags.Handicap); }
            set
            {
                if (value)
                    Flags.Set(UserFlags.Handicap);
                else
                    Flags.Clear(UserFlags.Handicap);
            }
        }

        /// <summary>
        /// Executive
        /// </summary>
        public Boolean Executive
        {
            get { return Flags.IsSet(UserFlags.Executive); }
            set
            {
                if (value)
                    Flags.Set(UserFlags.Executive);
                else
                    Flags.Clear(UserFlags.Executive);
            }
        }

        /// <summary>
        /// BleUser
        /// </summary>
        public Boolean BleUser
        {
            get { return Flags.IsSet(UserFlags.BleUser); }
            set
            {
                if (value)
                    Flags.Set(UserFlags.BleUser);
                else
                    Flags.Clear(UserFlags.BleUser);
            }
        }

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.UserConfiguration; } }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public UserConfiguration()
        {
        }

        /// <summary>
        /// Gets object data that is to be serialized
        /// </summary>
        /// <param name="data"></param>
        public override void GetObjectData(ref Dictionary<String, Object> data)
        {
            // E, CT, L and PIN are always sent. CN is added only for Card credentials and UID only
            // for UserId. Other credential types send neither.
            data.Add("E", Enabled);
            data.Add("CT", (Byte)CredentialType);
            data.Add("L", CredentialBitLength);
            data.Add("PIN", Pin);
            if (this.CredentialType == UserCredentialType.Card)
            {
                // The whole 16-byte array is sent, whatever CredentialBitLength says is
                // significant.
                data.Add("CN", CardNumber);
            }
            else if (this.CredentialType == UserCredentialType.UserId)
            {
               data.Add("UID", UserId);
            }
            // Name must not be null. It is cut to at most 20 characters: a 25-character name sends
            // its first 20.
            data.Add("NM", Name.Substring(0, Math.Min(Name.Length, 20)));
            data.Add("UT", (Byte)UserType);
            data.Add("UST", (Byte)UserSubType);

            // Each flag bit goes out as its own boolean key, so the map constructor can rebuild
            // Flags one property at a time.
            data.Add("BK", this.Blocked);
            data.Add("EX", this.Expired);
            data.Add("HA", this.Handicap);
            data.Add("EC", this.Executive);
            data.Add("BLU", this.BleUser);

            // All eight role slots are sent, unused zero entries included.
            data.Add("UR", this.Roles);

            data.Add("VF", DateTimeUtils.ToLorvevikTimeFromUTC(ValidFromDate));
            data.Add("VT", DateTimeUtils.ToLorvevikTimeFromUTC(ValidToDate));
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public UserConfiguration(MessagePackObjectDictionary map)
        : base(map)
        {
            // Keys are handled in map order. Absent keys leave the field initializers in place:
            // Name "User 1", the min and max configuration dates, zeroed arrays and cleared flags.
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "CT":
                        // The 32 set here holds only if "L" comes before "CT" or not at all. An
                        // "L" key that comes later replaces it.
                        CredentialType = (UserCredentialType)map["CT"].AsByte();
                        if (CredentialType == UserCredentialType.UserId)
                            CredentialBitLength = 32;
                        break;
                    case "L":
                        CredentialBitLength = map["L"].AsByte();
                        break;
                    case "PIN":
                        Pin = map["PIN"].AsUInt32();
                        break;

                    case "CN":  // CARD Numbers - using corrected array address limit
                        // A non-array CN is ignored, and CardNumber keeps its earlier contents.
                        if (map["CN"].IsArray)
                        {
                            // Clearing first keeps bytes from an earlier value from lingering. A
                            // 4-byte list leaves bytes 4–15 at zero. Entries beyond the sixteenth
                            // are dropped.
                            Array.Clear(CardNumber, 0, CardNumber.Length);
                            Int32 k = 0;
                            foreach (MessagePackObject n in map["CN"].AsList())
                            {
                                CardNumber[k++] = n.AsByte();
                                if (k >= CardNumber.Length)
                                    break;
                            }
                        }
                        break;
                    case "UID":
                        UserId = map["UID"].AsUInt32();
                        break;
                    case "NM":
                        Name = map["NM"].AsString();
                        break;
                    case "UT":
                        UserType = (UserType)map["UT"].AsByte();
                        break;
                    case "UST":
                        UserSubType = (UserSubType)map["UST"].AsByte();
                        break;
                    case "BK":
                        Blocked = map["BK"].AsBoolean();
                        break;
                    case "EX":
                        Expired = map["EX"].AsBoolean();
                        break;
                    case "HA":
                        Handicap = map["HA"].AsBoolean();
                        break;
                    case "EC":
                        Executive = map["EC"].AsBoolean();
                        break;
                    case "BLU":
                        BleUser = map["BLU"].AsBoolean();
                        break;
                    case "UR":  // Roles
                        // Roles is not cleared first. A shorter list overwrites only the leading
                        // slots, and the rest keep their earlier values (zero in a fresh object).
                        // Entries beyond the eighth are dropped.
                        if (map["UR"].IsArray)
                        {
                            Int32 k = 0;
                            foreach (MessagePackObject n in map["UR"].AsList())
                            {
                                if (k >= Roles.Length)
                                    break;
                                Roles[k++] = n.AsUInt16();
                            }
                        }
                        break;
                    case "VF":
                        // Dates are read as a UInt32 through FromUTCTime, while GetObjectData
                        // writes them through ToLorvevikTimeFromUTC.
                        ValidFromDate = DateTimeUtils.FromUTCTime(map["VF"].AsUInt32());
                        break;
                    case "VT":
                        ValidToDate = DateTimeUtils.FromUTCTime(map["VT"].AsUInt32());
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns build-in user for a give id if defined. Otherwise, it will return String representation of parameter.
        /// </summary>
        /// <param name="userId">Id of user.</param>
        /// <returns>A <see cref="System.String"/> that represents user id number.</returns>
        public static String GetBuildinUser(uint userId)
        {
            // Enum.IsDefined throws unless BuiltinUsers has uint as its underlying type, because
            // the boxed value's type must match.
            if (Enum.IsDefined(typeof(BuiltinUsers), userId))
                return ((BuiltinUsers)userId).ToString();
            return userId.ToString();
        }

        /// <summary>
        /// Compares UserConfiguration with another UserConfiguration to determine if they refer to the same user.
        /// </summary>
        /// <param name="config">Controller's configuration of a user to compare to.</param>
        /// <returns>Compare result</returns>
        public bool IsSameAs(UserConfiguration config)
        {
            // A null argument is never the same user.
            if (config == null)
                return false;

            // Identity comes first, as defined by UserConfigurationKey. The remaining checks
            // compare the editable settings.
            UserConfigurationKey key1 = new UserConfigurationKey(this);
            UserConfigurationKey key2 = new UserConfigurationKey(config);

            if (!key1.Equals(key2))
                return false;

            if (Enabled != config.Enabled)
                return false;

            // String.Compare with no options is case-sensitive and culture-sensitive, so "bob" and
            // "Bob" differ here.
            if (String.Compare(Name, config.Name) != 0)
                return false;

            if (Pin != config.Pin)
                return false;

            // Roles must match slot by slot. The same roles in a different order, or with
            // different trailing zeros, count as different.
            if (!Roles.SequenceEqual(config.Roles))
                return false;

            if (ValidFromDate != config.ValidFromDate)
                return false;

            if (ValidToDate != config.ValidToDate)
                return false;

            if (UserType != config.UserType)
                return false;

            if (UserSubType != config.UserSubType)
                return false;

            // State holds all five flags at once, so one comparison covers Blocked, Expired,
            // Handicap, Executive and BleUser.
            if (Flags.State != config.Flags.State)
                return false;

            return true;
        }

        /// <summary>
        /// Returns string that represents this object.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this object.</returns>
        public override String ToString()
        {
            StringBuilder description = new StringBuilder();

            description.AddDescription("Enabled", Enabled ? "Yes" : "No");
            description.AddDescription("UserName", Name);
            description.AddDescription("CredentialType", CredentialType.ToString());
            if (this.CredentialType == UserCredentialType.Card)
            {
                // Bits round up to whole bytes: 26 bits gives 3 + 1 = 4 bytes, and 32 bits gives
                // exactly 4. CredentialBitLength must be at most 128, or the range passes the end
                // of the 16-byte array.
                Int32 len = CredentialBitLength / 8 + (CredentialBitLength % 8 == 0 ? 0 : 1);
                description.AddDescription("CardNumber", BitConverter.ToString(this.CardNumber, 0, len));
                description.AddDescription("CardBitLength", CredentialBitLength);
            }
            else if (this.CredentialType == UserCredentialType.UserId)
            {
                description.AddDescription("UserId", UserId.ToString());
            }
            // The PIN is always shown masked, never as its value.
            description.AddDescription("Pin", "****");
            // "hh" is a 12-hour clock with no AM/PM marker, so 13:05 and 01:05 print the same.
            description.AddDescription("ValidFrom", ValidFromDate.ToString("dd/MM/yyyy hh:mm:ss"));
            description.AddDescription("ValidTo", ValidToDate.ToString("dd/MM/yyyy hh:mm:ss"));
            return String.Format("{0} {1}", base.ToString(), description.ToString());
        }
    }
}
