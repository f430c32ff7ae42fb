/*
 * Carries one ARC connection going online or offline as a message-pack event, together with its
 * logical id, the network path in use and its latch status. GetObjectData writes the fields under
 * short keys after the base class's own fields, and the map constructor reads the same keys back,
 * so the two key lists must match. Grade turns the online flag into a restoring or in-alarm grade,
 * and ToString builds the log line from the same fields.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class ArcConnectionOnlineEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Is the arc connection online or offline
        /// </summary>
        public bool Online;

        /// <summary>
        /// This flags is only relavent to ARC Device.
        /// Primary network is preferred
        /// true = use primary network
        /// false = use backup network
        /// </summary>
        public bool OnPrimary;

        /// <summary>
        /// Kept out of automatic packing; the getter returns a constant, so every instance reports
        /// the same type tag.
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArcConnectionOnlineEvent; } }

        /// <summary>
        /// Is the arc connection latch or non latch event
        /// </summary>
        public AlarmLatchStatus LatchStatus;

        #endregion Properties and Fields

        #region Construction

        public ArcConnectionOnlineEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Base fields go in first. Dictionary.Add throws on a key that is already present, so
            // these keys must not repeat any key the base writes.
            base.GetObjectData(ref data);

            data.Add("ACID", LogicalId);
            data.Add("O", Online);
            // Added as the enum value itself, while the map constructor reads "LTH" back with
            // AsByte.
            data.Add("LTH", LatchStatus);
            data.Add("APP", OnPrimary);
        }

        /// <summary>
        /// Builds the event from a received map after the base has read its own keys. Unknown keys
        /// are skipped and missing keys leave the field at its default; for example, a map without
        /// "O" gives Online = false.
        /// </summary>
        public ArcConnectionOnlineEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach(MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ACID":
                        LogicalId = map["ACID"].AsUInt16();
                        break;

                    case "O":
                        Online = map["O"].AsBoolean();
                        break;

                    case "LTH":
                        // The byte is cast to the enum with no range check, so an unlisted number
                        // is kept as it is.
                        LatchStatus = (AlarmLatchStatus)map["LTH"].AsByte();
                        break;

                    case "APP":
                        OnPrimary = map["APP"].AsBoolean();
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
                // Online true gives Restoring and false gives InAlarm, so a loss of connection is
                // the alarm state.
                if (Online)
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
            // OnPrimary only changes the text while online. Online with OnPrimary false prints
            // "Status=[Online on Backup path]", while Offline prints just "Offline" whatever the
            // path flag holds.
            return string.Format("{0} ARC={1} Status=[{2}] LatchStatus=[{3}]",
                base.ToString(), LogicalId,
                Online ? "Online"+(OnPrimary?" on Primary path":" on Backup path") : "Offline",
                LatchStatus.AsString());
        }
        #endregion
    }
}
