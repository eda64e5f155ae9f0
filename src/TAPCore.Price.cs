/*
 * Turns several input series into one value per row. Each function pairs a lookback of 0, since a
 * row uses no earlier rows, with a formula over the read series x at row t. It hands that formula
 * to PerRow together with its range and output arguments.
 */
namespace TAPInternal
{
    /// <summary>
    /// Price transforms: one average price per row.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int AvgPriceLookback()
        {
            return 0;
        }

        public static bool AvgPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Plain mean of the four series at row t; e.g. 10, 12, 8 and 10 give 10.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => (x[0][t] + x[1][t] + x[2][t] + x[3][t]) / 4);
        }

        public static int MedPriceLookback()
        {
            return 0;
        }

        public static bool MedPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Midpoint of the first two series, e.g. 12 and 8 give 10.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => (x[0][t] + x[1][t]) / 2);
        }

        /// <summary>
        /// The typical price of each row of high, low and close (x[0], x[1], x[2]).
        /// </summary>
        private static double TypicalPrice(double[][] x, int t)
        {
            return (x[0][t] + x[1][t] + x[2][t]) / 3;
        }

        public static int TypPriceLookback()
        {
            return 0;
        }

        public static bool TypPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, TypicalPrice);
        }

        public static int WclPriceLookback()
        {
            return 0;
        }

        public static bool WclPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The third series counts twice, so the divisor is 4: 12, 8 and 10 give (12 + 8 + 20)
            // / 4 = 10.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => (x[0][t] + x[1][t] + 2 * x[2][t]) / 4);
        }
    }
}
