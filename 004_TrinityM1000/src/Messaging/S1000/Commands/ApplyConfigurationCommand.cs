/*
 * Builds and parses a command naming the configuration and access control versions to apply, each
 * of them optional. A FlagsKeeper records which versions were assigned. The public setters and the
 * map constructor set the matching flag, and GetObjectData, ToString and the IsSet properties read
 * it. So a version is written only if it was assigned, even when the assigned value is 0, and a
 * receiver can tell an absent version from a zero one. The timestamp is always written.
 */
using System;
using LORVEVIK.Embedded.Common;
using System.Text;
using LORVEVIK.Embedded.Common.S1000;
using MsgPack;
using MsgPack.Serialization;

namespace LORVEVIK.Embedded.Messaging.S1000.Commands
{
    public class ApplyConfigurationCommand : MessageDataCommandBase
    {
        /// <summary>
        /// Indciate that field is initialised
        /// </summary>
        [Flags]
        public enum ModificationFlag : ushort
        {
            /// <summary>
            /// Each value is a separate bit, so both versions can be marked at once. None means no
            /// version is marked.
            /// </summary>
            None = 0x0000,
            ConfigurationVersionId = 0x0001,
            AccessControlVersionId = 0x0002
        }



        #region Fields



        /// <summary>
        /// Time stamp
        /// </summary>
        public DateTime Timestamp;


        /// <summary>
        /// Contains information about fields that is initialised
        /// </summary>
        private FlagsKeeper<ModificationFlag> modificationFlags;


        /// <summary>
        /// The configuration version the client wants to open Configuration DB
        /// </summary>
        private ulong configurationVersionId;


        /// <summary>
        /// The access control version the client wants to open Access Conrol DB
        /// </summary>
        private ulong accessControlVersionId;

        #endregion



        [MessagePackIgnore]
        public override SerializedDataType DataType { get { return SerializedDataType.ApplyConfigurationCommand; } }

        /// <summary>
        /// Returns true if AccessControlVersionId is set.
        /// </summary>
        [MessagePackIgnore]
        public bool IsAccessControlVersionIdSet
        {
            get { return this.modificationFlags.IsSet(ModificationFlag.AccessControlVersionId); }
        }

        /// <summary>
        /// Returns true if ConfigurationVersionId is set.
        /// </summary>
        [MessagePackIgnore]
        public bool IsConfigurationVersionIdSet
        {
            get { return this.modificationFlags.IsSet(ModificationFlag.ConfigurationVersionId); }
        }

        /// <summary>
        /// The configuration version the client wants to open Configuration DB
        /// </summary>
        public ulong ConfigurationVersionId
        {
            get { return this.configurationVersionId; }

            set
            {
                this.configurationVersionId = value;
                // Assigning through this property, rather than the field, is what marks the value
                // as present. Writing configurationVersionId directly would leave it out of
                // GetObjectData and ToString.
                this.modificationFlags.Set(ModificationFlag.ConfigurationVersionId);
            }
        }


        /// <summary>
        /// The access control version the client wants to open Access Conrol DB
        /// </summary>
        public ulong AccessControlVersionId
        {
            get { return this.accessControlVersionId; }

            set
            {
                this.accessControlVersionId = value;
                this.modificationFlags.Set(ModificationFlag.AccessControlVersionId);
            }
        }


        #region Constructor

        public ApplyConfigurationCommand() 
        {
            // No flags are set yet, so a new command carries only TS until a version property is
            // assigned.
            this.modificationFlags = new FlagsKeeper<ModificationFlag>();
            this.Timestamp = DateTime.Now;
            this.configurationVersionId = 0;
            this.accessControlVersionId = 0;
        }

        #endregion



        #region Json
        public override void GetObjectData(ref System.Collections.Generic.Dictionary<string, object> data)
        {
            base.GetObjectData(ref data);



            // Configuration version
            if (this.modificationFlags.IsSet(ModificationFlag.ConfigurationVersionId))
            {
                // CFID is written only when flagged. For example, assigning ConfigurationVersionId
                // = 0 still sends CFID with 0, while never assigning it sends no CFID.
                data.Add("CFID", ConfigurationVersionId);
            }


            // Access Control version
            if (this.modificationFlags.IsSet(ModificationFlag.AccessControlVersionId))
            {
                data.Add("ACID", AccessControlVersionId);
            }


            // DateTime
            data.Add("TS", Timestamp.ToLorvevikTimeFromLocal());
        }
        #endregion Json

        #region Serialization
        public ApplyConfigurationCommand(MessagePackObjectDictionary map) : base(map)
        {
            // The flags keeper is created before the keys are read because the version setters
            // below record into it. Timestamp has no initializer, so it stays default(DateTime)
            // when TS is absent.
            this.modificationFlags = new FlagsKeeper<ModificationFlag>();



            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    // Timestamp
                    case "TS":
                        Timestamp = map["TS"].AsUInt32().FromLorvevikTime();    // DateTime
                        break;


                    // Configuration version id
                    case "CFID":
                        this.ConfigurationVersionId = map["CFID"].AsUInt64();
                        this.modificationFlags.Set(ModificationFlag.ConfigurationVersionId);
                        break;


                    // Access Control version id
                    case "ACID":
                        // ACID is read as an unsigned 64-bit value to match the ulong field, and
                        // assigning it marks the access control version as present.
                        this.AccessControlVersionId = map["ACID"].AsUInt64();
                        this.modificationFlags.Set(ModificationFlag.AccessControlVersionId);
                        break;
                }
            }
        }
        #endregion Serialization

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (this.modificationFlags.IsSet(ModificationFlag.ConfigurationVersionId))
            {
                // Each version prints in decimal and as 16 hex digits, for example 255 gives
                // ConfigurationVersion=255(00000000000000FF). The trailing space keeps it apart
                // from the next item.
                stringBuilder.Append(string.Format("ConfigurationVersion={0}({1:X16}) ", ConfigurationVersionId, ConfigurationVersionId));
            }

            if (this.modificationFlags.IsSet(ModificationFlag.AccessControlVersionId))
            {
                stringBuilder.Append(string.Format("AccessControlVersion={0}({1:X16}) ", AccessControlVersionId, AccessControlVersionId));
            }
            
            // Unset versions add nothing, so a command with neither flag prints only the base text
            // and TimeStamp.
            return
                string.Format(
                    "{0} {1}TimeStamp={2}",
                    base.ToString(),
                    stringBuilder,
                    Timestamp.ToString("dd/MM/yyyy hh:mm:ss"));
        }

    }

}
