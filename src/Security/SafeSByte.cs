/*
 * Holds an sbyte as a float plus a random offset from -500 to 299 and decodes it in GetValue.
 * Arithmetic decodes, computes as int, casts back to sbyte and re-wraps with a new offset, and
 * comparisons work on decoded values.
 */
namespace Assets.Scripts.Security
{
    public struct SafeSByte
    {
        private float offset;
        private float value;

        public SafeSByte(sbyte value = 0)
        {
            System.Random random = new System.Random();
            offset = random.Next(-500, 300);
            this.value = value + offset;
        }

        /// <summary>
        /// In the default unchecked context the cast wraps, so a byte of 200 becomes -56.
        /// </summary>
        public SafeSByte(byte value) : this((sbyte)value) { }

        /// <summary>
        /// GetValue here returns byte, so this chains to the byte constructor and wraps values
        /// above 127 the same way.
        /// </summary>
        public SafeSByte(SafeByte value) : this(value.GetValue()) { }

        public sbyte GetValue()
        {
            return (sbyte)(value - offset);
        }

        public void Dispose()
        {
            this.offset = 0;
            // Both fields at 0 decode to 0, as in a default struct.
            this.value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeSByte operator +(SafeSByte f1, byte f2)
        {
            // The sum is computed as int and then cast back, so in an unchecked context 127 + 1
            // gives -128.
            return new SafeSByte((sbyte)(f1.GetValue() + f2));
        }

        public static SafeSByte operator +(SafeSByte f1, SafeSByte f2)
        {
            return new SafeSByte((sbyte)(f1.GetValue() + f2.GetValue()));
        }

        public static SafeSByte operator +(SafeSByte f1, sbyte f2)
        {
            return new SafeSByte((sbyte)(f1.GetValue() + f2));
        }

        public static SafeSByte operator -(SafeSByte f1, SafeSByte f2)
        {
            return new SafeSByte((sbyte)(f1.GetValue() - f2.GetValue()));
        }

        public static SafeSByte operator -(SafeSByte f1, sbyte f2)
        {
            return new SafeSByte((sbyte)(f1.GetValue() - f2));
        }

        public static bool operator <=(SafeSByte f1, SafeSByte f2)
        {
            return f1.GetValue() <= f2.GetValue();
        }

        public static bool operator >=(SafeSByte f1, SafeSByte f2)
        {
            return f1.GetValue() >= f2.GetValue();
        }

        public static bool operator ==(SafeSByte f1, SafeSByte f2)
        {
            return f1.GetValue() == f2.GetValue();
        }

        public static bool operator !=(SafeSByte f1, SafeSByte f2)
        {
            return !(f1.GetValue() == f2.GetValue());
        }

        public static bool operator <(SafeSByte f1, SafeSByte f2)
        {
            return f1.GetValue() < f2.GetValue();
        }

        public static bool operator >(SafeSByte f1, SafeSByte f2)
        {
            return f1.GetValue() > f2.GetValue();
        }
    }
}
