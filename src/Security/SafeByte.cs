/*
 * Holds a byte in memory as a float shifted by a random offset, so the stored field is the number
 * plus a random amount, and GetValue subtracts it back. Operators decode both sides and work on
 * plain numbers. Arithmetic results are wrapped in a new SafeByte with a fresh offset.
 */
namespace Assets.Scripts.Security
{
    public struct SafeByte
    {
        private float offset;
        private float value;

        public SafeByte(byte value = 0)
        {
            System.Random random = new System.Random();
            // The offset is a whole number from -500 to 299; with value 5 and offset -120, the
            // field holds -115 and GetValue returns 5.
            offset = random.Next(-500, 300);
            this.value = value + offset;
        }

        /// <summary>
        /// The sbyte is cast to byte, which in the default unchecked context turns -1 into 255.
        /// </summary>
        public SafeByte(SafeSByte value) : this((byte)value.GetValue()) { }


        public byte GetValue()
        {
            return (byte)(value - offset);
        }

        public void Dispose()
        {
            // After Dispose, as in a default struct, both fields are 0 and GetValue returns 0.
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeByte operator +(SafeByte f1, byte f2)
        {
            // Sums are cast back to byte, so in an unchecked context 250 + 10 wraps to 4.
            return new SafeByte((byte)(f1.GetValue() + f2));
        }

        public static SafeByte operator +(SafeByte f1, SafeByte f2)
        {
            return new SafeByte((byte)(f1.GetValue() + f2.GetValue()));
        }

        public static SafeByte operator +(SafeByte f1, sbyte f2)
        {
            return new SafeByte((byte)(f1.GetValue() + f2));
        }

        public static SafeByte operator -(SafeByte f1, SafeByte f2)
        {
            return new SafeByte((byte)(f1.GetValue() - f2.GetValue()));
        }

        public static SafeByte operator -(SafeByte f1, sbyte f2)
        {
            return new SafeByte((byte)(f1.GetValue() - f2));
        }

        public static bool operator <=(SafeByte f1, SafeByte f2)
        {
            return f1.GetValue() <= f2.GetValue();
        }

        public static bool operator >=(SafeByte f1, SafeByte f2)
        {
            return f1.GetValue() >= f2.GetValue();
        }

        public static bool operator ==(SafeByte f1, SafeByte f2)
        {
            return f1.GetValue() == f2.GetValue();
        }

        public static bool operator !=(SafeByte f1, SafeByte f2)
        {
            return !(f1.GetValue() == f2.GetValue());
        }

        public static bool operator <(SafeByte f1, SafeByte f2)
        {
            return f1.GetValue() < f2.GetValue();
        }

        public static bool operator >(SafeByte f1, SafeByte f2)
        {
            return f1.GetValue() > f2.GetValue();
        }
    }
}
