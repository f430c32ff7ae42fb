/*
 * Converts S1000 message objects to and from a MessagePack array of four items: a type code, an
 * extended id, an audit map and a message data map. Serialize finds the concrete class from the
 * enum name of the type code and hands it to MsgPack, which writes the four items through
 * PackToMessage because the class implements IPackable. PackToMessage gets each subclass's fields
 * through GetObjectData. Deserialize does the reverse: it unpacks the array, finds the class the
 * same way and builds it through its map constructor. It then applies the audit map and copies the
 * extended id into the id property of the message's category. The name lookup table is a static
 * cache that both directions use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using MsgPack;
using MsgPack.Serialization;
using LORVEVIK.Embedded.Common;
using LORVEVIK.Embedded.Messaging;
using LORVEVIK.Embedded.Messaging.S1000;

namespace LORVEVIK.Embedded.Common.S1000
{
    public class MessageDataBase : IPackable
    {
        /// <summary>
        /// Maps each numeric SerializedDataType value to its enum name. It is built once, on first
        /// use, and only the one-time fill below adds to it.
        /// </summary>
        private static Dictionary<ushort, string> dataTypeMappings = null;
        private static object dataTypeMapptingsLock = new object();

        public static string GetTypeName(ushort inputDataTypeId)
        {
            // Only one thread at a time can enter the one-time fill, so the table is built once.
            lock(dataTypeMapptingsLock)
            {
                if (dataTypeMappings == null)
                {
                    dataTypeMappings = new Dictionary<ushort, string>();
                    foreach(var name in Enum.GetNames(typeof(SerializedDataType)))
                    {
                        // Names that start with First or Last are left out of the table, so
                        // GetTypeName never returns such a name.
                        if ((!name.StartsWith("First")) &&
                           (!name.StartsWith("Last")))
                        {
                            // The cast unboxes the parsed enum, which works only while
                            // SerializedDataType's underlying type is ushort. Two names with the
                            // same value would make Add throw.
                            var enumValue = (ushort)Enum.Parse(typeof(SerializedDataType), name);
                            dataTypeMappings.Add(enumValue, name);
                        }
                    }
                }
            }
            if (dataTypeMappings.ContainsKey(inputDataTypeId))
            {
                return dataTypeMappings[inputDataTypeId];
            }

            // An unknown id gives an empty string. That matches none of the suffixes below, so
            // Serialize and Deserialize then throw their category errors.
            return string.Empty;
        }

        public static byte[] Serialize(MessageDataBase message)
        {
            var messageTypeName = MessageDataBase.GetTypeName((ushort)message.DataType);
            string categoryName = string.Empty;
            // The name's suffix picks the category, which becomes a namespace segment. For
            // example, LockDoorCommand ends with Command, which gives Commands and the class name
            // LORVEVIK.Embedded.Messaging.S1000.Commands.LockDoorCommand.
            if (messageTypeName.EndsWith("Event"))
            {
                categoryName = "Events";
            }
            else if (messageTypeName.EndsWith("Status"))
            {
                categoryName = "Status";
            }
            else if (messageTypeName.EndsWith("Command"))
            {
                categoryName = "Commands";
            }
            else if (messageTypeName.EndsWith("Configuration"))
            {
                categoryName = "Configuration";
            }
            else if (messageTypeName.EndsWith("CommandResponse"))
            {
                categoryName = "CommandResponses";
            }
            
            if (categoryName == string.Empty)
            {
                throw new S1000MessageCollectionException("Unable to find category type.");
            }
            // Type.GetType with a namespace-qualified name searches only the calling assembly and
            // the core library. The message class must therefore be found there under exactly this
            // namespace.
            var messageType = Type.GetType(string.Format("LORVEVIK.Embedded.Messaging.S1000.{0}.{1}", categoryName, messageTypeName));
            if (messageType == null)
            {
                throw new S1000MessageCollectionException("Unable to find message type.");
            }
            // The serializer for the concrete type writes the message. Because MessageDataBase
            // implements IPackable, MsgPack uses PackToMessage to produce the four-item array.
            var deserializer = MessagePackSerializer.Get(messageType);
            MemoryStream ms = new MemoryStream();
            deserializer.Pack(ms, message);
            byte[] data = new byte[ms.Length];
            // Rewinds the stream so that Read copies the packed bytes, from the start, into the
            // array sized to the stream's length.
            ms.Position = 0;
            ms.Read(data, 0, (int)ms.Length);
            return data;
        }

        public static MessageDataBase Deserialize(byte[] data)
        {
            // Copies the input into a stream for the unpacker. A null data array throws here,
            // before any format check.
            var ms = new MemoryStream();
            ms.Write(data, 0, data.Length);
            ms.Position = 0L;

            IEnumerable<MessagePackObject> messageElements = null;
            // Any unpacking failure is wrapped as SerializedDataNotRecognizedException with the
            // original message appended. The not-an-array case rethrows its own exception
            // unchanged.
            try
            {
                var unpacker = MessagePackSerializer.UnpackMessagePackObject(ms);
                if (!unpacker.IsArray)
                {
                    throw new SerializedDataNotRecognizedException("Unable to find an array in serialized data.");
                }
                messageElements = unpacker.AsEnumerable();
            }
            catch (SerializedDataNotRecognizedException)
            { throw; }
            catch(Exception ex)
            { 
                throw new SerializedDataNotRecognizedException(string.Format("Unable to find an array in provided data. {0}", ex.Message));
            }
            // The root array must hold exactly four items, in the order PackToMessage writes them:
            // type code, extended id, audit map and data map.
            if (messageElements.Count() != 4)
            {
                throw new SerializedDataNotRecognizedException("Data payload expected to be an array with at 4 items.");
            }

            MessagePackObject dataType = messageElements.ElementAt(0);

            SerializedDataType messageDataType = SerializedDataType.Unknown;
            // MessagePack stores an unsigned value in its smallest form, so a ushort type code
            // below 256 arrives as a byte and larger codes arrive as ushort. For example, code 200
            // is read through AsByte and code 300 through AsUInt16; any other form is rejected.
            if (dataType.UnderlyingType == typeof(byte))
            {
                messageDataType = (SerializedDataType)dataType.AsByte();
            }

            else if (dataType.UnderlyingType == typeof(ushort))
            {
                messageDataType = (SerializedDataType)dataType.AsUInt16();    
            }

            else
            {
                throw new SerializedDataNotRecognizedException("Data payload does not contain type of data.");
            }
                        
            // The category and class are found with the same suffix rules as Serialize. Here an
            // unknown category raises SerializedDataNotRecognizedException with the type code in
            // the message.
            string messageTypeName = MessageDataBase.GetTypeName((ushort)messageDataType);
            string categoryName = string.Empty;
            if (messageTypeName.EndsWith("Event"))
            {
                categoryName = "Events";
            }
            else if (messageTypeName.EndsWith("Status"))
            {
                categoryName = "Status";
            }
            else if (messageTypeName.EndsWith("Command"))
            {
                categoryName = "Commands";
            }
            else if (messageTypeName.EndsWith("Configuration"))
            {
                categoryName = "Configuration";
            }
            else if (messageTypeName.EndsWith("CommandResponse"))
            {
                categoryName = "CommandResponses";
            }
            if (categoryName == string.Empty)
            {
                throw new SerializedDataNotRecognizedException(string.Format("Unable to find message category. Data type: {0}.", messageDataType));
            }
            var fullMessageType = string.Format("LORVEVIK.Embedded.Messaging.S1000.{0}.{1}", categoryName, messageTypeName);
            var messageType = Type.GetType(fullMessageType);
            if (messageType == null)
            {
                throw new Exception(string.Format("Unable to find message deserializer for {0}. Consider adding one.", fullMessageType));
            }

            if (messageElements.Count() != 4)
            {
                throw new SerializedDataNotRecognizedException("Message does not contain number of items. 4 items is required.");
            }

            // Position 1 must convert to an unsigned 64-bit value. Any conversion failure is
            // reported as a missing extended id.
            ulong extendedId = 0;
            try
            {
                extendedId = messageElements.ElementAt(1).AsUInt64();
            }
            catch
            {
                throw new SerializedDataNotRecognizedException("Expected extended Id at position 1.");
            }

            // Position 2 holds the audit fields and position 3 the message fields. Both must be
            // maps, even when empty, since PackToMessage writes a map header for each.
            var auditInformation = messageElements.ElementAt(2);
            if (!auditInformation.IsMap)
            {
                throw new SerializedDataNotRecognizedException("Expected user identification map at position 2.");
            }

            var messageDataMap = messageElements.ElementAt(3);
            if (!messageDataMap.IsMap)
            {
                throw new SerializedDataNotRecognizedException("Expected message map at position 3.");
            }

            // Each concrete message class needs a public constructor that takes a
            // MessagePackObjectDictionary; without one, Activator throws MissingMethodException.
            // That constructor is given the data map and reads its own keys.
            var messageData = (MessageDataBase)Activator.CreateInstance(messageType, new object[] { messageDataMap.AsDictionary() });
            if (messageData == null)
            {
                throw new SerializedDataNotRecognizedException("Expected message object.");
            }
            // The audit map is applied after construction, so map constructors cannot see audit
            // values.
            messageData.SetAuditInformation(auditInformation.AsDictionary());

            // The extended id replaces the zero that the shown map constructors set. It goes to
            // ConfigurationId, CommandId or EventId according to the category, and the class must
            // derive from the matching base or the message is rejected.
            if (messageDataType.IsConfigurtion())
            {
                var configurationMessage = messageData as MessageDataConfigurationBase;
                if (!(messageData is MessageDataConfigurationBase))
                {
                    throw new SerializedDataNotRecognizedException("Unexpected configuration message.");
                }
                configurationMessage.ConfigurationId = extendedId;
            }

            else if (messageDataType.IsCommand() || messageDataType.IsCommandResponse())
            {
                var commandMessage = messageData as MessageDataCommandBase;
                if (!(messageData is MessageDataCommandBase))
                {
                    throw new SerializedDataNotRecognizedException("Unexpected command message.");
                }
                commandMessage.CommandId = extendedId;
            }

            else if (messageDataType.IsStatus())
            {
                var statusMessage = messageData as MessageDataStatusBase;
                if (!(messageData is MessageDataStatusBase))
                {
                    throw new SerializedDataNotRecognizedException("Unexpected status message.");
                }
                statusMessage.EventId = extendedId;
            }

            else if (messageDataType.IsEvent())
            {
                var eventMessage = messageData as MessageDataEventBase;
                if (!(messageData is MessageDataEventBase))
                {
                    throw new SerializedDataNotRecognizedException("Unexpected event message.");
                }
                eventMessage.EventId = extendedId;
            }
            else
            {
                // Types outside the four categories carry no id, so any value but zero at position
                // 1 is rejected. This mirrors the zero that PackToMessage writes for them.
                if (extendedId != 0)
                {
                    throw new SerializedDataNotRecognizedException("Expected zero for extended Id.");
                }
            }
            return messageData;
        }

        /// <summary>
        /// Records who or what caused a message: a card or user-id credential, the audit source and
        /// an optional originating node. It is sent as the audit map at position 2.
        /// </summary>
        public class MessageAudit
        {
            public UserCredentialType CredentialType;
            public byte CredentialBitLength;
            public byte[] CardNumber = new byte[16];
            public UInt32 UserId;
            public AuditSource Source;
            public SerializedDataType NodeIdType;
            public UInt16 NodeId;

            /// <summary>
            /// Copies every field from source. CardNumber is copied element by element into this
            /// instance's own 16-byte buffer, so the two objects do not share it afterwards.
            /// </summary>
            public void Assign(MessageAudit source)
            {
                CredentialType = source.CredentialType;
                CredentialBitLength = source.CredentialBitLength;
                Array.Copy(source.CardNumber, CardNumber, CardNumber.Length);
                UserId = source.UserId;
                Source = source.Source;
                NodeIdType = source.NodeIdType;
                NodeId = source.NodeId;
            }

            /// <summary>
            /// Builds the audit text that follows the type name. Each part is added only when it is
            /// set; when no part is set the result is an empty string, and the message text shows
            /// no Audit section.
            /// </summary>
            public override string ToString()
            {
                bool reply = false;
                StringBuilder description = new StringBuilder();
                if (CredentialType == UserCredentialType.Card)
                {
                    reply = true;
                    // The byte count is the bit length rounded up to whole bytes and capped at the
                    // buffer size. For example, 26 bits gives 3 + 1 = 4 bytes, and 200 bits gives
                    // 25, capped to 16.
                    int cardLength = Math.Min(((CredentialBitLength / 8) + ((CredentialBitLength % 8) == 0 ? 0 : 1)), CardNumber.Length);
                    description.Append(string.Format("CardNumber={0} CardLength={1}bits ", BitConverter.ToString(CardNumber, 0, cardLength), CredentialBitLength));
                }
                else if (CredentialType == UserCredentialType.UserId)
                {
                    reply = true;
                    description.Append(string.Format("UserId={0}", LORVEVIK.Embedded.Messaging.S1000.Configuration.UserConfiguration.GetBuildinUser(UserId)));
                }
                if (Source != AuditSource.Unknown)
                {
                    reply = true;
                    if (description.Length > 0)
                    {
                        description.Append(" ");
                    }
                    description.Append(string.Format("Source={0}", Source.ToString()));
                }
                if (NodeIdType != SerializedDataType.Unknown)
                {
                    reply = true;
                    if (description.Length > 0)
                    {
                        description.Append(" ");
                    }
                    description.Append(string.Format("NodeType={0}", MessageDataBase.GetTypeName((ushort)NodeIdType)));
                    if (NodeId != 0)
                    {
                        description.Append(string.Format(" NodeId={0}", NodeId.ToString()));
                    }
                }
                if (reply)
                {
                    // The leading space lets this text be appended directly after the message type
                    // name.
                    return string.Format(" Audit=[{0}]", description.ToString());
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The record is never replaced. Audit returns it so that its fields can be set in place.
        /// </summary>
        private MessageAudit audit = new MessageAudit();
        public MessageAudit Audit
        {
            get { return audit; }
        }

        public MessageDataBase()
        {
            // nothing
        }

        /// <summary>
        /// Ignores the map. It lets subclass map constructors chain to a base constructor that
        /// takes the same argument.
        /// </summary>
        public MessageDataBase(MessagePackObjectDictionary map)
        {
            // nothing
        }

        /// <summary>
        /// Each concrete message overrides this with its type code. It is kept out of the MsgPack
        /// members because the code travels as the first array item instead.
        /// </summary>
        [MessagePackIgnore]
        public virtual SerializedDataType DataType { get; } 
        
        /// <summary>
        /// Writes the four items in the order Deserialize reads them. Each category branch checks
        /// that this object derives from the matching base class and packs that class's id, so a
        /// DataType that disagrees with the class throws DataPackingException.
        /// </summary>
        public void PackToMessage(Packer packer, PackingOptions options)
        {            
            // The header count must match the four items that every branch below writes.
            packer.PackArrayHeader(4);

            if (DataType.IsConfigurtion())
            {
                var configurationMessage = this as MessageDataConfigurationBase;
                if (configurationMessage == null)
                {
                    throw new DataPackingException("Invalid MessageId. Expected configuration object.");
                }
                packer.Pack((UInt16)this.DataType);
                packer.Pack(configurationMessage.ConfigurationId);
                this.packAuditInformation(ref packer);
                this.packMessageData(ref packer);
            }

            else if (DataType.IsCommand() || DataType.IsCommandResponse())
            {
                var commandMessage = this as MessageDataCommandBase;
                if (commandMessage == null)
                {
                    throw new DataPackingException("Invalid MessageId. Expected command object.");
                }

                packer.Pack((UInt16)this.DataType);
                packer.Pack(commandMessage.CommandId);
                this.packAuditInformation(ref packer);
                this.packMessageData(ref packer);
            }

            else if (DataType.IsStatus())
            {
                var statusMessage = this as MessageDataStatusBase;
                if (statusMessage == null)
                {
                    throw new DataPackingException("Invalid MessageId. Expected status object.");
                }

                packer.Pack((UInt16)this.DataType);
                packer.Pack(statusMessage.EventId);
                this.packAuditInformation(ref packer);
                this.packMessageData(ref packer);
            }

            else if (DataType.IsEvent())
            {
                var eventMessage = this as MessageDataEventBase;
                if (eventMessage == null)
                {
                    throw new DataPackingException("Invalid MessageId. Expected event object.");
                }

                packer.Pack((UInt16)this.DataType);
                packer.Pack(eventMessage.EventId);
                this.packAuditInformation(ref packer);
                this.packMessageData(ref packer);
            }

            else
            {
                // Other data types have no id of their own, so they send a zero, which Deserialize
                // requires.
                packer.Pack((UInt16)this.DataType);
                packer.Pack((UInt64)0);
                this.packAuditInformation(ref packer);
                this.packMessageData(ref packer);
            }
        }

        /// <summary>
        /// Collects the subclass fields into a dictionary first, so the map header can state the
        /// exact pair count before any pair is written.
        /// </summary>
        internal void packMessageData(ref Packer packer)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            this.GetObjectData(ref data);
            packer.PackMapHeader(data.Count);
            foreach (var key in data.Keys)
            {
                var item = data[key];
                packer.PackPair<string, object>(key, item);
            }
        }

        /// <summary>
        /// Same pattern as packMessageData, but it uses the audit fields from GetAuditInformation.
        /// </summary>
        internal void packAuditInformation(ref Packer packer)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            this.GetAuditInformation(ref data);
            packer.PackMapHeader(data.Count);
            foreach (var key in data.Keys)
            {
                var item = data[key];
                packer.PackPair<string, object>(key, item);
            }
        }

        /// <summary>
        /// Subclasses override this, call base first, then Add their own keys. Reusing a key that a
        /// base class already added throws ArgumentException from Dictionary.Add.
        /// </summary>
        public virtual void GetObjectData(ref Dictionary<string, object> data)
        {
            /* Populate the objects data for serialization */
        }

        /// <summary>
        /// CT is always written. SRC is written only when the source is known; L and CN only for
        /// card credentials; UID only for user-id credentials; NTY only for a known node type, with
        /// NID added only when it is non-zero. SetAuditInformation reads the same keys.
        /// </summary>
        internal virtual void GetAuditInformation(ref Dictionary<string, object> data)
        {
            if (this.audit.Source != AuditSource.Unknown)
            {
                data.Add("SRC", (byte)this.audit.Source);
            }

            data.Add("CT", (byte)this.audit.CredentialType);
            if (this.audit.CredentialType == UserCredentialType.Card)
            {
                data.Add("L", this.audit.CredentialBitLength);
                // CN always carries the full 16-byte buffer, whatever the bit length; ToString
                // uses L to decide how many bytes to show.
                data.Add("CN", this.audit.CardNumber);
            }
            else if (this.audit.CredentialType == UserCredentialType.UserId)
            {
                data.Add("UID", this.audit.UserId);
            }

            if (this.audit.NodeIdType != SerializedDataType.Unknown)
            {
                data.Add("NTY", (ushort)this.audit.NodeIdType);
                if (this.audit.NodeId > 0)
                {
                    data.Add("NID", this.audit.NodeId);
                }
            }
        }

        /// <summary>
        /// Reads keys in any order and ignores unknown ones. A key that is absent from the map
        /// leaves that audit field at its current value.
        /// </summary>
        internal void SetAuditInformation(MessagePackObjectDictionary map)
        {
            foreach (var key in map.Keys)
            {
                switch ((string)key)
                {
                    case "SRC": audit.Source = (AuditSource)map["SRC"].AsByte(); break;
                    case "CT": audit.CredentialType = (UserCredentialType)map["CT"].AsByte(); break;
                    case "L": audit.CredentialBitLength = map["L"].AsByte(); break;
                    case "CN":
                        {
                            // Only an array value is read; any other encoding of CN leaves
                            // CardNumber unchanged. At most 16 elements are accepted and the
                            // buffer is zeroed first, so, for example, a 4-element list fills
                            // bytes 0 to 3 and leaves bytes 4 to 15 at zero.
                            if (map["CN"].IsArray)
                            {
                                var cardBytes = map["CN"].AsList();
                                if (cardBytes.Count > audit.CardNumber.Length)
                                {
                                    throw new SerializedDataNotRecognizedException("Card number exceeds maximum length.");
                                }
                                Array.Clear(audit.CardNumber, 0, audit.CardNumber.Length);
                                var index = 0;
                                foreach (var item in cardBytes)
                                {
                                    audit.CardNumber[index++] = item.AsByte();
                                }
                            }
                            break;
                        }
                    case "UID": audit.UserId = map["UID"].AsUInt32(); break;
                    case "NTY": audit.NodeIdType = (SerializedDataType)map["NTY"].AsUInt16(); break;
                    case "NID": audit.NodeId = map["NID"].AsUInt16(); break;
                }
            }
        }

        /// <summary>
        /// The text is the type name followed by the audit text, which is empty when no audit field
        /// is set.
        /// </summary>
        public override string ToString()
        {
            var description = new StringBuilder();
            description.Append(MessageDataBase.GetTypeName((ushort)DataType));
            description.Append(audit.ToString());
            return description.ToString();
        }
    }
}
