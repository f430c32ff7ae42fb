/*
 * Area status message body. It carries an area's logical id, state, sub-state and arm-pending
 * status, writes them into a short-keyed dictionary after the base class's entries, and rebuilds
 * them from a MessagePack map.
 */
using System.Collections.Generic;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Status
{
    public class AreaStatus : Common.S1000.MessageDataStatusBase
    {
        public ushort LogicalId;           
        public AreaState State;
        public AreaSubState Mode;
        public ArmAreaPendingType ArmPendingStatus;
        
            
        /// <summary>
        /// Excluded from MessagePack member serialization; the data type is fixed as AreaStatus for
        /// this class.
        /// </summary>
        [MsgPack.Serialization.MessagePackIgnoreAttribute]
        public override Common.S1000.SerializedDataType DataType
        {
            get { return Common.S1000.SerializedDataType.AreaStatus; }
        }

        public AreaStatus()
            : base()
        {
            // These defaults apply only to this constructor; the map constructor below leaves
            // State and Mode at their zero values unless the map supplies them.
            State = AreaState.Armed;
            Mode = AreaSubState.None;
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
            // Dictionary.Add throws on a duplicate key, so the base class must not use any of
            // these four keys.
            data.Add("ID", LogicalId);
            data.Add("ST", (byte)State);
            data.Add("MOD", (byte)Mode);
            data.Add("PS", (byte)ArmPendingStatus);
        }

        public AreaStatus(MessagePackObjectDictionary map)
            : base(map)
        {
            // Keys the switch does not recognise are skipped, and each known field is read from
            // the map under its own key.
            foreach (MessagePackObject item in map.Keys)
            {
                var key = (string)item;
                switch (key)
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "ST":
                        State = (AreaState)(map["ST"].AsByte());
                        break;
                    case "MOD":
                        Mode = (AreaSubState)map["MOD"].AsByte();
                        break;
                    case "PS":
                        ArmPendingStatus = (ArmAreaPendingType)map["PS"].AsByte();
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} LogicalId={1} Status={2} Mode={3} ArmPendingStatus={4}", base.ToString(), LogicalId,
                                 State.ToString(),
                                 Mode == AreaSubState.None ? "No Sub-State" : Mode.ToString(),
                                 ArmPendingStatus.ToString());
        }
    }
}
