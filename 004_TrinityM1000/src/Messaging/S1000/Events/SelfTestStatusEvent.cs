using System;

using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Self test status event.
    /// </summary>
    public class SelfTestStatusEvent : MessageDataEventBase
    {
        /// <summary>
        /// Self test device's unique identifier.
        /// </summary>
        public ushort LogicalId;

        /// <summary>
        /// Self test status.
        /// </summary>
        public SelfTestStatus STS;

        /// <summary>
        /// Self test behavior.
        /// </summary>
        public SelfTestBehavior STBH;

        /// <summary>
        /// Self test period active.
        /// </summary>
        public Byte STA;

        /// <summary>
        /// Self test period clear.
        /// </summary>
        public Byte STC;

        /// <summary>
        /// Data object type
        /// </summary>
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.SelfTestStatusEvent; } }

        /// <summary>
        /// Private constructor for message packer.
        /// </summary>
        public SelfTestStatusEvent()
        {
        }

        /// <summary>
        /// Constructor with message packer.
        /// </summary>
        public SelfTestStatusEvent(MessagePackObjectDictionary map)
        : base(map)
        {
            foreach (string key in map.Keys)
            {
                switch (key)
                {
                    case "ID": this.LogicalId = map["ID"].AsUInt16();
                        break;
                    case "STS": this.STS = (SelfTestStatus)map["STS"].AsByte();
                        break;
                    case "STBH": this.STBH = (SelfTestBehavior)map["STBH"].AsByte();
                        break;
                    case "STA": this.STA = map["STA"].AsByte();
                        break;
                    case "STC": this.STC = map["STC"].AsByte();
                        break;
                }
            }
        }
    }
}
