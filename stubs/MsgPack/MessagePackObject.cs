// Stands in for MsgPack.Cli (MessagePackObject, MessagePackObjectDictionary), which no registry serves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MsgPack
{
    /// <summary>
    /// One decoded MessagePack value. Integers keep the width they had on the wire,
    /// str and bin are both "raw", arrays hold MessagePackObject[] and maps a MessagePackObjectDictionary.
    /// </summary>
    public struct MessagePackObject
    {
        private static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);

        private readonly object value;

        /// <summary>
        /// The constructor is internal in this stub, so outside code gets values only through the
        /// string conversion; the library's struct has public constructors for each primitive type.
        /// </summary>
        internal MessagePackObject(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Only string converts implicitly in this stub, where the library also converts implicitly
        /// from bool and the numeric types.
        /// </summary>
        public static implicit operator MessagePackObject(string value)
        {
            return new MessagePackObject(value);
        }

        public static explicit operator string(MessagePackObject messagePackObject)
        {
            return messagePackObject.AsString();
        }

        public static explicit operator byte(MessagePackObject messagePackObject)
        {
            return messagePackObject.AsByte();
        }

        public static explicit operator int(MessagePackObject messagePackObject)
        {
            return messagePackObject.AsInt32();
        }

        public Type UnderlyingType
        {
            get { return value == null ? null : value.GetType(); }
        }

        public bool IsArray
        {
            get { return value is MessagePackObject[]; }
        }

        public bool IsMap
        {
            get { return value is MessagePackObjectDictionary; }
        }

        public bool IsRaw
        {
            get { return value is string || value is byte[]; }
        }

        private bool IsInteger
        {
            get
            {
                return value is byte || value is sbyte || value is ushort || value is short ||
                       value is uint || value is int || value is ulong || value is long;
            }
        }

        /// <summary>
        /// Whether the value reads as T: an integer when it fits T's range, anything else when it has that type; null for nil.
        /// </summary>
        public bool? IsTypeOf<T>()
        {
            if (value == null)
            {
                return null;
            }
            var code = Type.GetTypeCode(typeof(T));
            if (IsInteger && code >= TypeCode.SByte && code <= TypeCode.UInt64)
            {
                try
                {
                    Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            return value is T;
        }

        public bool AsBoolean()
        {
            if (!(value is bool))
            {
                throw CannotConvert(typeof(bool));
            }
            return (bool)value;
        }

        public byte AsByte()
        {
            return (byte)ToUnsigned(byte.MaxValue, typeof(byte));
        }

        public ushort AsUInt16()
        {
            return (ushort)ToUnsigned(ushort.MaxValue, typeof(ushort));
        }

        public uint AsUInt32()
        {
            return (uint)ToUnsigned(uint.MaxValue, typeof(uint));
        }

        public ulong AsUInt64()
        {
            return ToUnsigned(ulong.MaxValue, typeof(ulong));
        }

        public short AsInt16()
        {
            return (short)ToSigned(short.MinValue, short.MaxValue, typeof(short));
        }

        public int AsInt32()
        {
            return (int)ToSigned(int.MinValue, int.MaxValue, typeof(int));
        }

        public float AsSingle()
        {
            if (value is float)
            {
                return (float)value;
            }
            if (value is double || IsInteger)
            {
                return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
            throw CannotConvert(typeof(float));
        }

        public string AsString()
        {
            if (value == null || value is string)
            {
                return (string)value;
            }
            if (value is byte[])
            {
                try
                {
                    return StrictUtf8.GetString((byte[])value);
                }
                catch (DecoderFallbackException ex)
                {
                    throw new InvalidOperationException("This MessagePackObject is not a valid UTF-8 string.", ex);
                }
            }
            throw CannotConvert(typeof(string));
        }

        public byte[] AsBinary()
        {
            if (value == null || value is byte[])
            {
                return (byte[])value;
            }
            if (value is string)
            {
                return Encoding.UTF8.GetBytes((string)value);
            }
            throw CannotConvert(typeof(byte[]));
        }

        public IList<MessagePackObject> AsList()
        {
            if (!IsArray)
            {
                throw CannotConvert(typeof(IList<MessagePackObject>));
            }
            return (MessagePackObject[])value;
        }

        public IEnumerable<MessagePackObject> AsEnumerable()
        {
            if (!IsArray)
            {
                throw CannotConvert(typeof(IEnumerable<MessagePackObject>));
            }
            return (MessagePackObject[])value;
        }

        public MessagePackObjectDictionary AsDictionary()
        {
            if (!IsMap)
            {
                throw CannotConvert(typeof(MessagePackObjectDictionary));
            }
            return (MessagePackObjectDictionary)value;
        }

        public override string ToString()
        {
            if (value is byte[])
            {
                return Encoding.UTF8.GetString((byte[])value);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MessagePackObject))
            {
                return false;
            }
            var other = (MessagePackObject)obj;
            if (value is string && other.value is string)
            {
                return (string)value == (string)other.value;
            }
            if (IsRaw && other.IsRaw)
            {
                return AsBinary().SequenceEqual(other.AsBinary());
            }
            if (IsInteger && other.IsInteger)
            {
                return IsNegative
                    ? other.IsNegative && Convert.ToInt64(value, CultureInfo.InvariantCulture) == Convert.ToInt64(other.value, CultureInfo.InvariantCulture)
                    : !other.IsNegative && Convert.ToUInt64(value, CultureInfo.InvariantCulture) == Convert.ToUInt64(other.value, CultureInfo.InvariantCulture);
            }
            return object.Equals(value, other.value);
        }

        public override int GetHashCode()
        {
            if (value == null)
            {
                return 0;
            }
            if (IsRaw || IsInteger)
            {
                // str and bin of the same bytes, and integers of different widths, hash alike.
                return ToString().GetHashCode();
            }
            return value.GetHashCode();
        }

        private bool IsNegative
        {
            get { return !(value is ulong) && Convert.ToInt64(value, CultureInfo.InvariantCulture) < 0; }
        }

        private ulong ToUnsigned(ulong maximum, Type target)
        {
            if (!IsInteger || IsNegative)
            {
                throw CannotConvert(target);
            }
            var number = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            if (number > maximum)
            {
                throw CannotConvert(target);
            }
            return number;
        }

        private long ToSigned(long minimum, long maximum, Type target)
        {
            if (!IsInteger || (value is ulong && (ulong)value > long.MaxValue))
            {
                throw CannotConvert(target);
            }
            var number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (number < minimum || number > maximum)
            {
                throw CannotConvert(target);
            }
            return number;
        }

        private InvalidOperationException CannotConvert(Type target)
        {
            return new InvalidOperationException(string.Format("Do not convert {0} MessagePackObject ({1}) to {2}.",
                value == null ? "nil" : value.GetType().ToString(), ToString(), target));
        }
    }

    /// <summary>
    /// A decoded MessagePack map; keys compare by value, a missing key throws KeyNotFoundException.
    /// </summary>
    public class MessagePackObjectDictionary
    {
        private readonly Dictionary<MessagePackObject, MessagePackObject> entries = new Dictionary<MessagePackObject, MessagePackObject>();

        /// <summary>
        /// The constructor is internal here and the class offers only Keys and the indexer, unlike
        /// the library class, which has a public constructor and is a full IDictionary with Add,
        /// ContainsKey, TryGetValue and Count.
        /// </summary>
        internal MessagePackObjectDictionary()
        {
        }

        public ICollection<MessagePackObject> Keys
        {
            get { return entries.Keys; }
        }

        public MessagePackObject this[MessagePackObject key]
        {
            get { return entries[key]; }
            // The setter is internal in this stub; in the library the indexer setter is public.
            internal set { entries[key] = value; }
        }
    }
}
