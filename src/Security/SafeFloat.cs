/*
 * Holds a float shifted by a random whole-number offset from -877 to 898, and GetValue subtracts
 * that offset. The + and - operators decode both operands and re-wrap the result with a new
 * offset.
 */
namespace Assets.Scripts.Security
{
    public struct SafeFloat
    {
        private float offset;
        private float value;

        public SafeFloat(float value = 0)
        {
            System.Random random = new System.Random();
            offset = random.Next(-877, 899);
            this.value = value + offset;
        }

        public float GetValue()
        {
            return value - offset;
        }

        public void Dispose()
        {
            // Zeroing both fields makes GetValue return 0, the same as a default struct.
            this.offset = 0;
            this.value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeFloat operator +(SafeFloat f1, SafeFloat f2)
        {
            return new SafeFloat(f1.GetValue() + f2.GetValue());
        }

        public static SafeFloat operator -(SafeFloat f1, SafeFloat f2)
        {
            return new SafeFloat(f1.GetValue() - f2.GetValue());
        }
    }
}
