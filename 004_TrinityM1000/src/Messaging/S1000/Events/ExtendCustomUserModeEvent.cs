/*
 * Asks for or records the extension of an area's custom user mode, carrying the area's logical id
 * and the custom sub-mode. GetObjectData packs the id under "ID" and the sub-mode as a byte under
 * "MOD", and the map constructor reads both back. ToString prints the sub-mode and flags a zero
 * value as invalid.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class ExtendCustomUserModeEvent : MessageDataEventBase
    {
        #region Properties and Fields
        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Custom sub-mode to extend; the zero value is treated as invalid by ToString.
        /// </summary>
        public AreaSubState SubMode;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ExtendCustomUserModeEvent; } }

        #endregion Properties and Fields

        #region Construction

        public ExtendCustomUserModeEvent()
            : base()
        {
            // Only locally built events get Custom1. The map constructor skips this body, so a
            // received map without "MOD" leaves SubMode at zero.
            SubMode = AreaSubState.Custom1;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // Cast to a byte and read back with AsByte, so the sub-mode values must fit in 0..255.
            data.Add("MOD", (byte)SubMode);
        }

        public ExtendCustomUserModeEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are ignored, and a missing "ID" leaves LogicalId at 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "MOD":
                        SubMode = (AreaSubState)map["MOD"].AsByte();
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion Construction

        #region EventMessageDataBase overrides
        public override ushort InformativeLogicalId
        {
            get
            {
                return LogicalId;
            }
        }

        public override string ToString()
        {
            // A SubMode of zero prints "Extend Custom Mode=Invalid Custom Area Mode"; any other
            // value prints the enum name or number.
            return String.Format("{0} LogicalId={1} Extend Custom Mode={2}",
                base.ToString(),
                LogicalId,
                SubMode == 0 ? "Invalid Custom Area Mode" : SubMode.ToString());
        }

        #endregion
    }
}
