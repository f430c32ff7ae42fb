/*
 * Carries one debug log line, with the category that wrote it, its kind and its text, to and from
 * a string-keyed MessagePack map. The two enums are written as plain bytes under "SRC" and "TYP"
 * and the text under "MSG", and the map constructor reads the same three keys back.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// One line of the controller's debug (putty) log, streamed while the log is turned on (StreamPuttyLogCommand).
    /// </summary>
    public class PuttyLogTraceEvent : MessageDataEventBase
    {
        /// <summary>
        /// Log category that wrote the line; StreamPuttyLogCommand selects categories by the bit (1 &lt;&lt; source).
        /// </summary>
        public enum PuttyLogSource : byte
        {
            /// <summary>
            /// With the (1 &lt;&lt; source) selection, LineMon is bit 0x01 and Cellular is bit
            /// 0x02.
            /// </summary>
            LineMon = 0,
            Cellular = 1,
        }

        /// <summary>
        /// Kind of the log line.
        /// </summary>
        public enum PuttyLogMsgType : byte
        {
            Info = 0,
        }

        #region Properties and Fields

        public PuttyLogSource Source;

        public PuttyLogMsgType MessageType;

        /// <summary>
        /// Starts empty, so a map without "MSG" leaves an empty text rather than a null one.
        /// </summary>
        public string MessageText = string.Empty;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.PuttyLogTraceEvent; } }

        #endregion Properties and Fields

        #region Construction

        public PuttyLogTraceEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // Enums are narrowed to their byte base so they go on the wire as small integers, not
            // as names.
            data.Add("SRC", (byte)Source);
            data.Add("TYP", (byte)MessageType);
            data.Add("MSG", MessageText);
        }

        public PuttyLogTraceEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "SRC":
                        // The byte is cast without a range check, so a value with no named member
                        // is kept and ToString prints it as a number.
                        Source = (PuttyLogSource)map["SRC"].AsByte();
                        break;

                    case "TYP":
                        MessageType = (PuttyLogMsgType)map["TYP"].AsByte();
                        break;

                    case "MSG":
                        MessageText = map["MSG"].AsString();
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
            return string.Format("{0} Source={1} Type={2} Message={3}", base.ToString(), Source, MessageType, MessageText);
        }

        #endregion
    }
}
