/*
 * Holds a command that switches the output chosen by LogicalId on or off for a Duration, and
 * converts it to and from MessagePack maps. GetObjectData writes ID, AV, DT and TS after the base
 * entries, and the map constructor reads the same keys. A field whose key is missing keeps its
 * initializer value, for example Duration stays 60 and Active stays false.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class ActivateOutputCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ActivateOutputCommand; } }

        public DateTime Timestamp = DateTime.Now;
        public ushort LogicalId = 0;
        public bool Active = false;
        public ushort Duration = 60;

        public ActivateOutputCommand() { }

        /// <summary>
        /// Stores the caller's values as given. Duration has no check beyond the ushort range of 0
        /// to 65535.
        /// </summary>
        public ActivateOutputCommand(ushort logicalId, bool activate, ushort duration)
        {
            LogicalId = logicalId;
            Active = activate;
            Timestamp = DateTime.Now;
            Duration = duration;
        }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("ID", LogicalId);          // Logical ID
            data.Add("AV", Active);             // Active: true|false
            data.Add("DT", Duration);               // Duration in seconds of Activated
            // The timestamp is written as the number returned by ToLorvevikTimeFromLocal. The map
            // constructor reads it back as a 32-bit unsigned value through FromLorvevikTime.
            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());   // DateTime
        }
        #endregion Json

        #region Serialization
        public ActivateOutputCommand(MessagePackObjectDictionary map) : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "ID":      // Logical ID
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "AV":      // Activate/Deactivate
                        Active = map["AV"].AsBoolean();
                        break;
                    case "DT":      // Duration for Activated
                        Duration = map["DT"].AsUInt16();
                        break;
                    case "TS":      // Timestamp
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            // Active prints as On or Off, so a deactivate command shows Active=Off.
            return string.Format("{0} LogicalId={1} Active={2} Duration={3}s Timestamp={4}", base.ToString(), LogicalId, Active == true ? "On" : "Off", Duration, Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
    }
}
