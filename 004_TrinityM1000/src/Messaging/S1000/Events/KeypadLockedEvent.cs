/*
 * Reports a keypad becoming locked or unlocked, carrying the keypad's logical id and a lock flag
 * packed under "ID" and "LOCK". The map constructor reads the same keys back. Grade treats a lock
 * as an alarm and an unlock as a restore, and ToString prints the id with "Locked" or "Unlocked".
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class KeypadLockedEvent : MessageDataEventBase
    {
        #region Properties and Fields
        /// <summary>
        /// The MRT logical id for the device.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Is the keypad locked.
        /// </summary>
        public bool Locked;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.KeypadLockedEvent; } }

        #endregion Properties and Fields

        #region Construction

        public KeypadLockedEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // Packed as a boolean and read back with AsBoolean.
            data.Add("LOCK", Locked);
        }

        public KeypadLockedEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored. A map without "LOCK" gives Locked = false, which Grade
            // then reports as Restoring.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "LOCK":
                        Locked = map["LOCK"].AsBoolean();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides
        /// <summary>
        /// Lets generic event handling find the keypad this event is about without knowing this
        /// class.
        /// </summary>
        public override ushort InformativeLogicalId
        {
            get
            {
                return LogicalId;
            }
        }

        public override EventGradeType Grade
        {
            get
            {
                // This is the reverse of the online events: here true, meaning locked, is the
                // alarm state, and false is the restore.
                if (Locked)
                {
                    return EventGradeType.InAlarm;
                }
                else
                {
                    return EventGradeType.Restoring;
                }
            }
        }

        public override string ToString()
        {
            // For example, id 5 and locked prints "Keypad Id = 5 Locked" after the base text.
            return string.Format("{0} Keypad Id = {1}{2}", base.ToString(), LogicalId, Locked ? " Locked" : " Unlocked");
        }

        #endregion
    }
}
