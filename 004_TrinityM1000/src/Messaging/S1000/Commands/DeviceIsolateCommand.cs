/*
 * Isolates or de-isolates alarm types on one device for a duration. Fields map to keys ID, IS, ISF
 * (flags as ushort), DT and TS; GetObjectData writes them and the map constructor reads them back
 * in any key order.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
	public class DeviceIsolateCommand : MessageDataCommandBase
	{
		[MessagePackIgnore()]
		public override SerializedDataType DataType {
			get { return SerializedDataType.DeviceIsolateCommand; }
		}  
        public DateTime Timestamp;  
		public bool Isolate;
		public DeviceAlarmType IsolateFlags;
		public ushort LogicalId;
		public ushort Duration;

		/// <summary>
		/// Sets every field explicitly: not isolating, no flags, id 0, duration 0, stamped with the
		/// current time.
		/// </summary>
		public DeviceIsolateCommand ()
		{
			Isolate = false;
			IsolateFlags = DeviceAlarmType.None;
			LogicalId = 0;
			Duration = 0;
			Timestamp = DateTime.Now;
		}

		public override void GetObjectData (ref Dictionary<string,object> data)
		{
			data.Add ("ID", LogicalId);
			data.Add ("IS", Isolate);
			data.Add ("ISF", (ushort)IsolateFlags);
			data.Add ("DT", Duration);
            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
		}

		public DeviceIsolateCommand (MessagePackObjectDictionary map)
			: base (map)
		{
			// This constructor does not run the parameterless one, so a map without TS leaves
			// Timestamp at default(DateTime), and other missing keys leave false or 0.
			foreach (MessagePackObject key in map.Keys) {
				string skey = (string)key;
				switch (skey) {
				case "ID":
					LogicalId = map ["ID"].AsUInt16 ();
					break;
				case "IS":
					Isolate = map ["IS"].AsBoolean ();
					break;
				case "ISF":
					IsolateFlags = (DeviceAlarmType)map ["ISF"].AsUInt16 ();
					break;
				case "DT":
					// Read as an unsigned 16-bit value, 0 to 65535, matching the ushort that is
					// sent.
					Duration = map ["DT"].AsUInt16 ();
					break;
				case "TS":
                    Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
					break;
				}
			}
		}

        public override string ToString()
        {
            return string.Format("{0} State={1} What={2} Duration={3} Timestamp={4}",
                base.ToString(), (Isolate)?"Isolate":"Deisolate", IsolateFlags.ToString(), Duration, Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
	}
}
