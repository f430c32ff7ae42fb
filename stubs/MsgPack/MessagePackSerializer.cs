// Stands in for MsgPack.Cli (MsgPack.Serialization: MessagePackSerializer, MessagePackIgnoreAttribute), which no registry serves.
using System;
using System.IO;
using System.Text;

namespace MsgPack.Serialization
{
    /// <summary>
    /// Marks a member that serialization leaves out; the project packs its messages itself (IPackable).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class MessagePackIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Packs objects to a stream (by their runtime type, IPackable packs itself) and reads one MessagePack value back.
    /// </summary>
    public class MessagePackSerializer
    {
        private MessagePackSerializer()
        {
        }

        /// <summary>
        /// This stub ignores targetType and returns a new general serializer on every call, whereas
        /// MsgPack.Cli returns a serializer built for the requested type.
        /// </summary>
        public static MessagePackSerializer Get(Type targetType)
        {
            return new MessagePackSerializer();
        }

        public static MessagePackObject UnpackMessagePackObject(Stream stream)
        {
            var code = ReadByte(stream);
            if (code <= 0x7f)
            {
                return new MessagePackObject((byte)code);
            }
            if (code >= 0xe0)
            {
                return new MessagePackObject((sbyte)code);
            }
            if (code >= 0xa0 && code <= 0xbf)
            {
                return new MessagePackObject(Encoding.UTF8.GetString(ReadBytes(stream, code & 0x1f)));
            }
            if (code >= 0x90 && code <= 0x9f)
            {
                return UnpackArray(stream, code & 0x0f);
            }
            if (code >= 0x80 && code <= 0x8f)
            {
                return UnpackMap(stream, code & 0x0f);
            }
            switch (code)
            {
                case 0xc0: return new MessagePackObject(null);
                case 0xc2: return new MessagePackObject(false);
                case 0xc3: return new MessagePackObject(true);
                case 0xc4: return new MessagePackObject(ReadBytes(stream, (int)ReadBigEndian(stream, 1)));
                case 0xc5: return new MessagePackObject(ReadBytes(stream, (int)ReadBigEndian(stream, 2)));
                case 0xc6: return new MessagePackObject(ReadBytes(stream, (int)ReadBigEndian(stream, 4)));
                case 0xca: return new MessagePackObject(BitConverter.ToSingle(BitConverter.GetBytes((uint)ReadBigEndian(stream, 4)), 0));
                case 0xcb: return new MessagePackObject(BitConverter.Int64BitsToDouble((long)ReadBigEndian(stream, 8)));
                case 0xcc: return new MessagePackObject((byte)ReadBigEndian(stream, 1));
                case 0xcd: return new MessagePackObject((ushort)ReadBigEndian(stream, 2));
                case 0xce: return new MessagePackObject((uint)ReadBigEndian(stream, 4));
                case 0xcf: return new MessagePackObject(ReadBigEndian(stream, 8));
                case 0xd0: return new MessagePackObject((sbyte)ReadBigEndian(stream, 1));
                case 0xd1: return new MessagePackObject((short)ReadBigEndian(stream, 2));
                case 0xd2: return new MessagePackObject((int)ReadBigEndian(stream, 4));
                case 0xd3: return new MessagePackObject((long)ReadBigEndian(stream, 8));
                case 0xd9: return new MessagePackObject(Encoding.UTF8.GetString(ReadBytes(stream, (int)ReadBigEndian(stream, 1))));
                case 0xda: return new MessagePackObject(Encoding.UTF8.GetString(ReadBytes(stream, (int)ReadBigEndian(stream, 2))));
                case 0xdb: return new MessagePackObject(Encoding.UTF8.GetString(ReadBytes(stream, (int)ReadBigEndian(stream, 4))));
                case 0xdc: return UnpackArray(stream, (int)ReadBigEndian(stream, 2));
                case 0xdd: return UnpackArray(stream, (int)ReadBigEndian(stream, 4));
                case 0xde: return UnpackMap(stream, (int)ReadBigEndian(stream, 2));
                case 0xdf: return UnpackMap(stream, (int)ReadBigEndian(stream, 4));
            }
            // Extension codes (fixext and ext 8/16/32) and 0xc1 all end here in this stub;
            // MsgPack.Cli reads extension codes as extended-type objects instead of throwing.
            throw new InvalidDataException(string.Format("Unsupported MessagePack type code 0x{0:x2}.", code));
        }

        private static MessagePackObject UnpackArray(Stream stream, int count)
        {
            var items = new MessagePackObject[count];
            for (int index = 0; index < count; index++)
            {
                items[index] = UnpackMessagePackObject(stream);
            }
            return new MessagePackObject(items);
        }

        private static MessagePackObject UnpackMap(Stream stream, int count)
        {
            var map = new MessagePackObjectDictionary();
            for (int index = 0; index < count; index++)
            {
                var key = UnpackMessagePackObject(stream);
                map[key] = UnpackMessagePackObject(stream);
            }
            return new MessagePackObject(map);
        }

        private static int ReadByte(Stream stream)
        {
            var value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException("MessagePack data ends in the middle of a value.");
            }
            return value;
        }

        private static ulong ReadBigEndian(Stream stream, int size)
        {
            ulong value = 0;
            for (int index = 0; index < size; index++)
            {
                value = (value << 8) | (uint)ReadByte(stream);
            }
            return value;
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            var bytes = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                var read = stream.Read(bytes, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("MessagePack data ends in the middle of a value.");
                }
                offset += read;
            }
            return bytes;
        }
    }

    /// <summary>
    /// Pack(Stream, object) on a MessagePackSerializer.
    /// </summary>
    public static class MessagePackSerializerExtensions
    {
        public static void Pack(this MessagePackSerializer serializer, Stream stream, object objectTree)
        {
            new Packer(stream).Pack<object>(objectTree);
        }
    }
}
