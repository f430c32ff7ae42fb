/*
 * Carries the identity of the controller (serial number and CPU type) and the firmware version
 * held in each of its two banks. GetObjectData adds ten entries after the base ones, and the map
 * constructor reads the same ten keys back. The bank helpers build "major.minor.build" strings
 * from the stored numbers, and ToString prints those strings in place of the raw numbers.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Sent by the controller when a subscription is established: identifies the controller and the firmware in its two banks.
    /// </summary>
    public class EstablishSubscriptionEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// Serial number of the controller.
        /// </summary>
        public string SerialNumber = string.Empty;

        /// <summary>
        /// CPU type of the controller.
        /// </summary>
        public S1000CPUTypeIdentifier CPUTypeId;

        /// <summary>
        /// Active firmware bank.
        /// </summary>
        public byte CurrentBank;

        /// <summary>
        /// Major version of the firmware in the current bank, written under "FJ".
        /// </summary>
        public byte FirmwareMajor;

        /// <summary>
        /// Minor version of the firmware in the current bank, written under "FI".
        /// </summary>
        public byte FirmwareMinor;

        /// <summary>
        /// Build number of the current bank's firmware, from 0 to 65535 as a ushort, written under
        /// "FB".
        /// </summary>
        public ushort Build;

        /// <summary>
        /// Other (passive) firmware bank.
        /// </summary>
        public byte OtherBank;

        /// <summary>
        /// Major version of the firmware in the other bank, written under "OFJ".
        /// </summary>
        public byte OtherFirmwareMajor;

        /// <summary>
        /// Minor version of the firmware in the other bank, written under "OFI".
        /// </summary>
        public byte OtherFirmwareMinor;

        /// <summary>
        /// Build number of the other bank's firmware, written under "OFB".
        /// </summary>
        public ushort OtherBuild;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.EstablishSubscriptionEvent; } }

        #endregion Properties and Fields

        #region Construction

        public EstablishSubscriptionEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // The base entries go in first. Dictionary.Add would throw if any key below repeated
            // one of the base's keys.
            base.GetObjectData(ref data);

            data.Add("SN", SerialNumber);
            // The CPU type goes out as one byte and is cast back from that byte when read.
            data.Add("CPU", (byte)CPUTypeId);
            data.Add("CFB", CurrentBank);
            data.Add("FJ", FirmwareMajor);
            data.Add("FI", FirmwareMinor);
            data.Add("FB", Build);
            data.Add("SFB", OtherBank);
            data.Add("OFJ", OtherFirmwareMajor);
            data.Add("OFI", OtherFirmwareMinor);
            data.Add("OFB", OtherBuild);
        }

        public EstablishSubscriptionEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Any key that is missing leaves its field at the default. SerialNumber keeps its
            // initial empty string, and the numeric fields stay 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "SN":
                        SerialNumber = map["SN"].AsString();
                        break;

                    case "CPU":
                        // The cast does not check the byte, so an unknown CPU code is kept as the
                        // raw number.
                        CPUTypeId = (S1000CPUTypeIdentifier)map["CPU"].AsByte();
                        break;

                    case "CFB":
                        CurrentBank = map["CFB"].AsByte();
                        break;

                    case "FJ":
                        FirmwareMajor = map["FJ"].AsByte();
                        break;

                    case "FI":
                        FirmwareMinor = map["FI"].AsByte();
                        break;

                    case "FB":
                        Build = map["FB"].AsUInt16();
                        break;

                    case "SFB":
                        OtherBank = map["SFB"].AsByte();
                        break;

                    case "OFJ":
                        OtherFirmwareMajor = map["OFJ"].AsByte();
                        break;

                    case "OFI":
                        OtherFirmwareMinor = map["OFI"].AsByte();
                        break;

                    case "OFB":
                        OtherBuild = map["OFB"].AsUInt16();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region Firmware banks

        /// <summary>
        /// Version (major.minor.build) of the firmware in the given bank, empty when the bank is neither the current nor the other one.
        /// </summary>
        public string GetBankVersion(int bank)
        {
            // The current bank is checked first, so if both bank numbers are equal this returns
            // the current version. Example: CurrentBank=1 and OtherBank=2. A bank of 1 gives the
            // current version, 2 gives something like "3.1.204" from the Other fields, and 5 gives
            // an empty string.
            if (bank == CurrentBank)
            {
                return GetCurrentBankVersion();
            }
            if (bank == OtherBank)
            {
                return string.Format("{0}.{1}.{2}", OtherFirmwareMajor, OtherFirmwareMinor, OtherBuild);
            }
            return string.Empty;
        }

        /// <summary>
        /// Version (major.minor.build) of the firmware in the active bank.
        /// </summary>
        public string GetCurrentBankVersion()
        {
            // Example: FirmwareMajor=2, FirmwareMinor=7 and Build=1043 give "2.7.1043".
            return string.Format("{0}.{1}.{2}", FirmwareMajor, FirmwareMinor, Build);
        }

        #endregion

        #region EventMessageDataBase overrides

        public override string ToString()
        {
            // The other version comes from GetBankVersion(OtherBank). When OtherBank equals
            // CurrentBank, that call returns the current version, so both brackets show the same
            // text.
            return string.Format("{0} SerialNumber={1} CPU={2} CurrentBank={3} Version=[{4}] OtherBank={5} OtherVersion=[{6}]",
                base.ToString(), SerialNumber, CPUTypeId, CurrentBank, GetCurrentBankVersion(), OtherBank, GetBankVersion(OtherBank));
        }

        #endregion
    }
}
