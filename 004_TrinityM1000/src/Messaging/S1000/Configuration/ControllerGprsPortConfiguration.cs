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
    /// The controller's port configuration data description.
    /// </summary>
    public class ControllerGprsPortConfiguration : MessageDataConfigurationBase
    {
        //=============================================================================
        // YOU CAN CHANGE THE REST OF THE MEMBERS, BUT YOU SHALL KEEP THEIR NAME
        //=============================================================================
        ushort logicalId = CommonConsts.ControllerLogicalId;
        /// <summary>
        /// The field initializer and both argument constructors fix this to
        /// CommonConsts.ControllerLogicalId. It never appears in the serialized map.
        /// </summary>
        public ushort LogicalId
        {
            get { return logicalId; }
            set { logicalId = value; }
        }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ControllerGprsPortConfiguration; } }

        public String Apn = String.Empty;
        public String UserName = String.Empty;
        public String Password = String.Empty;
        public String SimPin = String.Empty;
        /// <summary>
        /// This stays at the enum's zero value unless a constructor or the "ANT" key sets it.
        /// BackupPdpAuthentication behaves the same with "BANT".
        /// </summary>
        public GprsPdpAuthenticationType PdpAuthentication;

        public String BackupApn = String.Empty;
        public String BackupUserName = String.Empty;
        public String BackupPassword = String.Empty;
        public String BackupSimPin = String.Empty;
        public GprsPdpAuthenticationType BackupPdpAuthentication;

        public bool BackupSimEnabled;

        /// <summary>
        /// Leaves every string empty, both authentication types at their zero value and
        /// BackupSimEnabled false.
        /// </summary>
        public ControllerGprsPortConfiguration()
        {
        }

        public ControllerGprsPortConfiguration(String apn, String userName, String pwd, String simPin,
                                               String backupApn, String backupUserName, String backupPwd, String backupSimPin,
                                               bool backupSimEnabled, GprsPdpAuthenticationType pdpAuthType, GprsPdpAuthenticationType pdpBackupAuthType)
        {
            LogicalId = CommonConsts.ControllerLogicalId;
            // Arguments are stored unchecked. GetObjectData reads Length on every string, so pass
            // String.Empty rather than null for unused fields.
            Apn = apn;
            UserName = userName;
            Password = pwd;
            SimPin = simPin;
            this.PdpAuthentication = pdpAuthType;

            BackupApn = backupApn;
            BackupUserName = backupUserName;
            BackupPassword = backupPwd;
            BackupSimPin = backupSimPin;
            BackupPdpAuthentication = pdpBackupAuthType;

            BackupSimEnabled = backupSimEnabled;
        }

        /// <summary>
        /// Serialize is implemented by relaying the values from the serialized MessagePackDictionary.
        /// The Dictionary is just a tuple list implemented with the help of an array.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Authentication types are sent as one byte and read back with AsByte, so their
            // numeric values must fit in 0..255.
            data.Add("ANT", (Byte)PdpAuthentication);
            // Strings are cut to field limits before sending: APN 63 chars, user name and password
            // 31, SIM PIN 4. A 70-char APN sends its first 63 chars, and a 6-digit PIN sends its
            // first 4. Shorter strings pass unchanged.
            data.Add("APN", Apn.Substring(0, Math.Min(Apn.Length, 63)));
            data.Add("UN", UserName.Substring(0, Math.Min(UserName.Length, 31)));
            data.Add("PW", Password.Substring(0, Math.Min(Password.Length, 31)));
            data.Add("PP", SimPin.Substring(0, Math.Min(SimPin.Length, 4)));

            data.Add("BANT", (Byte)BackupPdpAuthentication);
            data.Add("BPN", BackupApn.Substring(0, Math.Min(BackupApn.Length, 63)));
            data.Add("BUN", BackupUserName.Substring(0, Math.Min(BackupUserName.Length, 31)));
            data.Add("BPW", BackupPassword.Substring(0, Math.Min(BackupPassword.Length, 31)));
            data.Add("BPP", BackupSimPin.Substring(0, Math.Min(BackupSimPin.Length, 4)));

            data.Add("BSE", BackupSimEnabled);
        }

        /// <summary>
        /// Since the serialized data is just a Dictionary, we have to take out each value and then assign it.
        /// </summary>
        /// <param name="map">the serialized message data.</param>
        public ControllerGprsPortConfiguration(MessagePackObjectDictionary map)
            : base(map)
        {
            LogicalId = CommonConsts.ControllerLogicalId;

            // Unknown keys are ignored and missing keys keep the field defaults. Received strings
            // are not cut back to the send limits.
            foreach (var key in map.Keys)
            {
                switch ((String)key)
                {
                    case "ANT":
                        PdpAuthentication = (GprsPdpAuthenticationType)map["ANT"].AsByte();
                        break;
                    // If AsString yields null, the ?? keeps Replace from running on it. Every NUL
                    // is removed, not only trailing ones, so "apn\0\0" becomes "apn".
                    case "APN":
                        // Trim the string from any trailing null terminations
                        Apn = (map["APN"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "UN":
                        // Trim the string from any trailing null terminations
                        UserName = (map["UN"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "PW":
                        // Trim the string from any trailing null terminations
                        Password = (map["PW"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "PP":
                        // Trim the string from any trailing null terminations
                        SimPin = (map["PP"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "BANT":
                        BackupPdpAuthentication = (GprsPdpAuthenticationType)map["BANT"].AsByte();
                        break;
                    case "BPN":
                        // Trim the string from any trailing null terminations
                        BackupApn = (map["BPN"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "BUN":
                        // Trim the string from any trailing null terminations
                        BackupUserName = (map["BUN"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "BPW":
                        // Trim the string from any trailing null terminations
                        BackupPassword = (map["BPW"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "BPP":
                        // Trim the string from any trailing null terminations
                        BackupSimPin = (map["BPP"].AsString() ?? String.Empty).Replace("\0", String.Empty);
                        break;
                    case "BSE":
                        BackupSimEnabled = map["BSE"].AsBoolean();
                        break;
                }
            }
        }

        public override String ToString()
        {
            // Password and SimPin appear in this text exactly as stored.
            return String.Format("{0} LogicalId={1} Main=[{2}:{3}:{4}:{5}:{6}] Backup=[{7}:{8}:{9}:{10}:{11}] Backup SIM Enabled: {12}",
                 base.ToString(), LogicalId, PdpAuthentication, Apn, UserName, Password, SimPin, BackupPdpAuthentication, BackupApn, BackupUserName, BackupPassword, BackupSimPin, BackupSimEnabled);
        }
    }
}
