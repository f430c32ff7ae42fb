/*
 * Builds and reads a framed byte stream of MessagePack-encoded messages. Construct creates a
 * writable collection. Each Add packs a message, wraps it in a header with length and checksum
 * plus a trailing CRC, and appends it to one MemoryStream; AddLastMessage closes the stream with a
 * zero-length header. Parse wraps received bytes for reading, and GetMessages walks the same
 * stream frame by frame, checks each header and CRC, and rebuilds typed messages by reflection
 * from enum names. The buildingCollection flag decides which of the two roles an instance has, and
 * the lazily built name map links data type ids to class names in both directions.
 */
namespace LORVEVIK.Embedded.Common.S1000
{
    using System;
    using System.IO;
    using System.Linq;
using MsgPack;
using MsgPack.Serialization;
    using System.Collections.Generic;
    using LORVEVIK.Embedded.Messaging.S1000;

    public class S1000MessageCollection
    {
        /// <summary>
        /// Null after the plain constructor, true after Construct and false after Parse; Add and
        /// AddLastMessage require true.
        /// </summary>
        private bool? buildingCollection = null;
        /// <summary>
        /// Static, so every instance shares it; it maps each data type value to its enum name and
        /// is filled on the first lookup.
        /// </summary>
        private static Dictionary<ushort, string> dataTypeMapptings;
        private object dataTypeMapptingsLock = new object();

        /// <summary>
        /// Holds the encoded frames in write order; the Add methods and GetMessages all depend on
        /// its Position.
        /// </summary>
        private MemoryStream messages = new MemoryStream();

        /// <summary>
        /// ProtocolVersion 0 and a null flag leave this instance unable to add; Construct and Parse
        /// set both values.
        /// </summary>
        public S1000MessageCollection()
        {
            this.ProtocolVersion = 0;
            this.IsParsingFinished = false;
        }

        /// <summary>
        /// The only way to get a writable collection; version 1 is written into the first frame's
        /// header.
        /// </summary>
        public static S1000MessageCollection Construct()
        {
            var result = new S1000MessageCollection()
            {
                ProtocolVersion = 1, //V1
                buildingCollection = true,
            };

            return result;
        }

        public byte ProtocolVersion { get; private set; }

        /// <summary>
        /// Returns the enum name for a data type id, or an empty string when no member has that
        /// value (for example 22). Callers turn an empty name into a category error.
        /// </summary>
        private string getTypeName(ushort inputDataTypeId)
        {
            lock (dataTypeMapptingsLock)
            {
                if (dataTypeMapptings == null)
                {
                    dataTypeMapptings = new Dictionary<ushort, string>();

                    // GetNames also returns alias names such as FirstEvent, which shares 2001 with
                    // PollEvent. Dropping the First and Last markers keeps the keys unique, which
                    // Dictionary.Add requires because it throws on a repeated key.
                    var allNames = Enum.GetNames(typeof(SerializedDataType));
                    foreach (var item in allNames)
                    {
                        if ((item.StartsWith("First")) || (item.StartsWith("Last")))
                        {
                            continue;
                        }

                        var mytype = (ushort)Enum.Parse(typeof(SerializedDataType), item);
                        dataTypeMapptings.Add(mytype, item);
                    }
                }
            }

            if (dataTypeMapptings.ContainsKey(inputDataTypeId))
            {
                return dataTypeMapptings[inputDataTypeId];
            }

            return string.Empty;
        }

        /// <summary>
        /// Packs the message with the MessagePack serializer of its concrete class, found from its
        /// data type name, and frames the bytes through Add(byte[]). Example: DataType 2011 maps to
        /// AccessGrantedEvent, category Events, class
        /// LORVEVIK.Embedded.Messaging.S1000.Events.AccessGrantedEvent.
        /// </summary>
        public void Add(MessageDataBase message)
        {
            if (!this.buildingCollection.HasValue || !this.buildingCollection.Value)
            {
                throw new S1000MessageCollectionException("Unable to add new message.");
            }

            var typeName = this.getTypeName((ushort)message.DataType);

            // The category comes from the name's ending and must equal a namespace segment of the
            // message classes. CommandResponse names end in Response, so the Command test does not
            // catch them.
            var category = string.Empty;
            if (typeName.EndsWith("Event"))
            {
                category = "Events";
            }
            else if (typeName.EndsWith("Status"))
            {
                category = "Status";
            }
            else if (typeName.EndsWith("Command"))
            {
                category = "Commands";
            }
            else if (typeName.EndsWith("Configuration"))
            {
                category = "Configuration";
            }
            else if (typeName.EndsWith("CommandResponse"))
            {
                category = "CommandResponses";
            }

            if (category == string.Empty)
            {
                throw new S1000MessageCollectionException("Unable to find category type.");
            }

            // Without an assembly name, Type.GetType searches only the calling assembly and the
            // core library, so the class must live in one of those to be found.
            var type = Type.GetType(string.Format("LORVEVIK.Embedded.Messaging.S1000.{0}.{1}", category, typeName));
            if (type == null)
            {
                throw new S1000MessageCollectionException("Unable to find message type.");
            }


            // The serializer is chosen by the resolved class rather than by the declared
            // MessageDataBase type, so packing follows the concrete class.
            var ser = MessagePackSerializer.Get(type);
            using (var stream = new MemoryStream())
            {
                ser.Pack(stream, message);

                var result = new byte[stream.Length];

                stream.Position = 0;
                stream.Read(result, 0, (int)stream.Length);

                this.Add(result);
            }
        }

        /// <summary>
        /// Appends one frame. The first frame in the stream gets a 9-byte header: start byte, four
        /// signature bytes, protocol version, two length bytes and a checksum. Later frames get a
        /// 4-byte header: start byte, length and checksum. The payload and a 2-byte CRC follow the
        /// header.
        /// </summary>
        public void Add(byte[] data)
        {
            if (!this.buildingCollection.HasValue || !this.buildingCollection.Value)
            {
                throw new S1000MessageCollectionException("Unable to add new message.");
            }

            var header = new byte[9];

            var index = 0;

            header[index++] = SerialDataParser.StartOfFrame;
            // Position is 0 only before the first frame, because every write advances it.
            if (messages.Position == 0)
            {
                header[index++] = 170;
                header[index++] = 85;
                header[index++] = 165;
                header[index++] = 90;

                header[index++] = this.ProtocolVersion;
            }

            // The length is stored high byte first; a 300-byte payload is written as 1 then 44.
            header[index++] = (byte)((data.Length >> 8));
            header[index++] = (byte)(data.Length);

            // The checksum covers every header byte before it, which is 8 bytes on the first frame
            // and 3 on later ones; GetMessages and DataSearch recompute it over the same spans.
            header[index++] = MessageChecks.ComputeCheckSum(header, 0, index);

            messages.Write(header, 0, index);

            messages.Write(data, 0, data.Length);

            // The count spans the header and payload just written, so the CRC covers both; it is
            // then stored high byte first.
            ushort crc = MessageChecks.ComputeCrc(messages, index + data.Length);
            messages.WriteByte((byte)(crc >> 8));
            messages.WriteByte((byte)(crc));
        }


        /// <summary>
        /// Writes the end marker, which is 4 bytes: start byte, a zero length and a checksum, with
        /// no payload or CRC. GetMessages stops when it reads this zero length.
        /// </summary>
        public void AddLastMessage()
        {
            if (!this.buildingCollection.HasValue || !this.buildingCollection.Value)
            {
                throw new Exception("Unable to add last message.");
            }

            var header = new byte[7];

            var index = 0;
            header[index++] = SerialDataParser.StartOfFrame;
            header[index++] = 0;
            header[index++] = 0;
            header[index++] = MessageChecks.ComputeCheckSum(header, 0, index);

            messages.Write(header, 0, index);
        }

        /// <summary>
        /// Becomes true only when GetMessages reaches the zero-length end frame, and is reset each
        /// time a new enumeration starts.
        /// </summary>
        public bool IsParsingFinished { get; private set; }

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration begins. Each enumeration rewinds
        /// the shared stream and decodes frames lazily, so an error in a frame surfaces only when
        /// that frame is reached.
        /// </summary>
        public IEnumerable<MessageDataBase> GetMessages()
        {
            this.IsParsingFinished = false;

            if (!this.buildingCollection.HasValue || this.buildingCollection.Value)
            {
                yield return null;
            }

            int numberOfParsedEnvelops = 0;

            messages.Position = 0;

            do
            {
                byte[] temp;

                // first
                if (numberOfParsedEnvelops == 0)
                {
                    // The first frame has the 9-byte header with signature and version; every
                    // later frame has the 4-byte header.
                    temp = new byte[9];
                }
                else
                { // mid
                    temp = new byte[4];
                }

                if (this.messages.Read(temp, 0, temp.Length) != temp.Length)
                {
                    throw new S1000MessageCollectionException(string.Format("Unable to read frame {0}.", numberOfParsedEnvelops));
                }

                var payloadLength = 0;

                if (numberOfParsedEnvelops == 0)
                {
                    if (temp[0] != SerialDataParser.StartOfFrame)
                    {
                        throw new S1000MessageCollectionException("Unable to recognize first frame.");
                    }

                    // Checks the checksum over the first 8 bytes. The signature bytes themselves
                    // are checked only by Parse.
                    byte checksum = MessageChecks.ComputeCheckSum(temp, 0, 8);

                    if (temp[8] != checksum)
                    {
                        throw new S1000MessageCollectionException("Unable to confirm first frame checksum.");
                    }

                    // The length bytes sit at offsets 6 and 7 in the first header and at 1 and 2
                    // in later headers, high byte first.
                    payloadLength = temp[6] << 8;
                    payloadLength += temp[7];
                }
                else
                {
                    if (temp[0] != SerialDataParser.StartOfFrame)
                    {
                        throw new S1000MessageCollectionException("Unable to recognize first frame.");
                    }

                    byte checksum = MessageChecks.ComputeCheckSum(temp, 0, 3);

                    if (temp[3] != checksum)
                    {
                        throw new S1000MessageCollectionException("Unable to confirm first frame checksum.");
                    }

                    payloadLength = temp[1] << 8;
                    payloadLength += temp[2];
                }

                // The CRC is seeded with the header here and continued over the payload below,
                // which mirrors the header-plus-payload span that Add covered.
                ushort crc = MessageChecks.StartComputeCrc(temp, 0, temp.Length);

                // A zero-length frame is the end marker and carries no CRC. It is the normal way
                // out of the loop; a stream without one fails on the next header read instead.
                if (payloadLength == 0)
                {
                    this.IsParsingFinished = true;
                    break;
                }

                // Rejects a length larger than the bytes left in the stream before the payload
                // buffer is allocated.
                if (payloadLength > this.messages.Length - this.messages.Position)
                {
                    throw new S1000MessageCollectionException(string.Format("Invalid frame {0} format.", numberOfParsedEnvelops));
                }

                var payload = new byte[payloadLength];
                if (this.messages.Read(payload, 0, payload.Length) != payload.Length)
                {
                    throw new S1000MessageCollectionException(string.Format("Invalid frame {0} length.", numberOfParsedEnvelops));
                }

                crc = MessageChecks.RestartComputeCrc(payload, 0, payload.Length, crc);

                // The stored CRC follows the payload, high byte first.
                ushort payloadCrc = (ushort)(this.messages.ReadByte() << 8);
                payloadCrc += (ushort)(this.messages.ReadByte());
                if (crc != payloadCrc)
                {
                    throw new S1000MessageCollectionException(string.Format("Unable to verify frame {0}.", numberOfParsedEnvelops));
                }

                var data = new MemoryStream();
                data.Write(payload, 0, payload.Length);
                data.Position = 0;

                // The payload must unpack to a MessagePack array. Any other failure during
                // unpacking is rethrown as SerializedDataNotRecognizedException, while that
                // exception type passes through unchanged.
                IEnumerable<MessagePackObject> items = null;
                try
                {
                    MessagePackObject mpo = MessagePackSerializer.UnpackMessagePackObject(data);
                    if (!mpo.IsArray)
                    {
                        throw new SerializedDataNotRecognizedException("Unable to find an array in serialized data.");
                    }

                    items = mpo.AsEnumerable();
                }
                catch (SerializedDataNotRecognizedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new SerializedDataNotRecognizedException(string.Format("Unable to find an array in serialized data. {0}", ex.Message));
                }

                // The expected layout is the data type id, an id value, a user identification map
                // and the message data.
                if (items.Count() < 2)
                {
                    throw new SerializedDataNotRecognizedException("Data payload expected to be an array with at least 2 items.");
                }

                var dataTypeMpo = items.ElementAt(0);
                // The type id is accepted whether it unpacked as a byte or a ushort, and is then
                // read as a 16-bit value.
                if ((dataTypeMpo.UnderlyingType != typeof(ushort)) && (dataTypeMpo.UnderlyingType != typeof(byte)))
                {
                    throw new SerializedDataNotRecognizedException("Data payload does not contain type of data.");
                }

                var dataType = (SerializedDataType)dataTypeMpo.AsUInt16();

                var dataTypeLabel = this.getTypeName((ushort)dataType);

                // message type
                var messageCategory = string.Empty;
                if (dataTypeLabel.EndsWith("Event"))
                {
                    messageCategory = "Events";
                }
                else if (dataTypeLabel.EndsWith("Status"))
                {
                    messageCategory = "Status";
                }
                else if (dataTypeLabel.EndsWith("Command"))
                {
                    messageCategory = "Commands";
                }
                else if (dataTypeLabel.EndsWith("Configuration"))
                {
                    messageCategory = "Configuration";
                }
                else if (dataTypeLabel.EndsWith("CommandResponse"))
                {
                    messageCategory = "CommandResponses";
                }

                if (messageCategory == string.Empty)
                {
                    throw new SerializedDataNotRecognizedException(string.Format("Unable to find message category. Data type: {0}.", dataType));
                }

                // Uses the same lookup as Add; for id 1005 the label is OutputStatus and the class
                // is LORVEVIK.Embedded.Messaging.S1000.Status.OutputStatus.
                var handlerTypeName = string.Format("LORVEVIK.Embedded.Messaging.S1000.{0}.{1}", messageCategory, dataTypeLabel);
                var handlerType = Type.GetType(handlerTypeName);
                if (handlerType == null)
                {
                    throw new Exception(string.Format("Unable to find message deserializer for {0}. Consider adding one.", handlerTypeName));
                }

                // Item 1 is held until the object exists, then stored in the id property that its
                // category uses.
                var configurationId = items.ElementAt(1).AsUInt64();

                MessagePackObject userIdentificationMpo = items.ElementAt(2);
                if (!userIdentificationMpo.IsMap)
                {
                    throw new SerializedDataNotRecognizedException("Expected user identification map at position 2.");
                }

                MessagePackObject itemWithData = items.ElementAt(3);

                MessageDataBase activator;

                // The class needs a public constructor that takes the map (like
                // MessageDataStatusBase has) or one that takes the array items. Activator chooses
                // the constructor by the argument's runtime type.
                if (itemWithData.IsMap)
                {
                    var map = itemWithData.AsDictionary();
                    activator = (MessageDataBase)Activator.CreateInstance(handlerType, map);
                }
                else if (itemWithData.IsArray)
                {
                    var array = itemWithData.AsEnumerable();
                    activator = (MessageDataBase)Activator.CreateInstance(handlerType, array);
                }
                else
                {
                    throw new SerializedDataNotRecognizedException("Payload does not contain recognized data.");
                }

                activator.SetAuditInformation(userIdentificationMpo.AsDictionary());

                // Rejects a class whose constructor sets a different DataType from the id that
                // selected it.
                if (activator.DataType != dataType)
                {
                    throw new SerializedDataNotRecognizedException("Constructed object does not much data type.");
                }

                // Each branch casts to the base class of its category and stores item 1 as
                // ConfigurationId, CommandId or EventId.
                if (activator.DataType.IsConfigurtion())
                {
                    (activator as MessageDataConfigurationBase).ConfigurationId = configurationId;
                }
                else if (activator.DataType.IsCommand())
                {
                    (activator as MessageDataCommandBase).CommandId = configurationId;
                }
                else if (activator.DataType.IsStatus())
                {
                    (activator as MessageDataStatusBase).EventId = configurationId;
                }
                else if (activator.DataType.IsEvent())
                {
                    (activator as MessageDataEventBase).EventId = configurationId;
                }

                // A nonzero count makes the next pass read a 4-byte header.
                numberOfParsedEnvelops++;

                yield return activator;
            }
            while (messages.Position <= messages.Length);
        }

        /// <summary>
        /// Validates only the first header: at least 9 bytes, the start byte, the checksum over
        /// bytes 0 to 7 and the signature in bytes 1 to 4. It then copies the whole input and marks
        /// the collection for reading only; later frames are checked when GetMessages reaches them.
        /// </summary>
        public static S1000MessageCollection Parse(byte[] data)
        {
            var result = new S1000MessageCollection();

            if ((data.Length < 9) || (data[0] != SerialDataParser.StartOfFrame))
            {
                throw new S1000MessageCollectionException("Unable to recognize first frame.");
            }

            if (MessageChecks.ComputeCheckSum(data, 0, 8) != data[8])
            {
                throw new S1000MessageCollectionException("Unable to confirm first frame checksum.");
            }

            if (data[1] != 170 || data[2] != 85 || data[3] != 165 || data[4] != 90)
            {
                throw new S1000MessageCollectionException("Unable to confirm message signature.");
            }

            // The version byte follows the signature, at offset 5.
            result.ProtocolVersion = data[5];

            result.messages.Write(data, 0, data.Length);
            result.messages.Position = 0;

            result.buildingCollection = false;

            return result;
        }

        /// <summary>
        /// Classifies a raw received chunk by its first or last bytes, without checking checksums
        /// or CRCs. Three bytes that are all 0x2B give DisconnectFrame. A chunk ending in start
        /// byte, 0, 0, 0xAD gives FinalFrame. A chunk starting with the start byte and signature
        /// gives InitialFrame. Any other chunk of 4 or more bytes is IntermediateFrame, and shorter
        /// input is Undefined.
        /// </summary>
        public static S1000FrameType GetFrameType(byte[] data)
        {
            var size = data.Length;

            // disconnect
            if ((size == 3) && (data[0] == 0x2B) && (data[1] == 0x2B) && (data[2] == 0x2B))
            {
                return S1000FrameType.DisconnectFrame;
            }

            // The end test runs before the start test, so a chunk that both opens a stream and
            // ends with the end marker is reported as FinalFrame.
            if (size >= 4)
            {
                // in order to avoid disconnect command
                if ((data[size - 4] == SerialDataParser.StartOfFrame)
                    && (data[size - 3] == 0)
                    && (data[size - 2] == 0)
                    && (data[size - 1] == 0xAD))
                {
                    return S1000FrameType.FinalFrame;
                }
                else if (size >= 5)
                {
                    if (data[0] != SerialDataParser.StartOfFrame || data[1] != 170 || data[2] != 85 || data[3] != 165 || data[4] != 90)
                    {
                        return S1000FrameType.IntermediateFrame;
                    }
                    return S1000FrameType.InitialFrame;
                }
                else
                {
                    return S1000FrameType.IntermediateFrame;
                }
            }

            return S1000FrameType.Undefined;
        }

        /// <summary>
        /// MemoryStream.ToArray copies the whole content regardless of the current Position, so a
        /// running enumeration does not affect it.
        /// </summary>
        public byte[] ToArray()
        {
            return this.messages.ToArray();
        }
    }
}
