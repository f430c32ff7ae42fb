/*
 * Holds one macro, made of an id, an enabled flag, a list of conditions and a list of actions,
 * plus links to a previous and a next macro by logical id. GetObjectData hands both lists to the
 * dictionary as objects and writes the links only when they are nonzero. The map constructor fills
 * the existing lists through their own Deserialize methods. The two link ids have no setters, so
 * they change only when a map is read.
 */
using System;
using System.Collections.Generic;

using LORVEVIK.Embedded.Messaging.S1000.Configuration.Macro;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack.Serialization;
using MsgPack;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    //---------------------------------------------------------------------------
    public class MacroConfiguration : MessageDataConfigurationBase
    {
        #region Fields
        /// <summary>
        /// Configuration of conditions for macro
        /// </summary>
        private MacroConditionList conditionList = new MacroConditionList();
        /// <summary>
        /// Returns the same list instance every time; it is never replaced, so callers edit the
        /// conditions in place.
        /// </summary>
        public MacroConditionList ConditionList
        {
            get
            {
                return conditionList;
            }
        }

        /// <summary>
        /// Configuration of actions of macro
        /// </summary>
        private MacroActionList actionList = new MacroActionList();
        /// <summary>
        /// Returns the same list instance every time; the map constructor deserializes into it
        /// rather than replacing it.
        /// </summary>
        public MacroActionList ActionList
        {
            get
            {
                return actionList;
            }
        }

        /// <summary>
        /// Logical id
        /// </summary>
        public UInt16 LogicalId { get; set; }
        //---------------------------------------------------------------------------

        public bool Enabled { get; set; }
        //---------------------------------------------------------------------------

        private UInt16 previousLogicalId;
        /// <summary>
        /// Read-only; it is assigned only from the "PID" key in the map constructor.
        /// </summary>
        public UInt16 PreviousLogicalId
        {
            get { return previousLogicalId; }
        }
        //---------------------------------------------------------------------------

        private UInt16 nextLogicalId;
        /// <summary>
        /// Read-only; it is assigned only from the "NID" key in the map constructor.
        /// </summary>
        public UInt16 NextLogicalId
        {
            get { return nextLogicalId; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// DataType
        /// </summary>
		[MessagePackIgnore]
        public override SerializedDataType DataType 
        {
            get
            {
                // Constant tag that marks this payload as macro configuration.
                return SerializedDataType.MacroConfiguration;
            }			
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        public MacroConfiguration()
            : base()
        { 
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get data object from class
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            // Duplicate keys make Dictionary.Add throw, so the dictionary passed in must not
            // already hold these keys.
            data.Add("ID", LogicalId);
            data.Add("E", Enabled);
            // The list objects themselves are added, not a copy; how they become MessagePack
            // depends on the serializer that consumes the dictionary.
            data.Add("C", conditionList);
            data.Add("A", actionList);

            // A zero link is left out entirely. On reading, a missing key leaves the field at 0,
            // so the round trip keeps 0 either way.
            if (previousLogicalId > 0)
            {
                data.Add("PID", previousLogicalId);
            }
            if (nextLogicalId > 0)
            {
                data.Add("NID", nextLogicalId);
            }
        }

        /// <summary>
        /// Deserialize macroconfiguration
        /// </summary>
        /// <param name="map"></param>
        //---------------------------------------------------------------------------
        public MacroConfiguration(MessagePackObjectDictionary map)
        {
            // This constructor has no base(map) initializer, so the parameterless base constructor
            // runs and the base class never sees the map. Unknown keys are skipped.
            foreach( MessagePackObject key in map.Keys )
            {
                switch (key.ToString())
                {
                    case "ID":
                        LogicalId = map["ID"].AsUInt16();
                        break;
                    case "E":
                        Enabled = map["E"].AsBoolean();
                        break;
                    case "C":
                        // Fills the list created by the field initializer.
                        conditionList.Deserialize(map["C"]);
                        break;
                    case "A":
                        actionList.Deserialize(map["A"]);
                        break;
                    case "PID":
                        previousLogicalId = map["PID"].AsUInt16();
                        break;
                    case "NID":
                        nextLogicalId = map["NID"].AsUInt16();
                        break;
                }
            }
        }

        /// <summary>
        /// To string with printouts
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Summarises both lists by their counts only.
            return string.Format("{0} LogicalId={1} Enabled={2} ConditionCount={3} ActionCount={4}",
                base.ToString(),
                LogicalId,
                Enabled,
                conditionList.Count,
                actionList.Count
                );
        }
        #endregion
    }
}
