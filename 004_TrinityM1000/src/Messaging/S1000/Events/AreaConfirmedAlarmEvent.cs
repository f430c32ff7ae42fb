/*
 * Carries an area's logical id and a confirmed-alarm flag, converting them to and from a
 * MessagePack map. GetObjectData adds ID and CA after the base entries, and the map constructor
 * reads the same two keys once the base constructor has finished with the map.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Area confirmed alarm event.
    /// </summary>
    public class AreaConfirmedAlarmEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = the alarm in the area is confirmed.
        /// </summary>
        public bool AreaConfirmedAlarm;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AreaConfirmedAlarmEvent; } }

        #endregion Properties and Fields

        #region Construction

        public AreaConfirmedAlarmEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Base entries go in first. Dictionary.Add throws on a duplicate key, so ID and CA
            // must not repeat a key the base writes.
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("CA", AreaConfirmedAlarm);
        }

        public AreaConfirmedAlarmEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys are matched as strings; unknown ones are ignored. If CA is absent,
            // AreaConfirmedAlarm stays false, which reads the same as an explicit false.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "CA":
                        AreaConfirmedAlarm = map["CA"].AsBoolean();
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
            // Example: id 4 with the flag set prints the base text followed by "LogicalId=4
            // AreaConfirmedAlarm=True".
            return string.Format("{0} LogicalId={1} AreaConfirmedAlarm={2}", base.ToString(), LogicalId, AreaConfirmedAlarm);
        }

        #endregion
    }
}
