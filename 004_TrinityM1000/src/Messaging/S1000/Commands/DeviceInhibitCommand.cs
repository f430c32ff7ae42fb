/*
 * Inhibits or uninhibits alarm types on one device, identified by a logical id. The
 * DeviceAlarmType flags travel as a ushort under IHF and the on/off state as a bool under IS,
 * together with ID and TS. The map constructor reverses each mapping key by key.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
	public class DeviceInhibitCommand : MessageDataCommandBase
	{
		[MessagePackIgnore()]
		public override SerializedDataType DataType {
			get { return SerializedDataType.DeviceInhibitCommand; }
		}  
        public DateTime Timestamp = DateTime.Now;  
		public bool Inhibit;
		public DeviceAlarmType InhibitFlags;
		public ushort LogicalId;

		public DeviceInhibitCommand ()
		{
		}

		public override void GetObjectData (ref Dictionary<string,object> data)
		{
			data.Add ("ID", LogicalId);
			data.Add ("IS", Inhibit);
			// The flags enum is cast to ushort for the wire and cast back on receive, so the value
			// is carried as its 16-bit number.
			data.Add ("IHF", (ushort)InhibitFlags);
            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));
		}

		public DeviceInhibitCommand (MessagePackObjectDictionary map)
			: base (map)
		{
			foreach (MessagePackObject key in map.Keys) {
				string skey = (string)key;
				switch (skey) {
				case "ID":
					LogicalId = map ["ID"].AsUInt16 ();
					break;
				case "IS":
					Inhibit = map ["IS"].AsBoolean ();
					break;
				case "IHF":
					InhibitFlags = (DeviceAlarmType)map ["IHF"].AsUInt16 ();
					break;
				case "TS":
                    Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
					break;
				}
			}
		}

        public override string ToString()
        {
            // State shows Inhibit or Uninhibit from the bool, and What shows the flag names from
            // the enum's ToString.
            return string.Format("{0} State={1} What={2} Timestamp={3}",
                base.ToString(), (Inhibit)?"Inhibit":"Uninhibit", InhibitFlags.ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }
	}
}
