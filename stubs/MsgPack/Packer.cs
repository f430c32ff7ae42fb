// Stands in for MsgPack.Cli (Packer, IPackable, PackingOptions), which no registry serves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MsgPack
{
    /// <summary>
    /// An object that writes itself with a Packer.
    /// </summary>
    public interface IPackable
    {
        void PackToMessage(Packer packer, PackingOptions options);
    }

    /// <summary>
    /// Options handed to IPackable.PackToMessage; the project never sets any.
    /// </summary>
    public sealed class PackingOptions
    {
    }

    /// <summary>
    /// Writes MessagePack to a stream, always in the smallest encoding; str and bin types are used for text and bytes.
    /// </summary>
    public class Packer
    {
        private readonly Stream stream;

        /// <summary>
        /// The stub is built through this internal constructor, while the library's Packer is
        /// abstract and is obtained from Packer.Create.
        /// </summary>
        internal Packer(Stream stream)
        {
            this.stream = stream;
        }

        public Packer Pack(byte value)
        {
            return PackUnsigned(value);
        }

        public Packer Pack(ushort value)
        {
            return PackUnsigned(value);
        }

        public Packer Pack(uint value)
        {
            return PackUnsigned(value);
        }

        public Packer Pack(ulong value)
        {
            return PackUnsigned(value);
        }

        public Packer PackString(string value)
        {
            if (value == null)
            {
                return PackNull();
            }
            var bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length < 32)
            {
                stream.WriteByte((byte)(0xa0 | bytes.Length));
            }
            else
            {
                WriteLengthHeader(bytes.Length, 0xd9, 0xda, 0xdb);
            }
            stream.Write(bytes, 0, bytes.Length);
            return this;
        }

        public Packer PackBinary(byte[] value)
        {
            if (value == null)
            {
                return PackNull();
            }
            WriteLengthHeader(value.Length, 0xc4, 0xc5, 0xc6);
            stream.Write(value, 0, value.Length);
            return this;
        }

        public Packer PackArrayHeader(int count)
        {
            if (count < 16)
            {
                stream.WriteByte((byte)(0x90 | count));
            }
            else
            {
                WriteLengthHeader(count, 0, 0xdc, 0xdd);
            }
            return this;
        }

        public Packer PackMapHeader(int count)
        {
            if (count < 16)
            {
                stream.WriteByte((byte)(0x80 | count));
            }
            else
            {
                WriteLengthHeader(count, 0, 0xde, 0xdf);
            }
            return this;
        }

        public Packer PackNull()
        {
            stream.WriteByte(0xc0);
            return this;
        }

        /// <summary>
        /// Booleans, signed integers and floating-point values go through internal helpers in this
        /// stub, where the library has public Pack overloads for bool, int, long, float, double and
        /// the other primitives.
        /// </summary>
        internal Packer PackBoolean(bool value)
        {
            stream.WriteByte(value ? (byte)0xc3 : (byte)0xc2);
            return this;
        }

        internal Packer PackUnsigned(ulong value)
        {
            if (value <= 0x7f)
            {
                stream.WriteByte((byte)value);
            }
            else if (value <= byte.MaxValue)
            {
                WriteBigEndian(0xcc, value, 1);
            }
            else if (value <= ushort.MaxValue)
            {
                WriteBigEndian(0xcd, value, 2);
            }
            else if (value <= uint.MaxValue)
            {
                WriteBigEndian(0xce, value, 4);
            }
            else
            {
                WriteBigEndian(0xcf, value, 8);
            }
            return this;
        }

        internal Packer PackSigned(long value)
        {
            if (value >= 0)
            {
                return PackUnsigned((ulong)value);
            }
            if (value >= -32)
            {
                stream.WriteByte((byte)value);
            }
            else if (value >= sbyte.MinValue)
            {
                WriteBigEndian(0xd0, (ulong)value, 1);
            }
            else if (value >= short.MinValue)
            {
                WriteBigEndian(0xd1, (ulong)value, 2);
            }
            else if (value >= int.MinValue)
            {
                WriteBigEndian(0xd2, (ulong)value, 4);
            }
            else
            {
                WriteBigEndian(0xd3, (ulong)value, 8);
            }
            return this;
        }

        internal Packer PackSingle(float value)
        {
            WriteBigEndian(0xca, (uint)BitConverter.ToInt32(BitConverter.GetBytes(value), 0), 4);
            return this;
        }

        internal Packer PackDouble(double value)
        {
            WriteBigEndian(0xcb, (ulong)BitConverter.DoubleToInt64Bits(value), 8);
            return this;
        }

        private void WriteLengthHeader(int length, byte code8, byte code16, byte code32)
        {
            if (code8 != 0 && length <= byte.MaxValue)
            {
                WriteBigEndian(code8, (ulong)length, 1);
            }
            else if (length <= ushort.MaxValue)
            {
                WriteBigEndian(code16, (ulong)length, 2);
            }
            else
            {
                WriteBigEndian(code32, (ulong)length, 4);
            }
        }

        private void WriteBigEndian(byte code, ulong value, int size)
        {
            stream.WriteByte(code);
            for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
            {
                stream.WriteByte((byte)(value >> shift));
            }
        }
    }

    /// <summary>
    /// Pack&lt;T&gt; and PackArray&lt;T&gt;, which pack by the runtime type of the value.
    /// </summary>
    public static class PackerExtensions
    {
        public static Packer Pack<T>(this Packer packer, T value)
        {
            object item = value;
            if (item == null)
            {
                return packer.PackNull();
            }
            if (item is IPackable)
            {
                ((IPackable)item).PackToMessage(packer, null);
                return packer;
            }
            if (item is Enum)
            {
                item = Convert.ChangeType(item, Enum.GetUnderlyingType(item.GetType()));
            }
            switch (item)
            {
                case string text: return packer.PackString(text);
                case byte[] bytes: return packer.PackBinary(bytes);
                case bool flag: return packer.PackBoolean(flag);
                case byte number: return packer.PackUnsigned(number);
                case ushort number: return packer.PackUnsigned(number);
                case uint number: return packer.PackUnsigned(number);
                case ulong number: return packer.PackUnsigned(number);
                case sbyte number: return packer.PackSigned(number);
                case short number: return packer.PackSigned(number);
                case int number: return packer.PackSigned(number);
                case long number: return packer.PackSigned(number);
                case float number: return packer.PackSingle(number);
                case double number: return packer.PackDouble(number);
                case IDictionary map:
                    packer.PackMapHeader(map.Count);
                    foreach (DictionaryEntry entry in map)
                    {
                        packer.Pack<object>(entry.Key);
                        packer.Pack<object>(entry.Value);
                    }
                    return packer;
                case IEnumerable items:
                    return packer.PackArray(items.Cast<object>());
            }
            // Any type not matched above throws here, whereas the library's Pack<T> hands such
            // values to a serializer from its serialization context.
            throw new NotSupportedException(string.Format("Cannot pack a value of type {0}.", item.GetType()));
        }

        public static Packer PackArray<T>(this Packer packer, IEnumerable<T> items)
        {
            if (items == null)
            {
                return packer.PackNull();
            }
            var list = items as ICollection<T> ?? items.ToList();
            packer.PackArrayHeader(list.Count);
            foreach (var item in list)
            {
                packer.Pack<T>(item);
            }
            return packer;
        }
    }
}
