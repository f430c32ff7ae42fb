/*
 * Reports the state of a signal port together with GPRS modem readings: the port flag, latch
 * status, network registration, signal strength and a signal quality number. GetObjectData packs
 * each value under its own short key after the base fields, and the map constructor reads them
 * back. The SignalQualityMeasure setter limits the quality number to its allowed values for both
 * paths. Grade depends only on the port flag, and ToString adds each field through a StringBuilder
 * before appending the id.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
using System;
using System.Text;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class SignalFailEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Is the Signal Port online or offline
        /// </summary>
        public bool PortStatus = true;

        /// <summary>
        /// Is the zone latch or non latch event
        /// </summary>
        public AlarmLatchStatus PortLatchStatus;

        /// <summary>
        /// GPRS Modem Network registeration status
        /// </summary>
        public GprsNetworkRegistration NetworkRegistration;

        /// <summary>
        /// GPRS Modem signal strength on network
        /// </summary>
        public GprsNetworkSignalStrength SignalStrength = GprsNetworkSignalStrength.NoNetwork;

        /// <summary>
        /// The backing field starts at 99, the value that stands for unknown, and is changed only
        /// through the property setter.
        /// </summary>
        private byte signalQualityMeasure = 99;

        /// <summary>
        /// 99 unknown
        /// otherwise, between 0..31
        /// </summary>
        public byte SignalQualityMeasure
        {
            get
            {
                return signalQualityMeasure;
            }
            set
            {
                // Accepts 0..31 or 99 and turns anything else into 99; for example, 40 is stored
                // as 99, while 31 is kept. The first test is always true for a byte, so only the
                // upper bound matters.
                if (value >= 0 && value <= 31 || value == 99)
                {
                    signalQualityMeasure = value;
                }
                else
                {
                    signalQualityMeasure = 99;
                }
            }
        }

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.SignalFailEvent; } }

        #endregion Properties and Fields

        #region Construction

        public SignalFailEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("SGF", PortStatus);
            // The enums are cast to a byte and read back with AsByte, so their values must fit in
            // 0..255.
            data.Add("LTH", (byte)PortLatchStatus);
            data.Add("CNRG", (byte)NetworkRegistration);
            data.Add("CSGS", (byte)SignalStrength);
            // Packs the value the setter has already checked.
            data.Add("CSGQ", SignalQualityMeasure);
        }

        public SignalFailEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "SGF":
                        PortStatus = map["SGF"].AsBoolean();
                        break;

                    case "LTH":
                        PortLatchStatus = (AlarmLatchStatus)map["LTH"].AsByte();
                        break;

                    case "CNRG":
                        NetworkRegistration = (GprsNetworkRegistration)map["CNRG"].AsByte();
                        break;

                    case "CSGS":
                        SignalStrength = (GprsNetworkSignalStrength)map["CSGS"].AsByte();
                        break;
                    
                    case "CSGQ":
                        // Goes through the property, so a received value such as 50 is stored as
                        // 99.
                        SignalQualityMeasure = map["CSGQ"].AsByte();
                        break;
                    
                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override EventGradeType Grade
        {
            get
            {
                // A true flag gives Restoring and a false flag gives InAlarm.
                if (PortStatus)
                {
                    return EventGradeType.Restoring;
                }
                else
                {
                    return EventGradeType.InAlarm;
                }
            }
        }

        public override ushort InformativeLogicalId
        {
            get
            {
                return LogicalId;
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // This label prints "Failed" when PortStatus is true and "Restore (Good)" when it is
            // false.
            builder.AddDescription("PortStatus", PortStatus ? "Failed" : "Restore (Good)");
            builder.AddDescription("PortLatchStatus", PortLatchStatus.AsString());
            builder.AddDescription("NetworkRegistration", NetworkRegistration.AsString());
            builder.AddDescription("SignalStrength", SignalStrength.AsString());
            // Prints the number as stored, for example 99 when the reading is unknown.
            builder.AddDescription("SignalQualityMeasure", SignalQualityMeasure.ToString());

            return String.Format("{0} LogicalId={1} {2}",
                base.ToString(), LogicalId,
                builder.ToString());
        }
         
        #endregion
    }
}
