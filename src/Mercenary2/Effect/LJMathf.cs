/*
 * Small absolute-value and minimum helpers for floats and ints, each done with one plain
 * comparison.
 */
namespace Cymevel.Mercenary2.Effect
{
    public static class LJMathf
    {
        public static float Abs(float f)
        {
            return f < 0 ? -f : f;
        }

        public static int Abs(int i)
        {
            return i < 0 ? -i : i;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }
    }
}
