using System;

namespace TAPInternal
{
    /// <summary>
    /// Overlap studies: averages and bands drawn over the price.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int AccbandsLookback(int period)
        {
            return ValidPeriod(period, 2) ? period - 1 : -1;
        }

        /// <summary>
        /// Acceleration bands: simple averages of the high widened and the low narrowed by four
        /// times each row's relative range, around the simple average of the close.
        /// </summary>
        public static bool Accbands(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AccbandsLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] high = x[0], low = x[1];
            Func<int, double> width = t => high[t] + low[t] == 0 ? 0 : 4 * (high[t] - low[t]) / (high[t] + low[t]);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement,
                SmaSeries(Each(t => high[t] * (1 + width(t)), high.Length), 0, period),
                SmaSeries(x[2], 0, period),
                SmaSeries(Each(t => low[t] * (1 - width(t)), low.Length), 0, period));
        }
    }
}
