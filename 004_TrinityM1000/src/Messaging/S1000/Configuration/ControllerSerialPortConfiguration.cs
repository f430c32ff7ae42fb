using System;
using System.Collections.Generic;
using System.Text;
using MsgPack.Serialization;
using MessagePackObjectDictionary = MsgPack.MessagePackObjectDictionary;
using MessagePackObject = MsgPack.MessagePackObject;

using LORVEVIK.Embedded.Common.S1000;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
	/// <summary>
	/// The controller's Serial port configuration data description.
	/// </summary>
	public class ControllerSerialPortConfiguration : MessageDataConfigurationBase
	{
		/// <summary>
		/// LogicalId is never written by GetObjectData or read from the map, so it always stays at
		/// the controller's id.
		/// </summary>
		public UInt16 LogicalId = CommonConsts.ControllerLogicalId;
		public SerialConfigurationList SerialConfigurations = new SerialConfigurationList();

		[MessagePackIgnore]
		public override SerializedDataType DataType { get { return SerializedDataType.ControllerSerialPortConfiguration; } }

		public ControllerSerialPortConfiguration()
		{
		}

		/// <summary>
		/// Serialize is implemented by relaying the values from the serialized MessagePackDictionary.
		/// The Dictionary is just a tuple list implemented with the help of an array.
		/// </summary>
		public override void GetObjectData(ref Dictionary<string, object> data)
		{
			// Only the serial list goes on the wire, under the key "SP".
			data.Add("SP", SerialConfigurations);
		}

		/// <summary>
		/// Since the serialized data is just a Dictionary, we have to take out each value and then assign it.
		/// </summary>
		/// <param name="map">the serialized message data.</param>
		public ControllerSerialPortConfiguration(MessagePackObjectDictionary map)
			: base(map)
		{
			// Keys other than "SP" are ignored. If "SP" is absent, the list stays empty.
			foreach (var key in map.Keys)
			{
				switch ((String)key)
				{
					case "SP":
						SerialConfigurations.Deserialize(map["SP"]);
						break;
				}
			}
		}

		public override String ToString()
		{
			var pairs = new StringBuilder();
			foreach (var pair in SerialConfigurations)
			{
				// Each entry ends with a space, so a non-empty list leaves a trailing space in the
				// text.
				pairs.Append(String.Format("[{0}=({1} {2} {3} {4})] ", pair.Uart, pair.ProtocolType, pair.BaudRate, pair.Parity, pair.StopBits));
			}

			return String.Format("{0} LogicalId={1} {2}",
								base.ToString(),
								LogicalId,
								pairs);
		}
	}
}
