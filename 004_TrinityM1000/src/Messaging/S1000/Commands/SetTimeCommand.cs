/*
 * Carries a new time for the target and, optionally, a time-zone offset in minutes. FlagsKeeper
 * records whether the offset was given, either through the TimeZone setter or through the
 * two-argument constructor. GetObjectData always writes TS but writes TZ only when that flag is
 * set. The map constructor sets the flag when TZ is present, so a received command serializes
 * again with the same keys.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
	public class SetTimeCommand : MessageDataCommandBase
	{
		[MessagePackIgnore()]
		public override SerializedDataType DataType {
			get { return SerializedDataType.FirstCommand; }
		}

		[Flags]
		public enum ModificationFlag : ushort
		{
			None = 0,
			TimeZone = 1, // time zone difference changed   
		}

		public DateTime Timestamp;
		/// <summary>
		/// Must exist before TimeZone is assigned, because the setter marks the flag; every
		/// constructor creates it first.
		/// </summary>
		private FlagsKeeper<ModificationFlag> modificationFlags;
		private short timeZone;

		public short TimeZone {
			get { return timeZone; }
			set
			{
				timeZone = value;
				modificationFlags.Set(ModificationFlag.TimeZone);
			}
		}

		/// <summary>
		/// Call this method to determine local time zone
		/// </summary>
		public void DeriveTimeZoneFromLocalSettings()
		{
			// time zone data      
			DateTime utc = Timestamp.ToUniversalTime();        
			// The offset is the local-minus-UTC gap in minutes with daylight saving taken out. At
			// UTC+1 in summer the gap is 120, DST is active, and the result is 60; the same zone
			// in winter gives 60 directly. A Timestamp of Kind Utc gives 0.
			TimeZone = (short)(Timestamp - utc).TotalMinutes;        
			bool isDst = Timestamp.IsDaylightSavingTime();        
			if (isDst)
				TimeZone -= 60;    
		}

		public SetTimeCommand()
		{
			modificationFlags = new FlagsKeeper<ModificationFlag>();
            Timestamp = DateTime.Now;
			timeZone = 0;
		}

		public SetTimeCommand(DateTime utc)
		{
			modificationFlags = new FlagsKeeper<ModificationFlag>();
			// Stored as given without conversion, and no TZ is sent unless TimeZone is set later.
			Timestamp = utc;
			timeZone = 0;
		}

		public SetTimeCommand(DateTime utc, short timeZoneOffset)
		{
			modificationFlags = new FlagsKeeper<ModificationFlag>();
            Timestamp = utc;
			timeZone = timeZoneOffset;
			modificationFlags.Set(ModificationFlag.TimeZone);
		}

		public override void GetObjectData (ref Dictionary<string,object> data)
		{
			base.GetObjectData (ref data);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));

			if (modificationFlags.IsSet (ModificationFlag.TimeZone)) {
				data.Add ("TZ", TimeZone);
			}
        }
		public SetTimeCommand (MessagePackObjectDictionary map)
			: base (map)
		{
			modificationFlags = new FlagsKeeper<ModificationFlag>();
			foreach (MessagePackObject key in map.Keys) {
				string skey = (string)key;
				switch (skey) {
				case "TS":
                    Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
					break;
				case "TZ":
					TimeZone = map["TZ"].AsInt16();
					modificationFlags.Set (ModificationFlag.TimeZone);
					break;
				}
			}
		}

		public override string ToString ()
		{
			StringBuilder s = new StringBuilder ();
			// TimeZone is printed even when the flag is clear; in that case it shows 0 or the last
			// value assigned.
			s.Append (string.Format ("TimeZone={0}min ", TimeZone));
			return string.Format ("{0} {1}NewTime={2}",
				base.ToString (), s.ToString (), Timestamp.ToString ("dd/MM/yyyy hh:mm:ss"));
		}
	}
}
