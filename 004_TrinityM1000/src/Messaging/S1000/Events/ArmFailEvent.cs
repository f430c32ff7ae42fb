/*
 * Carries an area's logical id and the reason it failed to arm, converting them to and from a
 * MessagePack map. GetObjectData writes ID and FTAR after the base entries. The map constructor
 * reads them back after the base constructor, recovering the reason from a single byte.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Area failed to arm event.
    /// </summary>
    public class ArmFailEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Reason the area failed to arm.
        /// </summary>
        public AreaFailedToArmReason FailedToArmReason;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArmFailEvent; } }

        #endregion Properties and Fields

        #region Construction

        public ArmFailEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // The reason goes out as its byte value, matching the AsByte read below.
            data.Add("FTAR", (byte)FailedToArmReason);
        }

        public ArmFailEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored. A missing FTAR leaves FailedToArmReason at the enum's zero
            // value.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "FTAR":
                        // There is no range check here: a byte of 12 becomes
                        // (AreaFailedToArmReason)12 even if no member has that value, and it
                        // prints as "12".
                        FailedToArmReason = (AreaFailedToArmReason)map["FTAR"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} FailedToArmReason={2}", base.ToString(), LogicalId, FailedToArmReason);
        }

        #endregion
    }
}
