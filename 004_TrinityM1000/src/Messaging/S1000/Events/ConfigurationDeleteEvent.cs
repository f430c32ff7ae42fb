/*
 * Reports a deleted configuration node by its owner id, node type and node id, converting these to
 * and from a MessagePack map. GetObjectData writes FID, CTY and CID after the base entries, and
 * the map constructor reads them back after the base constructor. The node type reuses
 * SerializedDataType and is carried as a ushort.
 */
using System.Collections.Generic;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Events
{
    /// <summary>
    /// Configuration node deleted event.
    /// </summary>
    public class ConfigurationDeleteEvent : MessageDataEventBase
    {
        #region Properties and Fields

        /// <summary>
        /// unique id, either controller or server
        /// </summary>
        public ulong ConfigurationId;

        /// <summary>
        /// The type of the deleted configuration node.
        /// </summary>
        public SerializedDataType ConfigurationNodeType;

        /// <summary>
        /// The logical id of the deleted configuration node.
        /// </summary>
        public ushort ConfigurationNode;

        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ConfigurationDeleteEvent; } }

        #endregion Properties and Fields

        #region Construction

        public ConfigurationDeleteEvent()
            : base()
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            // FID holds the full 64-bit id and is read back with AsUInt64, so no part of it is
            // lost.
            data.Add("FID", ConfigurationId);
            // The type tag is sent as its ushort value, matching the AsUInt16 read below.
            data.Add("CTY", (ushort)ConfigurationNodeType);
            data.Add("CID", ConfigurationNode);
        }

        public ConfigurationDeleteEvent(MessagePackObjectDictionary map)
            : base(map)
        {
            // Unknown keys are skipped. Any of FID, CTY or CID that is missing stays zero, so CTY
            // then maps to whatever SerializedDataType has at 0.
            foreach (MessagePackObject key in map.Keys)
            {
                switch (((string)key))
                {
                    case "FID":
                        ConfigurationId = map["FID"].AsUInt64();
                        break;

                    case "CTY":
                        // The cast is unchecked: a ushort with no matching SerializedDataType
                        // member still becomes a value and prints as its number.
                        ConfigurationNodeType = (SerializedDataType)map["CTY"].AsUInt16();
                        break;

                    case "CID":
                        ConfigurationNode = map["CID"].AsUInt16();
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
            // Example: owner 5, node 3 of type AreaModeChangeEvent prints as "ConfigurationId=5
            // ConfigurationNodeType=AreaModeChangeEvent ConfigurationNode=3".
            return string.Format("{0} ConfigurationId={1} ConfigurationNodeType={2} ConfigurationNode={3}", base.ToString(), ConfigurationId, ConfigurationNodeType, ConfigurationNode);
        }

        #endregion
    }
}
