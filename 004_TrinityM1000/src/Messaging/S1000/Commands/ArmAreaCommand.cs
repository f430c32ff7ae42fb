/*
 * Holds an arm command for areas given as a one-byte bit mask, with Force and ArmWithDelay options
 * and a timestamp, and converts it to and from MessagePack maps under TS, AR, FRC and ED. The
 * parameterless and map constructors differ in their defaults. A new command has Force true, while
 * a parsed map without FRC leaves Force false.
 */
using System;
using LORVEVIK.Embedded.Common;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common.S1000;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class ArmAreaCommand : MessageDataCommandBase
    {
        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ArmAreaCommand; } }

        public DateTime Timestamp;
        public bool Force;
        public bool ArmWithDelay;

        public byte[] Areas = new byte[1];

        public ArmAreaCommand()
        {
            Timestamp = DateTime.Now;
            Areas[0] = 0;
            Force = true;
            ArmWithDelay = false;
        }

        public ArmAreaCommand(byte areaNumber, bool bForce, bool armDelay)
        {
            Timestamp = DateTime.Now;
            // areaNumber selects one bit, so area 2 gives Areas[0] = 0x04. Values of 8 and above
            // give 0 after the byte cast.
            Areas[0] = (byte)(1 << areaNumber);
            Force = bForce;
            ArmWithDelay = armDelay;
        }

        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);

            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());     // DateTime
            data.Add("AR", new byte[] { Areas[0] });                // Areas
            data.Add("FRC", Force);                              // Force
            data.Add("ED", ArmWithDelay);                           // PartArmExitDelay
        }
        #endregion Json

        #region Serialization
        public ArmAreaCommand(MessagePackObjectDictionary map)
            : base(map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "TS":      // Timestamp
               		    Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;
                    case "AR":      // Areas (bit array of byte[1])
                        // Only a one-element array sets the mask. Other shapes leave Areas[0] at
                        // 0. Without TS, Timestamp stays default(DateTime), because this
                        // constructor does not run the parameterless one.
                        if (map["AR"].IsArray)
                        {
                            var l = map["AR"].AsList();
                            if (l.Count == 1)
                                Areas[0] = l[0].AsByte();
                        }
                        break;

                    case "FRC":
                        Force = map["FRC"].AsBoolean(); 
                        break;

                    case "ED":
                        ArmWithDelay = map["ED"].AsBoolean(); 
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            // Areas prints as the decimal mask value, so areas 0 and 2 together show Areas=5.
            return string.Format("{0} Areas={1} TimeStamp={2} Force={3} UseExitDelay={4}", base.ToString(), Areas[0].ToString(), Timestamp.ToString("dd/MM/yyyy hh:mm:ss"), Force, ArmWithDelay);
        }

    }
}
