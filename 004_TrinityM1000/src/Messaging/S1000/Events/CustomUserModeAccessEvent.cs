/*
 * Records an area entering or leaving a custom user mode: the area's logical id, its state, the
 * custom sub-mode, an exit flag and a reason. GetObjectData packs the enums as bytes under "ST",
 * "MOD" and "RSN", with "ID" and "EXIT", and the map constructor reads the same keys back.
 * ToString turns the mode, direction and reason into a log line and flags a zero mode as invalid.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;
namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    public class CustomUserModeAccessEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// The MRT logical id of the area.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// The state of the area
        /// </summary>
        public AreaState State;

        /// <summary>
        /// The custom sub-mode; ToString treats its zero value as an invalid mode.
        /// </summary>
        public AreaSubState Mode;

        /// <summary>
        /// The field initializer runs for both constructors, so a received map without "EXIT" still
        /// gives true.
        /// </summary>
        public bool Exit = true;

        public CustomUserAccessReason Reason;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.CustomUserModeAccessEvent; } }

        #endregion Properties and Fields

        #region Construction

        /// <summary>
        /// These defaults apply only to events built locally. The map constructor does not run this
        /// body, so when a key is missing, State, Mode and Reason hold the enum's zero value, not
        /// Armed or None.
        /// </summary>
        public CustomUserModeAccessEvent()
            : base()
        {
            State = AreaState.Armed;
            Mode = AreaSubState.None;
            Exit = true;
            Reason = CustomUserAccessReason.None;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);
            // Each enum is cast to a byte and read back with AsByte, so its values must fit in
            // 0..255.
            data.Add("MOD", (byte)Mode);
            data.Add("ST", (byte)State);
            data.Add("EXIT", Exit);
            data.Add("RSN", (byte)Reason);
        }

        /// <summary>
        /// Keys may arrive in any order because each case reads its own key from the map. Unknown
        /// keys are ignored.
        /// </summary>
        public CustomUserModeAccessEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;

                    case "ST":
                        State = (AreaState)map["ST"].AsByte();
                        break;

                    case "MOD":
                        Mode = (AreaSubState)map["MOD"].AsByte();
                        break;

                    case "EXIT":
                        Exit = map["EXIT"].AsBoolean();
                        break;

                    case "RSN":
                        Reason = (CustomUserAccessReason) map["RSN"].AsByte();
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
            string messageText = "";
            // Only UserRequest and Timeout add a reason word; any other reason leaves the text
            // empty, so the line ends in a blank.
            if (Reason == CustomUserAccessReason.UserRequest)
            {
                messageText = "User Request";
            }
            else if (Reason == CustomUserAccessReason.Timeout)
            {
                messageText = "Timeout";
            }
            // Exit true prints "Exit", false prints "Enter". A Mode of zero prints "Custom
            // Mode=Invalid Custom Area Mode" instead of the enum name.
            return String.Format("{0} LogicalId={1} Status={2} {3} Custom Mode={4} {5}", 
                base.ToString(),
                LogicalId,
                State.ToString(),
                Exit ? "Exit" : "Enter",
                Mode == 0 ? "Invalid Custom Area Mode" : Mode.ToString(),
                messageText );
        }

        #endregion
    }
}
