using System;

namespace TAPInternal
{
    /// <summary>
    /// Momentum indicators, with Wilder's directional movement and true range, which the
    /// volatility functions share.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Wilder's smoothing: the average of the first period values, then each new value
        /// weighs 1 / period.
        /// </summary>
        private static double[] WilderAverage(double[] x, int begin, int period)
        {
            double[] result = SmaSeries(x, begin, period);
            for (int t = begin + period; t < x.Length; t++)
                result[t] = (result[t - 1] * (period - 1) + x[t]) / period;
            return result;
        }

        /// <summary>
        /// The range from the lower of low and the previous close to the higher of high and the
        /// previous close, from row begin + 1 on.
        /// </summary>
        private static double[] TrueRangeSeries(double[] high, double[] low, double[] close, int begin)
        {
            double[] result = NewSeries(high.Length);
            for (int t = begin + 1; t < high.Length; t++)
                result[t] = Math.Max(high[t], close[t - 1]) - Math.Min(low[t], close[t - 1]);
            return result;
        }

        /// <summary>
        /// One-row directional movement from row begin + 1 on: the rise of the high when it
        /// exceeds the fall of the low (plus), or the fall of the low when it exceeds the rise of
        /// the high (minus), else 0.
        /// </summary>
        private static double[] DirectionalMovement(double[] high, double[] low, int begin, bool plus)
        {
            double[] result = NewSeries(high.Length);
            for (int t = begin + 1; t < high.Length; t++)
            {
                double up = high[t] - high[t - 1], down = low[t - 1] - low[t];
                double move = plus ? up : down, other = plus ? down : up;
                result[t] = move > 0 && move > other ? move : 0;
            }
            return result;
        }

        /// <summary>
        /// Directional indicator: the smoothed directional movement as a percentage of the
        /// smoothed true range, from row begin + period on.
        /// </summary>
        private static double[] DirectionalIndicator(double[] high, double[] low, double[] close, int begin, int period, bool plus)
        {
            double[] movement = WilderAverage(DirectionalMovement(high, low, begin, plus), begin + 1, period);
            double[] range = WilderAverage(TrueRangeSeries(high, low, close, begin), begin + 1, period);
            return Each(t => range[t] == 0 ? 0 : 100 * movement[t] / range[t], high.Length);
        }

        private static double[] DxSeries(double[] high, double[] low, double[] close, int begin, int period)
        {
            double[] plus = DirectionalIndicator(high, low, close, begin, period, true);
            double[] minus = DirectionalIndicator(high, low, close, begin, period, false);
            return Each(t => plus[t] + minus[t] == 0 ? 0 : 100 * Math.Abs(plus[t] - minus[t]) / (plus[t] + minus[t]), high.Length);
        }

        private static double[] AdxSeries(double[] high, double[] low, double[] close, int begin, int period)
        {
            return WilderAverage(DxSeries(high, low, close, begin, period), begin + period, period);
        }

        public static int AdxLookback(int period)
        {
            return ValidPeriod(period, 2) ? 2 * period - 1 + Unstable : -1;
        }

        public static bool Adx(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AdxLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, AdxSeries(x[0], x[1], x[2], 0, period));
        }

        public static int AdxrLookback(int period)
        {
            return ValidPeriod(period, 2) ? 3 * period - 2 + Unstable : -1;
        }

        /// <summary>
        /// The average of the ADX and the ADX period - 1 rows earlier.
        /// </summary>
        public static bool Adxr(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AdxrLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] adx = AdxSeries(x[0], x[1], x[2], 0, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => t < period - 1 ? double.NaN : (adx[t] + adx[t - period + 1]) / 2, adx.Length));
        }

        public static int AroonLookback(int period)
        {
            return ValidPeriod(period, 2) ? period : -1;
        }

        /// <summary>
        /// Aroon down and up: how recent the lowest low and the highest high of the last
        /// period + 1 rows are, 100 for the current row and 0 for the oldest.
        /// </summary>
        public static bool Aroon(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AroonLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            int[] highest = RollingExtremeIndex(x[0], 0, period + 1, true);
            int[] lowest = RollingExtremeIndex(x[1], 0, period + 1, false);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement,
                Each(t => 100.0 * (period - (t - lowest[t])) / period, lowest.Length),
                Each(t => 100.0 * (period - (t - highest[t])) / period, highest.Length));
        }

        public static int UltOscLookback(int period1, int period2, int period3)
        {
            if (!ValidPeriod(period1, 1) || !ValidPeriod(period2, 1) || !ValidPeriod(period3, 1))
                return -1;
            return Math.Max(period1, Math.Max(period2, period3));
        }

        /// <summary>
        /// Ultimate oscillator: buying pressure over true range averaged over three periods,
        /// weighted 4, 2 and 1 from the shortest period to the longest.
        /// </summary>
        public static bool UltOsc(int startIdx, int endIdx, int outRow, int period1, int period2, int period3, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = UltOscLookback(period1, period2, period3);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] high = x[0], low = x[1], close = x[2];
            double[] range = TrueRangeSeries(high, low, close, 0);
            double[] pressure = Each(t => t == 0 ? double.NaN : close[t] - Math.Min(low[t], close[t - 1]), close.Length);
            int[] periods = { period1, period2, period3 };
            Array.Sort(periods);
            double[] result = new double[close.Length];
            for (int k = 0; k < 3; k++)
            {
                double[] pressureSum = RollingSum(pressure, 1, periods[k]);
                double[] rangeSum = RollingSum(range, 1, periods[k]);
                for (int t = 0; t < close.Length; t++)
                    result[t] += (4 >> k) * (rangeSum[t] == 0 ? 0 : pressureSum[t] / rangeSum[t]);
            }
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => 100 * result[t] / 7, result.Length));
        }

        public static int WillRLookback(int period)
        {
            return ValidPeriod(period, 2) ? period - 1 : -1;
        }

        /// <summary>
        /// Williams' %R: where the close stands below the highest high of the period, as a
        /// percentage of the period's high-low range, from 0 to -100.
        /// </summary>
        public static bool WillR(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = WillRLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] high = x[0], low = x[1], close = x[2];
            int[] highest = RollingExtremeIndex(high, 0, period, true);
            int[] lowest = RollingExtremeIndex(low, 0, period, false);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t =>
            {
                if (t < lookback)
                    return double.NaN;
                double span = high[highest[t]] - low[lowest[t]];
                return span == 0 ? 0 : -100 * (high[highest[t]] - close[t]) / span;
            }, close.Length));
        }
    }
}
