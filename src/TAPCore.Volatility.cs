using System;

namespace TAPInternal
{
    /// <summary>
    /// Volatility indicators built on Wilder's true range.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int TrueRangeLookback()
        {
            return 1;
        }

        public static bool TrueRange(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(1, outRow, output, ref outBegIdx, ref outNbElement, TrueRangeSeries(x[0], x[1], x[2], 0));
        }

        /// <summary>
        /// Wilder's average true range of high, low and close, from row period on.
        /// </summary>
        private static double[] AtrSeries(double[][] x, int period)
        {
            return WilderAverage(TrueRangeSeries(x[0], x[1], x[2], 0), 1, period);
        }

        /// <summary>
        /// A period of 1 gives the true range itself, which depends on no earlier rows.
        /// </summary>
        public static int AtrLookback(int period)
        {
            if (!ValidPeriod(period, 1))
                return -1;
            return period + (period > 1 ? Unstable : 0);
        }

        public static bool Atr(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AtrLookback(period);
            if (lookback < 0)
                return false;
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, AtrSeries(Read(startIdx, endIdx, inputs), period));
        }

        public static int NatrLookback(int period)
        {
            return AtrLookback(period);
        }

        /// <summary>
        /// The average true range as a percentage of the close.
        /// </summary>
        public static bool Natr(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = NatrLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] atr = AtrSeries(x, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => x[2][t] == 0 ? 0 : 100 * atr[t] / x[2][t], atr.Length));
        }
    }
}
