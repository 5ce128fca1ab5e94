/*
 * Holds a uint as a float plus a random offset from -500 to 299 and decodes it in GetValue. The +
 * and - operators build a new SafeUInt with a fresh offset from the decoded result, and
 * comparisons decode both sides.
 */
namespace Assets.Scripts.Security
{
    public struct SafeUInt
    {
        private float offset;
        private float value;

        public SafeUInt(uint value = 0)
        {
            System.Random random = new System.Random();
            offset = random.Next(-500, 300);
            // value + offset is computed in float, and GetValue casts the difference back to uint.
            this.value = value + offset;
        }

        public uint GetValue()
        {
            return (uint)(value - offset);
        }

        public void Dispose()
        {
            // Zeroed fields decode to 0, as in a default struct; AbstractSupply.SafePrice reads
            // that 0 as not yet built.
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeUInt operator +(SafeUInt f1,SafeUInt f2)
        {
            return new SafeUInt(f1.GetValue() + f2.GetValue());
        }

        public static SafeUInt operator -(SafeUInt f1, SafeUInt f2)
        {
            // uint subtraction wraps in an unchecked context when f2 exceeds f1.
            return new SafeUInt(f1.GetValue() - f2.GetValue());
        }

        public static bool operator <=(SafeUInt f1, SafeUInt f2)
        {
            return f1.GetValue() <= f2.GetValue();
        }

        public static bool operator >=(SafeUInt f1, SafeUInt f2)
        {
            return f1.GetValue() >= f2.GetValue();
        }

        public static bool operator ==(SafeUInt f1, SafeUInt f2)
        {
            return f1.GetValue() == f2.GetValue();
        }

        public static bool operator !=(SafeUInt f1, SafeUInt f2)
        {
            return !(f1.GetValue() == f2.GetValue());
        }

        public static bool operator <(SafeUInt f1, SafeUInt f2)
        {
            return f1.GetValue() < f2.GetValue();
        }

        public static bool operator >(SafeUInt f1, SafeUInt f2)
        {
            return f1.GetValue() > f2.GetValue();
        }
    }
}
