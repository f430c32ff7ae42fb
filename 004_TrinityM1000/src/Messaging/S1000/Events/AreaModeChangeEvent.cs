/*
 * Carries an area's logical id, a success flag and the new AreaState, converting them to and from
 * a MessagePack map. GetObjectData writes ID, SUCC and NST after the base entries. The map
 * constructor reads them back after the base constructor, turning the NST byte back into an
 * AreaState.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Area mode change event.
    /// </summary>
    public class AreaModeChangeEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// true = the area mode changed successfully.
        /// </summary>
        public bool AreaModeChangeSuccess;

        /// <summary>
        /// The new mode of the area.
        /// </summary>
        public AreaState NewAreaMode;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.AreaModeChangeEvent; } }

        #endregion Properties and Fields

        #region Construction

        public AreaModeChangeEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            data.Add("SUCC", AreaModeChangeSuccess);
            // The enum is sent as a single byte and read back with AsByte, so both directions must
            // keep using a byte for NST.
            data.Add("NST", (byte)NewAreaMode);
        }

        public AreaModeChangeEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "SUCC":
                        AreaModeChangeSuccess = map["SUCC"].AsBoolean();
                        break;

                    case "NST":
                        // The cast does not check the value. A byte of 7 becomes (AreaState)7
                        // whether or not AreaState names 7, and ToString then prints just "7".
                        NewAreaMode = (AreaState)map["NST"].AsByte();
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
            // The printed order (NewAreaMode before AreaModeChangeSuccess) differs from the write
            // order. This only affects text output, not the map.
            return string.Format("{0} LogicalId={1} NewAreaMode={2} AreaModeChangeSuccess={3}", base.ToString(), LogicalId, NewAreaMode, AreaModeChangeSuccess);
        }

        #endregion
    }
}
