/*
 * Holds the controller's settings for three ARC connections, each a 32-bit site id with an auth
 * key string, and converts them to and from a MessagePack map through the base configuration
 * class. GetObjectData writes the six fields under short keys and the map constructor reads the
 * same keys back. LogicalId is not part of the map; both constructors set it from
 * CommonConsts.ControllerLogicalId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
    public class ControllerArcConfiguration : LORVEVIK.Embedded.Common.S1000.MessageDataConfigurationBase
    {
        /// <summary>
        /// Excluded from MessagePack serialization; it gives the fixed type tag for this
        /// configuration.
        /// </summary>
        [MessagePackIgnore]
        public override LORVEVIK.Embedded.Common.S1000.SerializedDataType DataType { get { return LORVEVIK.Embedded.Common.S1000.SerializedDataType.ControllerArcConfiguration; } }

        public ushort LogicalId { get; set; } //read only for S1000

        public UInt32 Arc1SiteId;
        public String Arc1AuthKey;
        public UInt32 Arc2SiteId;
        public String Arc2AuthKey;
        public UInt32 Arc3SiteId;
        public String Arc3AuthKey;

        /// <summary>
        /// All site ids start at 0 and all keys empty, so GetObjectData can run before any data has
        /// been read.
        /// </summary>
        public ControllerArcConfiguration() : base() //will reset for safety, can deserialize later anyway
        {
            LogicalId = CommonConsts.ControllerLogicalId;

            Arc1SiteId = 0;
            Arc1AuthKey = String.Empty;

            Arc2SiteId = 0;
            Arc2AuthKey = String.Empty;

            Arc3SiteId = 0;
            Arc3AuthKey = String.Empty;
        }

        #region MsgPack.IComplexSerialize stuff
        /// <summary>
        /// Keys are cut to at most 32 characters: a 40-character key sends its first 32, while a
        /// 10-character key goes unchanged. Dictionary.Add throws ArgumentException if the
        /// dictionary already holds one of these names.
        /// </summary>
        public override void GetObjectData(ref Dictionary<string, object> data)
        {
            data.Add("A1I", Arc1SiteId);
            data.Add("A1K", Arc1AuthKey.Substring(0, Math.Min(Arc1AuthKey.Length, 32)));
            data.Add("A2I", Arc2SiteId);
            data.Add("A2K", Arc2AuthKey.Substring(0, Math.Min(Arc2AuthKey.Length, 32)));
            data.Add("A3I", Arc3SiteId);
            data.Add("A3K", Arc3AuthKey.Substring(0, Math.Min(Arc3AuthKey.Length, 32)));
        }

        /// <summary>
        /// A key absent from the map leaves its site id at 0 and its auth key null, since this
        /// constructor does not set defaults. NUL characters are removed from auth keys as they are
        /// read.
        /// </summary>
        public ControllerArcConfiguration(MessagePackObjectDictionary map) : base(map)
        {
            LogicalId = CommonConsts.ControllerLogicalId;

            foreach (MessagePackObject key in map.Keys)
            {
                switch ((String)key)
                {
                    case "A1I":
                        Arc1SiteId = map["A1I"].AsUInt32();
                        break;
                    case "A1K":
                        Arc1AuthKey = map["A1K"].AsString().Replace("\0", string.Empty);
                        break;
                    case "A2I":
                        Arc2SiteId = map["A2I"].AsUInt32();
                        break;
                    case "A2K":
                        Arc2AuthKey = map["A2K"].AsString().Replace("\0", string.Empty);
                        break;
                    case "A3I":
                        Arc3SiteId = map["A3I"].AsUInt32();
                        break;
                    case "A3K":
                        Arc3AuthKey = map["A3K"].AsString().Replace("\0", string.Empty);
                        break;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            // A site id of 0 prints as "Not Defined" instead of the number.
            return string.Format(
                "{0} LogicalId={1} ARC1={2}:{3} ARC2={4}:{5} ARC3={6}:{7}", 
                base.ToString(),
                this.LogicalId,
                this.Arc1SiteId > 0 ? this.Arc1SiteId.ToString() : "Not Defined",
                this.Arc1AuthKey == "\0" ? "Auth Key Not Defined" : this.Arc1AuthKey,
                this.Arc2SiteId > 0 ? this.Arc2SiteId.ToString() : "Not Defined",
                this.Arc2AuthKey == "\0" ? "Auth Key Not Defined" : this.Arc2AuthKey,
                this.Arc3SiteId > 0 ? this.Arc3SiteId.ToString() : "Not Defined",
                this.Arc3AuthKey == "\0" ? "Auth Key Not Defined" : this.Arc3AuthKey
                );
        }
    }
}
