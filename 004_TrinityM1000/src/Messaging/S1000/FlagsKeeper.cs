using System;

namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// This class has to be inherited by a type (e.g. class definition using LORVEVIK.Embedded.Messaging.S1000.FlagsKeeper<InputState>)
    /// so that will ensure the enumeration values are valid.
    /// </summary>
    /// <typeparam name="Enumeration" refOnly="true"/>
    public class FlagsKeeper<Enumeration>
    {
        int rawValue;

        public FlagsKeeper()
        {
            this.Clear();
        }

        /// <summary>
        /// Enumeration is not constrained to an enum. For a non-enum type, Enum.ToObject throws
        /// ArgumentException when State is read, and both constructors already read it through
        /// Clear.
        /// </summary>
        public FlagsKeeper(Enumeration flag)
        {
            this.Clear();
            this.Set(flag);
        }

        /// <summary>
        /// Clears all flags
        /// </summary>
        public Enumeration Clear()
        {
            this.rawValue = this.clearAll;
            return this.State;
        }

        /// <summary>
        /// Clears the flag (or flags) that specified
        /// </summary>
        public Enumeration Clear(Enumeration value)
        {
            // Masking with setAll also drops any bits that belong to no defined member, such as
            // those added through Set(byte) or Set(ushort).
            var val = Convert.ToInt32(value);
            var clearVal = this.setAll & ~val;
            this.rawValue &= clearVal;
            return this.State;
        }

        /// <summary>
        /// Sets all flags
        /// </summary>
        public Enumeration Set()
        {
            this.rawValue = this.setAll;
            return this.State;
        }

        /// <summary>
        /// Sets the flag (or flags) that specified
        /// </summary>
        public Enumeration Set(Enumeration value)
        {
            var val = Convert.ToInt32(value);
            this.rawValue |= val;
            return this.State;
        }

        /// <summary>
        /// Raw bits are ORed in without being checked against the defined members.
        /// </summary>
        public Enumeration Set(byte value)
        {
            var val = Convert.ToInt32(value);
            this.rawValue |= val;
            return this.State;
        }

        public Enumeration Set(ushort value)
        {
            var val = Convert.ToInt32(value);
            this.rawValue |= val;
            return this.State;
        }

        public bool IsSet(Enumeration value)
        {
            var val = Convert.ToInt32(value);
            // True only when every bit of value is set, so a zero-valued member is always reported
            // as set.
            return (this.rawValue & val) == val;
        }

        public Enumeration State
        {
            get { return (Enumeration)Enum.ToObject(typeof(Enumeration), this.rawValue); }
        }

        private Int32 clearAll
        {
            get { return 0; }
        }

        /// <summary>
        /// Recomputed from Enum.GetValues on every access; for example, members 1, 2 and 8 give 11.
        /// </summary>
        private Int32 setAll
        {
            get
            {
                int value = this.clearAll;
                foreach (Enumeration flagValue in Enum.GetValues(typeof(Enumeration)))
                {
                    value |= Convert.ToInt32(flagValue);
                }
                return value;
            }
        }
    }
}
