using System;
using System.Collections.Generic;
using MsgPack.Serialization;
using MessagePackObjectDictionary = MsgPack.MessagePackObjectDictionary;
using MessagePackObject = MsgPack.MessagePackObject;

using LORVEVIK.Embedded.Common.S1000;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    /// <summary>
    /// The controller's WiFi port configuration data description.
    /// </summary>
    public class ControllerWiFiPortConfiguration : MessageDataConfigurationBase
    {
        //=============================================================================
        // YOU CAN CHANGE THE REST OF THE MEMBERS, BUT YOU SHALL KEEP THEIR NAME
        //=============================================================================

        ushort logicalId = CommonConsts.ControllerLogicalId;
        /// <summary>
        /// LogicalId is never serialized, and every constructor resets it to the controller's id.
        /// </summary>
        public ushort LogicalId
        {
            get { return logicalId; }
            set { logicalId = value; }
        }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ControllerWiFiPortConfiguration; } }

        public WiFiFunctionType Function;

        public String SSIDName = "Test";
        public String Password = "password";
        public WiFiSecurityType Security = WiFiSecurityType.WPAAndWPA2;
        public JalvemexWiFiRegionType Region = JalvemexWiFiRegionType.EU;
        public WiFiHiddenType Hidden;

        public ControllerWiFiPortConfiguration()
        {
            LogicalId = CommonConsts.ControllerLogicalId;
        }

        public ControllerWiFiPortConfiguration(WiFiFunctionType wiFiFunctionType, String ssidName, String pwd, WiFiSecurityType securityType, JalvemexWiFiRegionType regionType, WiFiHiddenType hiddenType)
        {
            LogicalId = CommonConsts.ControllerLogicalId;
            Function = wiFiFunctionType;
            SSIDName = ssidName;
            Password = pwd;
            Security = securityType;
            Region = regionType;
            Hidden = hiddenType;
        }

        /// <summary>
        /// Serialize is implemented by relaying the values from the serialized MessagePackDictionary.
        /// The Dictionary is just a tuple list implemented with the help of an array.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // The enum values go on the wire as single bytes.
            data.Add("WFTY", (Byte)Function);
            // The SSID is capped at 31 characters and the password at 63 before sending. Longer
            // values are cut, not rejected.
            data.Add("SSID", SSIDName.Substring(0, Math.Min(SSIDName.Length, 31)));
            data.Add("WFPW", Password.Substring(0, Math.Min(Password.Length, 63)));
            data.Add("WFSC", (Byte)Security);
            data.Add("WFRG", (Byte)Region);
            data.Add("WFHD", (Byte)Hidden);
        }

        /// <summary>
        /// Since the serialized data is just a Dictionary, we have to take out each value and then assign it.
        /// </summary>
        /// <param name="map">the serialized message data.</param>
        public ControllerWiFiPortConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            LogicalId = CommonConsts.ControllerLogicalId;

            foreach (var key in map.Keys)
            {
                switch ((String)key)
                {
                    case "WFTY":
                        // Casting a byte to an enum does not check the range, so an unknown value
                        // is kept as its raw number.
                        Function = (WiFiFunctionType)map["WFTY"].AsByte();
                        break;
                    case "SSID":
                        String ssidName = String.Empty;
                        // A value that cannot be read as a string leaves the SSID empty instead of
                        // failing the whole message.
                        try
                        {
                            ssidName = map["SSID"].AsString() ?? String.Empty;
                        }
                        catch(Exception)
                        {
                            // Sometimes the configuration message contains an empty SSID; don't panic, just bypass this step
                        }
                        // Embedded NUL characters are removed, so "Lab\0\0" becomes "Lab".
                        SSIDName = ssidName.Replace("\0", String.Empty);
                        break;
                    case "WFPW":
                        var pwd = map["WFPW"].AsString();
                        // A nil password keeps the current value, which is "password" unless it
                        // was changed.
                        if (pwd != null) Password = pwd.Replace("\0", String.Empty);
                        break;
                    case "WFSC":
                        Security = (WiFiSecurityType)map["WFSC"].AsByte();
                        break;
                    case "WFRG":
                        Region = (JalvemexWiFiRegionType)map["WFRG"].AsByte();
                        break;
                    case "WFHD":
                        Hidden = (WiFiHiddenType)map["WFHD"].AsByte();
                        break;
                }
            }
        }

        public override String ToString()
        {
            // Hidden shows as "Visible" only when its value is 0; any other value reads "Hidden".
            // The password is left out of the text.
            return String.Format("{0} LogicalId={1} Function={2} SSID=[{3}] Hidden=[{4}] Security=[{5}]",
                 base.ToString(), LogicalId, Function.ToString(), SSIDName, Hidden == 0 ? "Visible" : "Hidden", Security.ToString());
        }
    }
}
