using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro
{
    //
    // Represent a list of pair of: MacroActionType -> MacroActionParameter
    // 
    // Serialized form:
    // packer.PackArray
    // {
    //      packer.PackArray
    //      {
    //          packer.Pack((UInt16)MacroActionType.xxx),
    //          packer.PackMap
    //          {
    //              packer.PackString("P"),
    //              packer.Pack((UInt32)1)
    //          },
    //          packer.PackMap
    //          {
    //              packer.PackString("P"),
    //              packer.Pack((UInt32)2)
    //          }
    //      }
    // }
	public class MacroActionList : List<MacroActionBase>, IComplexSerializer
	{
		#region Helpers
	
		#region Readers lookup table

		/// <summary>
		/// Built once on first use. It maps wire ids to enum names.
		/// </summary>
		static Dictionary<UInt16, string> dataTypeMappings = null;
		static object dataTypeMapptingsLock = new object();

		public static string GetTypeName(UInt16 inputDataTypeId)
		{
			lock (dataTypeMapptingsLock)
			{
				if (dataTypeMappings == null)
				{
					dataTypeMappings = new Dictionary<UInt16, string>();
					foreach (string identityName in Enum.GetNames(typeof(MacroActionType)))
					{
						// Names starting with First or Last are skipped, so they never map to an
						// Action class. Two remaining names with the same value would make Add
						// throw.
						if (!identityName.StartsWith("First") && !identityName.StartsWith("Last"))
						{
							UInt16 actionTypeId = (UInt16)Enum.Parse(typeof(MacroActionType), identityName);
							dataTypeMappings.Add(actionTypeId, identityName);
						}
					}
				}
			}

			if (dataTypeMappings.ContainsKey(inputDataTypeId))
			{
				return dataTypeMappings[inputDataTypeId];
			}
			else
			{
				// An empty name makes the reflection lookup fail, which leads to ActionUnknown.
				return string.Empty;
			}		
		}
		
		public static string[] GetTypeNames()
		{
			if (dataTypeMappings == null)
			{
				GetTypeName(0);
			}
			
			return dataTypeMappings.Values.ToArray();
		}
		
		#endregion
		
		#region Node instantiator
	
        /// <summary>
        /// The class must be named "Action" plus the enum name, live in this namespace and have a
        /// public parameterless constructor. Otherwise the lookup or cast throws and null is
        /// returned.
        /// </summary>
        static MacroActionBase getMacroActionNodeInstance(MacroActionType inputActionType)
        {
            MacroActionBase macroActionNode = null;
            try
            {
                // Reflection: create a subtype of the input type according to naming convention
                macroActionNode = (MacroActionBase)Activator.CreateInstance(
                	Type.GetType(string.Format("LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro.Action{0}", GetTypeName((UInt16)inputActionType))));
            }
            catch
            {
                macroActionNode = null;
            }

            return macroActionNode;
        }
		
		#endregion

		#endregion

		#region Deserialization

        public void Deserialize(MessagePackObject messagePack)
        {
            // First clear out the list
            Clear();

            // A root that is not an array leaves the list empty.
            if (!messagePack.IsArray)
            {
                return;
            }
			
            foreach (var actionPair in messagePack.AsEnumerable())
            {
                if (!actionPair.IsArray)
                {
                    // A malformed entry stops parsing. Entries already added stay in the list, and
                    // the ones after it are dropped.
                    return;
                }
				
                var objects = actionPair.AsEnumerable().ToArray();

				//check if we have exactly 3 elements in array
                if (objects.Count() != 3)
                {
                    return;
                }

                // first element: ActionType
                MacroActionBase macroActionNode = null;
                UInt16 actionTypeId = objects[0].AsUInt16();

                // try to convert ActionType to MacroActionType enum
                if (!Enum.IsDefined(typeof(MacroActionType), actionTypeId))
                {
                    // input ActionType can't be converted to MacroActionType enum,
                    // use ActionUnknown node class
                    macroActionNode = new ActionUnknown(actionTypeId);
                }
                else
                {
                    // create a node instance based on input ActionType
                    macroActionNode = getMacroActionNodeInstance((MacroActionType)actionTypeId);

                    // A defined type without a matching Action class still yields an entry, so
                    // every well-formed triple produces one list item.
                    if (macroActionNode == null)
                    {
                        // no implementation, using ActionUnknown node class
                        macroActionNode = new ActionUnknown(actionTypeId);
                    }
                }

                // second element: ActionParameter1
                var p1 = objects[1];
                // A parameter that is not a map is skipped, and the node keeps its constructor
                // values.
                if (p1.IsMap)
                {
                    macroActionNode.DeserializeParameter1(p1.AsDictionary());
                }

                // third element: ActionParameter2
                var p2 = objects[2];
                if (p2.IsMap)
                {
                    macroActionNode.DeserializeParameter2(p2.AsDictionary());
                }

                Add(macroActionNode);
            }
        }
		
		#endregion
		
		#region Serialization

        /// <summary>
        /// Writes the same [type, map, map] triple that Deserialize reads. Each node's
        /// SerializeParameter1/2 decides its own map layout.
        /// </summary>
        public void Serialize(Packer packer)
        {
            // Serialize count
            packer.PackArrayHeader(Count);

            // Serialize each action into packer
            foreach (var actionNode in this)
            {
                // action node: [ActionType, MacroActionParameter1, MacroActionParameter2]
				// ActionType
                packer.PackArrayHeader(3);
                packer.Pack((UInt16)actionNode.Type); 		// (1) ActionType (sizeof16)
				// ActionParameter1
                actionNode.SerializeParameter1(packer); 	// (2) ActionParameter1
				// ActionParameter2
                actionNode.SerializeParameter2(packer); 	// (3) ActionParameter2
            }
        }
        #endregion
    }
}
