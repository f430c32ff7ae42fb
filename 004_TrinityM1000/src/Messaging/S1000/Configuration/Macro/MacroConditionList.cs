using System;
using System.Collections.Generic;
using System.Linq;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    /// <summary>
    /// Represents a list of Macro Conditions
    /// </summary>
    public class MacroConditionList : List<MacroConditionBase>, IComplexSerializer
    {
        /// <summary>
        /// This is a table from the numeric value of each MacroConditionType to its name. It is
        /// built once, on first use, and shared by all instances.
        /// </summary>
        static private Dictionary<UInt16, string> dataTypeMappings = null;
        static private Object dataTypeMapptingsLock = new Object();

        static public String GetTypeName(UInt16 inputDataTypeId)
        {
            // The lock keeps two threads from building the table at the same time.
            lock (dataTypeMapptingsLock)
            {
                // Only the first call fills the table. Later calls skip straight to the lookup.
                if (null == dataTypeMappings)
                {
                    dataTypeMappings = new Dictionary<UInt16, String>();
                    foreach (string item in Enum.GetNames(typeof(MacroConditionType)))
                    {
                        // Names starting with First or Last are skipped, so they never appear in
                        // the table or in GetTypeNames.
                        if (!item.StartsWith("First") && !item.StartsWith("Last"))
                        {
                            // Unboxing the parsed value to UInt16 only works while the enum's
                            // underlying type is UInt16. Add also throws if two included names
                            // share one value.
                            UInt16 index = (UInt16)Enum.Parse(typeof(MacroConditionType), item);
                            dataTypeMappings.Add(index, item);

                        }
                    }
                }
            }

            if (dataTypeMappings.ContainsKey(inputDataTypeId))
            {
                return dataTypeMappings[inputDataTypeId];
            }

            // An unknown id gives an empty string, never null.
            return String.Empty;
        }

        static public String[] GetTypeNames()
        {
            // Any id forces the table to be built. The result for id 0 is discarded.
            if (null == dataTypeMappings) GetTypeName(0);
            return dataTypeMappings.Values.ToArray();
        }

        /// <summary>
        /// Get an instance of check node by decoding from its node type
        /// </summary>
        /// <param name="inputConditionType"></param>
        /// <returns></returns>
        static MacroConditionBase getMacroConditionNodeInstance(MacroConditionType inputConditionType)
        {
            MacroConditionBase result = null;

            try
            {
                // The ranges are inclusive and depend on the numeric order of the enum members.
                // Types inside them share one class whose constructor takes the type.
                if (inputConditionType >= MacroConditionType.AreaHasAnyActiveInput_ActiveHigh && inputConditionType <= MacroConditionType.AreaHasAnyActiveInput_Gla)
                {
                    result = new ConditionAreaHasAnyActiveInput(inputConditionType);
                }
                else if (inputConditionType >= MacroConditionType.AreaHasAnyAlarm_All && inputConditionType <= MacroConditionType.AreaHasAnyAlarm_Intruder)
                {
                    result = new ConditionAreaHasAnyAlarms(inputConditionType);
                }
                else if (inputConditionType >= MacroConditionType.ControllerHasException && inputConditionType <= MacroConditionType.ControllerIsPilsRechargingBattery)
                {
                    result = new ConditionControllerCondition(inputConditionType);
                }
                else if (inputConditionType >= MacroConditionType.AnyDeviceIs_Device_Locked && inputConditionType <= MacroConditionType.AnyDeviceIs_Device_Soaking)
                {
                    result = new ConditionAnyDeviceCondition(inputConditionType);
                }
                else if (inputConditionType >= MacroConditionType.Device_Is_Locked && inputConditionType <= MacroConditionType.Device_Is_Soaking)
                {
                    result = new ConditionDeviceCondition(inputConditionType);
                }
                else
                {
                    // Outside the ranges, the class name is Condition plus the enum name, so
                    // AreaIsSealed resolves to ConditionAreaIsSealed. That class needs a public
                    // parameterless constructor.
                    result = (MacroConditionBase)Activator.CreateInstance(Type.GetType(String.Format("LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro.Condition{0}", inputConditionType.ToString())));
                }
            }
            catch
            {
                // Any failure, such as no matching class or a class not derived from
                // MacroConditionBase, gives null. The caller then falls back to ConditionUnknown.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// deserialize a List of Macro conditions
        /// </summary>
        /// <param name="messagePack"></param>
        public void Deserialize(MessagePackObject messagePack)
        {
            // The list is cleared first. Input that is not an array, or a bad entry, leaves only
            // the conditions decoded before it.
            this.Clear();

            //  sanity checks...
            if (!messagePack.IsArray) return;
            foreach (MessagePackObject conditionObject in messagePack.AsEnumerable())
            {
                //  sanity checks...
                if (!conditionObject.IsArray) return;
                // Each entry must be an array of exactly five items: type, common byte, sub
                // condition, parameter, and node id. A malformed entry ends decoding.
                MessagePackObject[] objects = conditionObject.AsEnumerable().ToArray();
                if (objects.Count() != 5) return;

                MacroConditionBase conditionNodeInstance = null;

                //  Condition Type 
                UInt16 inputConditionType = objects[0].AsUInt16();
                // Enum.IsDefined throws unless the UInt16 value matches the enum's underlying
                // type. Undefined values still decode as ConditionUnknown instead of being
                // dropped.
                if (!Enum.IsDefined(typeof(MacroConditionType), inputConditionType))
                {
                    //  the decoded condition type is not specified in the current SDK. so 
                    //  it may be a condition type defined in the codes by the N5K development team only.
                    //  in this case, we use a generic condition container (ConditionUnknown) to represent 
                    //  these new types.
                    conditionNodeInstance = new ConditionUnknown(inputConditionType);
                }
                else
                {
                    //  get an condition node instance of specified type
                    conditionNodeInstance = getMacroConditionNodeInstance((MacroConditionType)inputConditionType);

                    //  if the condition type does not match any condition node class defined in the current SDK , 
                    //  we also use a generic condition (ConditionUnknow) container to represent them.
                    if (null == conditionNodeInstance)
                        conditionNodeInstance = new ConditionUnknown(inputConditionType);
                }

                //  parse Common data
                byte commonParams = objects[1].AsByte();
                // Layout of the common byte: bit 7 is negate, bits 5-6 are parenthesis, bit 4 is
                // trigger, bits 0-3 are operator. For example, 0xB2 gives negate, parenthesis 1,
                // trigger 1, operator 2.
                conditionNodeInstance.NegateStatement = ((commonParams & 0x80) == 0x80);                                    //  bit 7
                conditionNodeInstance.Parenthesis = (MacroConditionParenthesisEnum)((commonParams & 0x60) >> 5);            // bit 5,6
                conditionNodeInstance.Trigger = (MacroConditionTriggerEnum)((commonParams & 0x10) >> 4);                    // bit 4
                conditionNodeInstance.Operator = (MacroConditionOperatorEnum)(commonParams & 0x0f);                         // bit 0,1,2,3

                //  parse sub condition type
                conditionNodeInstance.SubCondition = objects[2].AsByte();

                //  parse parameters
                MessagePackObject parameterObject = objects[3];
                // The parameter and node id are applied only when they are maps. Any other value
                // leaves the defaults set by the constructor.
                if (parameterObject.IsMap)
                    conditionNodeInstance.DeserializeParameter(parameterObject.AsDictionary());

                //  parse NodeIds
                MessagePackObject nodeIdObject = objects[4];
                if (nodeIdObject.IsMap)
                    conditionNodeInstance.DeserializeNodeId(nodeIdObject.AsDictionary());


                //  append the created condition node to the list
                this.Add(conditionNodeInstance);
            }
        }

        /// <summary>
        /// serialize a List of macro conditions
        /// </summary>
        /// <param name="packer"></param>
        public void Serialize(Packer packer)
        {
            // The layout written here is the one Deserialize reads: five items per condition in
            // the same order. Changing either side alone breaks round trips.
            packer.PackArrayHeader(this.Count);
            foreach (var item in this)
            {
                packer.PackArrayHeader(5);
                //  Condition Type 
                packer.Pack((UInt16)item.Type);

                //  Common Data
                byte commonParams = 0;
                // Each field is masked to its bit width, so an out-of-range enum value cannot
                // spill into a neighbouring field. For example, Parenthesis 5 packs as 1.
                if (item.NegateStatement) commonParams |= 0x80;                         //  bit 7
                commonParams |= (byte)((((byte)item.Parenthesis) & 0x03) << 5);         //  bit 5,6
                commonParams |= (byte)((((byte)item.Trigger) & 0x1) << 4);              //  bit 4
                commonParams |= (byte)((((byte)item.Operator) & 0xf));                  //  bit 0,1,2,3
                packer.Pack(commonParams);

                //  Sub Condition Type
                packer.Pack(item.SubCondition);

                //  Serialize parameter or nodeid data
                item.SerializeParameter(packer);
                // The header promised five items. These two calls must together emit exactly the
                // last two.
                item.SerializeNodeId(packer);
            }
        }

    }
}
