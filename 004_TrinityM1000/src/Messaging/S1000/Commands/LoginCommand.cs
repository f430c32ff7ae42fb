/*
 * Holds a login request with a user id, a PIN, an application type and a timestamp, and converts
 * it to and from MessagePack maps under UI, UP, AT and TS. The user id is range-checked in its
 * setter. Both non-default constructors assign through the properties, so the check also applies
 * to values read from a map.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class LoginCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.LoginCommand; } }

        /// <summary>
        /// Defaults to 99999, the highest value the setter accepts.
        /// </summary>
        private uint userId = 99999;
        public uint UserId
        {
            get { return userId; }
            // Values 0 to 99999 are accepted and 100000 throws ArgumentException. When such a
            // value arrives under UI, the exception propagates out of the map constructor.
            set { if (value > 99999) throw new ArgumentException("UserId is not correct."); userId = value; }
        }

        private uint userPin = 99999999;
        public uint UserPin
        {
            get { return userPin; }
            set { userPin = value; }
        }

        public DateTime Timestamp = DateTime.Now;
        public ApplicationTypeEnum ApplicationType;

        public LoginCommand() { }

        public LoginCommand(uint userId, uint userPin, ApplicationTypeEnum appType)
        {
            UserId = userId;
            UserPin = userPin;
            ApplicationType = appType;
        }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("UI", UserId);         // User Id
            // The PIN is written as its number, and unlike UserId it has no range check.
            data.Add("UP", UserPin);        // User Pin
            // ApplicationType goes on the wire as one byte and is cast back from AsByte, so its
            // values must fit in 0 to 255.
            data.Add("AT", (byte)ApplicationType);    // Application type
            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());   // DateTime
        }
        #endregion Json

        #region Serialization
        public LoginCommand(MessagePackObjectDictionary map) : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "UI":      // User Id
                        UserId = map["UI"].AsUInt32();
                        break;
                    case "UP":      // User Pin
                        UserPin = map["UP"].AsUInt32();
                        break;
                    case "AT":      // Application type
                        ApplicationType = (ApplicationTypeEnum)map["AT"].AsByte();
                        break;
                    case "TS":      // Timestamp
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            // The PIN is shown as **** so this text does not contain it.
            return string.Format("{0} UserId={1} UserPin={2} Type={3} Timestamp={4}", base.ToString(), UserId, "****", ApplicationType.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
