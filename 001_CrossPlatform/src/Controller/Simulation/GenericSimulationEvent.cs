/*
 * A message event that is built either empty or from a MessagePack map handed to the base class;
 * its GetObjectData override only defers to the base, so DataType is not added to the data.
 */
namespace BLEApp.CrossPlatform.Controller.Simulation
{
    using MsgPack;
    using LORVEVIK.Embedded.Common.S1000;
    using System.Collections.Generic;

    public class GenericSimulationEvent : MessageDataEventBase
    {
        public SerializedDataType DataType { get; set; }

        public GenericSimulationEvent()
        {
        }

        public GenericSimulationEvent(MessagePackObjectDictionary map) : base(map)
        {
        }

        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);
        }
    }
}
