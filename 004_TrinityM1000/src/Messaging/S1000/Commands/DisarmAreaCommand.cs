/*
 * Disarms the areas in a one-byte bitmask, with a force flag and a timestamp. GetObjectData adds
 * TS, AR and DFRC after the base entries, and the map constructor reads them back. The default
 * constructor builds a mask of 0 with Force true.
 */
using System;
using System.Collections.Generic;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;
using System.Collections;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
	public class DisarmAreaCommand : MessageDataCommandBase
	{
		[MessagePackIgnore()]
		public override SerializedDataType DataType {
			get { return SerializedDataType.DisarmAreaCommand; }
		} 

		public DateTime Timestamp;
		public byte[] Areas = new byte[1];
		public bool Force;

		public DisarmAreaCommand ()
		{
			Timestamp = DateTime.Now;
			Areas [0] = 0;
			Force = true;
		}

		public DisarmAreaCommand (byte areaNumber, bool bForce)
		{
			Timestamp = DateTime.Now;
            // The area number becomes one bit: area 2 gives 0x04, and numbers of 8 or more shift
            // out of the byte and give 0.
            Areas[0] = (byte)(1 << areaNumber);
			Force = bForce;
		}

		public override void GetObjectData (ref Dictionary<string, object> data)
		{
			base.GetObjectData (ref data);

            data.Add("TS", DateTimeUtils.ToLorvevikTimeFromLocal(Timestamp));

			data.Add ("AR", new byte[] { Areas[0] });

			data.Add ("DFRC", Force);
		}

        /// <summary>
        /// The parameterless constructor does not run here, so Timestamp starts at
        /// default(DateTime) and Force at false. A map without DFRC therefore yields Force false,
        /// unlike the true set by the default constructor.
        /// </summary>
        public DisarmAreaCommand(MessagePackObjectDictionary map)
			: base (map)
		{
			foreach (MessagePackObject key in map.Keys) {
				string skey = (string)key;
				switch (skey) {
                case "TS":
                    Timestamp = DateTimeUtils.FromLorvevikTime(map["TS"].AsUInt32());
                        break;
                case "AR":

                        // AR replaces the mask only when it is an array of exactly one element;
                        // otherwise the mask stays 0 from the field initializer.
                        if (!map["AR"].IsArray)
                            break;
                    
                        IList<MessagePackObject> _alist = map["AR"].AsList();
                    
                        if (_alist.Count != 1)
                            break;
                    
                        Areas[0] = _alist[0].AsByte();
					break;
				case "DFRC":
					Force = map ["DFRC"].AsBoolean ();
					break;
				}
			}
		}

		public override string ToString ()
		{
			return string.Format ("{0} Areas={1} TimeStamp={2} Force={3}",
				base.ToString(), Areas[0].ToString(), Timestamp.ToString ("dd/MM/yyyy hh:mm:ss"), Force);
		}

	}
}
