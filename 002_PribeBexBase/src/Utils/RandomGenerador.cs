/*
 * Shared Random-based helpers for doubles, byte-range ints, full-range ints and decimal digits.
 */
namespace PribeBex.Base.Utils;

[System.Diagnostics.DebuggerStepThrough()]public static class RandomGenerador
{
    private static readonly Random random = new();

    // Return a random number between 0 and 1.0
    public static double Rnd()
    {
        return random.NextDouble();
    }

    public static int NextByte()
    {
        // The upper bound is exclusive, so 0 to 254.
        return random.Next(0, 255);
    }

    public static int NextInt()
    {
        // Returns any int except int.MaxValue.
        return random.Next(int.MinValue, int.MaxValue);
    }

    public static int NextDigit()
    {
        return random.Next(0, 10);
    }
}
