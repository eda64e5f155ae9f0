namespace TAPInternal
{
    /// <summary>
    /// Statistic functions over a rolling period.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Population variance of the period rows ending at each row.
        /// </summary>
        private static double[] VarianceSeries(double[] x, int begin, int period)
        {
            double[] sum = RollingSum(x, begin, period);
            double[] sumOfSquares = RollingSum(Each(t => x[t] * x[t], x.Length), begin, period);
            return Each(t => sumOfSquares[t] / period - (sum[t] / period) * (sum[t] / period), x.Length);
        }

        /// <summary>
        /// The variance has no deviation multiplier: nbDev is accepted and not used.
        /// </summary>
        public static int VarianceLookback(int period, double nbDev)
        {
            return ValidPeriod(period, 1) ? period - 1 : -1;
        }

        public static bool Variance(int startIdx, int endIdx, int outRow, int period, double nbDev, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = VarianceLookback(period, nbDev);
            if (lookback < 0)
                return false;
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, VarianceSeries(Read(startIdx, endIdx, inputs)[0], 0, period));
        }
    }
}
