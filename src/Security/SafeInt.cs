/*
 * Holds an int as a float plus a random offset from -500 to 299 and decodes it in GetValue.
 * Operators compare or combine decoded values, and each arithmetic result gets a new offset.
 */
namespace Assets.Scripts.Security
{
    public struct SafeInt
    {
        private float offset;
        private float value;

        public SafeInt(int value = 0)
        {
            System.Random random = new System.Random();
            offset = random.Next(-500, 300);
            this.value = value + offset;
        }

        /// <summary>
        /// Lets plain ints be used where a SafeInt is expected, so an int operand of + or - is
        /// wrapped first.
        /// </summary>
        public static implicit operator SafeInt(int value)
        {
            return new SafeInt(value);
        }

        public int GetValue()
        {
            // The float difference is cast to int, which drops any fraction toward zero.
            return (int)(value -  offset);
        }

        public void Dispose()
        {
            // Both fields at 0 decode to 0, as in a default struct.
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeInt operator +(SafeInt f1, SafeInt f2)
        {
            return new SafeInt(f1.GetValue() + f2.GetValue());
        }

        public static SafeInt operator -(SafeInt f1, SafeInt f2)
        {
            return new SafeInt(f1.GetValue() - f2.GetValue());
        }

        public static bool operator <=(SafeInt f1, SafeInt f2)
        {
            return f1.GetValue() <= f2.GetValue();
        }

        public static bool operator >=(SafeInt f1, SafeInt f2)
        {
            return f1.GetValue() >= f2.GetValue();
        }

        public static bool operator ==(SafeInt f1, SafeInt f2)
        {
            return f1.GetValue() == f2.GetValue();
        }
        public static bool operator !=(SafeInt f1, SafeInt f2)
        {
            return !(f1.GetValue() == f2.GetValue());
        }
    }
}
