/*
 * Public overlap studies built on the moving-average helpers. Each indicator has a Lookback method
 * that checks its parameters and returns -1 when they are out of range, and a compute method that
 * calls it first and returns false on -1. Otherwise the compute method reads the inputs between
 * startIdx and endIdx with Read, builds its series from index 0, and hands the lookback and the
 * series to Write for row outRow of output. Average, MidSeries and SarSeries are shared builders,
 * so a compute method's series and its Lookback value must change together.
 */
using System;
using System.Collections.Generic;

namespace TAPInternal
{
    /// <summary>
    /// Overlap studies: averages and bands drawn over the price.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int AccbandsLookback(int period)
        {
            return WindowLookback(period);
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
            // The relative range is 4 * (high - low) / (high + low), taken as 0 when high + low is
            // 0 so the division never runs. For high 11 and low 9 it is 4 * 2 / 20 = 0.4, which
            // gives an upper input of 11 * 1.4 = 15.4 and a lower input of 9 * 0.6 = 5.4 before
            // averaging.
            Func<int, double> width = t => high[t] + low[t] == 0 ? 0 : 4 * (high[t] - low[t]) / (high[t] + low[t]);
            // Inputs are read as high, low and close in that order, and the bands are written
            // upper, middle, lower.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement,
                SmaSeries(Each(t => high[t] * (1 + width(t)), high.Length), 0, period),
                SmaSeries(x[2], 0, period),
                SmaSeries(Each(t => low[t] * (1 - width(t)), low.Length), 0, period));
        }

        /// <summary>
        /// Lookback of an average published on its own, whose period starts at 2.
        /// </summary>
        private static int AverageLookback(int period, int maType)
        {
            return ValidPeriod(period, 2) ? MaLookback(period, maType) : -1;
        }

        /// <summary>
        /// The caller's Lookback result arrives here already computed, so the check and the offset
        /// given to Write come from one value; Ma then picks the builder for maType.
        /// </summary>
        private static bool Average(int lookback, int startIdx, int endIdx, int outRow, int period, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs)
        {
            if (lookback < 0)
                return false;
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Ma(Read(startIdx, endIdx, inputs)[0], 0, period, maType));
        }

        public static int SmaLookback(int period)
        {
            return AverageLookback(period, 0);
        }

        public static bool Sma(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The same maType code goes to the Lookback method and to Average, so Write's offset
            // matches the series Ma builds. Each sibling below pairs its own code the same way.
            return Average(SmaLookback(period), startIdx, endIdx, outRow, period, 0, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int EmaLookback(int period)
        {
            return AverageLookback(period, 1);
        }

        public static bool Ema(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(EmaLookback(period), startIdx, endIdx, outRow, period, 1, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int DemaLookback(int period)
        {
            return AverageLookback(period, 3);
        }

        public static bool Dema(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(DemaLookback(period), startIdx, endIdx, outRow, period, 3, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int TemaLookback(int period)
        {
            return AverageLookback(period, 4);
        }

        public static bool Tema(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(TemaLookback(period), startIdx, endIdx, outRow, period, 4, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int TrimaLookback(int period)
        {
            return AverageLookback(period, 5);
        }

        public static bool Trima(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(TrimaLookback(period), startIdx, endIdx, outRow, period, 5, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int KamaLookback(int period)
        {
            return AverageLookback(period, 6);
        }

        public static bool Kama(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(KamaLookback(period), startIdx, endIdx, outRow, period, 6, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int T3Lookback(int period, double vFactor)
        {
            // The volume factor must lie in 0..1. The period check and the lookback come from type
            // 8, so period 5 needs 6 * 4 = 24 rows plus Unstable.
            return vFactor >= 0 && vFactor <= 1 ? AverageLookback(period, 8) : -1;
        }

        public static bool T3(int startIdx, int endIdx, int outRow, int period, double vFactor, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = T3Lookback(period, vFactor);
            if (lookback < 0)
                return false;
            // T3Series is called directly because Ma always uses a volume factor of 0.7.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, T3Series(Read(startIdx, endIdx, inputs)[0], 0, period, vFactor));
        }

        public static int MamaLookback(double fastLimit, double slowLimit)
        {
            // Both limits must lie in 0.01..0.99 inclusive. Beyond that check they do not change
            // the lookback, which is the fixed MAMA base plus Unstable.
            if (fastLimit < 0.01 || fastLimit > 0.99 || slowLimit < 0.01 || slowLimit > 0.99)
                return -1;
            return MamaBaseLookback + Unstable;
        }

        public static bool Mama(int startIdx, int endIdx, int outRow, double fastLimit, double slowLimit, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MamaLookback(fastLimit, slowLimit);
            if (lookback < 0)
                return false;
            double[] fama;
            // MamaSeries also returns FAMA through its out parameter, and both series are written,
            // MAMA first.
            double[] mama = MamaSeries(Read(startIdx, endIdx, inputs)[0], 0, fastLimit, slowLimit, out fama);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, mama, fama);
        }

        public static int MovingAverageLookback(int period, int maType)
        {
            // Unlike AverageLookback, this accepts period 1: the lookback is then 0, and Ma copies
            // the input unchanged.
            return MaLookback(period, maType);
        }

        public static bool MovingAverage(int startIdx, int endIdx, int outRow, int period, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Average(MovingAverageLookback(period, maType), startIdx, endIdx, outRow, period, maType, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int MovingAverageVariablePeriodLookback(int minPeriod, int maxPeriod, int maType)
        {
            if (!ValidPeriod(minPeriod, 2) || !ValidPeriod(maxPeriod, 2))
                return -1;
            // The longest average needs the most rows, so the lookback follows maxPeriod;
            // minPeriod is only checked for validity.
            return MaLookback(maxPeriod, maType);
        }

        /// <summary>
        /// Each row takes the average of maType whose period is the second input's value at that
        /// row, rounded and kept within minPeriod..maxPeriod.
        /// </summary>
        public static bool MovingAverageVariablePeriod(int startIdx, int endIdx, int outRow, int minPeriod, int maxPeriod, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MovingAverageVariablePeriodLookback(minPeriod, maxPeriod, maType);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            Dictionary<int, double[]> averages = new Dictionary<int, double[]>();
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t =>
            {
                // Rows inside the lookback are NaN without building any average.
                if (t < lookback)
                    return double.NaN;
                // The period input is rounded half away from zero and then clamped. With minPeriod
                // 2 and maxPeriod 10, a value of 4.5 becomes 5, 12.3 becomes 10 and 1.4 becomes 2.
                int period = (int)Math.Min(maxPeriod, Math.Max(minPeriod, Math.Round(x[1][t], MidpointRounding.AwayFromZero)));
                // Each distinct period's full average is built once and reused by later rows. The
                // dictionary is local to this call, so nothing carries over between calls.
                if (!averages.ContainsKey(period))
                    averages[period] = Ma(x[0], 0, period, maType);
                return averages[period][t];
            }, x[0].Length));
        }

        public static int BbandsLookback(int period, double nbDevUp, double nbDevDn, int maType)
        {
            // The lookback of maType is computed before the period check. Both failures end in -1,
            // so the order does not change the result.
            int lookback = MaLookback(period, maType);
            if (!ValidPeriod(period, 2) || lookback < 0)
                return -1;
            // The deviation needs period rows, so the lookback is at least period - 1 even when
            // the average needs fewer. MAMA's base lookback, for one, does not depend on period.
            return Math.Max(lookback, period - 1);
        }

        /// <summary>
        /// Bollinger bands: the average of maType, and above and below it nbDevUp and nbDevDn
        /// population standard deviations of the period.
        /// </summary>
        public static bool Bbands(int startIdx, int endIdx, int outRow, int period, double nbDevUp, double nbDevDn, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = BbandsLookback(period, nbDevUp, nbDevDn, maType);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            double[] middle = Ma(x, 0, period, maType);
            double[] variance = VarianceSeries(x, 0, period);
            // The lower band is built by passing -nbDevDn. With middle 100, variance 4 and both
            // deviations at 2, the bands are 100 + 2 * 2 = 104 and 100 - 2 * 2 = 96.
            Func<double, double[]> band = k => Each(t => middle[t] + k * Math.Sqrt(variance[t]), x.Length);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, band(nbDevUp), middle, band(-nbDevDn));
        }

        /// <summary>
        /// The middle of the highest high and the lowest low of the period rows ending at each row.
        /// </summary>
        private static double[] MidSeries(double[] high, double[] low, int period)
        {
            int[] highest = RollingExtremeIndex(high, 0, period, true);
            int[] lowest = RollingExtremeIndex(low, 0, period, false);
            // A negative index in highest marks a row without a full window, and that row yields
            // NaN. Otherwise, for a window high of 12 and low of 8, the row is (12 + 8) / 2 = 10.
            return Each(t => highest[t] < 0 ? double.NaN : (high[highest[t]] + low[lowest[t]]) / 2, high.Length);
        }

        public static int MidPointLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool MidPoint(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MidPointLookback(period);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            // Passing the one input as both high and low gives the middle of that series' own
            // highest and lowest value.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, MidSeries(x, x, period));
        }

        public static int MidPriceLookback(int period)
        {
            return MidPointLookback(period);
        }

        public static bool MidPrice(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MidPriceLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, MidSeries(x[0], x[1], period));
        }

        /// <summary>
        /// Wilder's parabolic stop and reverse from row 1 on. The position starts long at
        /// startValue (short at -startValue when it is negative) or, for 0, in the direction of
        /// the first rows' directional movement at the first row's low (high). Each row the stop
        /// moves by the acceleration factor times its distance to the extreme point of the
        /// position, staying outside the last two rows' ranges; the factor grows by its step at
        /// each new extreme, up to its maximum. A row that reaches the stop reverses the position,
        /// with the extreme point, moved away by the fraction offset, as its stop. Short stops are
        /// negative when signed.
        /// </summary>
        private static double[] SarSeries(double[] high, double[] low, double startValue, double offset, double initLong, double stepLong, double maxLong, double initShort, double stepShort, double maxShort, bool signed)
        {
            double[] result = NewSeries(high.Length);
            // With startValue 0, the position starts long when element 1 of DirectionalMovement's
            // result is at most 0 and short otherwise. A nonzero startValue picks the side by its
            // sign.
            bool isLong = startValue == 0 ? DirectionalMovement(high, low, 0, false)[1] <= 0 : startValue > 0;
            double sar = startValue != 0 ? Math.Abs(startValue) : isLong ? low[0] : high[0];
            // The extreme is seeded from row 1, not row 0, which is why the update below skips t
            // == 1.
            double extreme = isLong ? high[1] : low[1];
            // The starting factor is capped by the maximum, so an initial value above the maximum
            // still starts at the maximum.
            double factor = isLong ? Math.Min(initLong, maxLong) : Math.Min(initShort, maxShort);
            for (int t = 1; t < high.Length; t++)
            {
                if (t > 1 && (isLong ? high[t] > extreme : low[t] < extreme))
                {
                    extreme = isLong ? high[t] : low[t];
                    factor = isLong ? Math.Min(factor + stepLong, maxLong) : Math.Min(factor + stepShort, maxShort);
                }
                // Touching the stop exactly also counts as reaching it.
                if (isLong ? low[t] <= sar : high[t] >= sar)
                {
                    isLong = !isLong;
                    // The old extreme, moved away from price, becomes the new stop. Reversing to
                    // short from a long extreme of 50 with offset 0.02 gives 51; reversing to long
                    // from a short extreme of 40 gives 39.2.
                    sar = extreme * (isLong ? 1 - offset : 1 + offset);
                    extreme = isLong ? high[t] : low[t];
                    factor = isLong ? Math.Min(initLong, maxLong) : Math.Min(initShort, maxShort);
                }
                // The value written for a row is the stop that row was tested against; the step
                // below prepares the stop for the next row.
                result[t] = signed && !isLong ? -sar : sar;
                // For sar 10, factor 0.02 and extreme 20, the stop moves to 10 + 0.02 * 10 = 10.2.
                sar += factor * (extreme - sar);
                // A long stop may not rise above the lows of this row and the previous one, and a
                // short stop may not fall below their highs. With lows of 10.1 and 10.5, the 10.2
                // above becomes 10.1.
                sar = isLong ? Math.Min(sar, Math.Min(low[t], low[t - 1])) : Math.Max(sar, Math.Max(high[t], high[t - 1]));
            }
            return result;
        }

        public static int SarLookback(double acceleration, double maximum)
        {
            // Row 0 only seeds the stop, so the first value falls on row 1; acceleration and
            // maximum must not be negative.
            return acceleration >= 0 && maximum >= 0 ? 1 : -1;
        }

        public static bool Sar(int startIdx, int endIdx, int outRow, double acceleration, double maximum, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = SarLookback(acceleration, maximum);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            // Here acceleration serves as both the initial factor and the step on both sides, with
            // no reversal offset, a start direction taken from the data, and unsigned output.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement,
                SarSeries(x[0], x[1], 0, 0, acceleration, acceleration, maximum, acceleration, acceleration, maximum, false));
        }

        public static int SarExtLookback(double startValue, double offsetOnReverse, double initLong, double stepLong, double maxLong, double initShort, double stepShort, double maxShort)
        {
            // The offset and every factor, step and maximum must be non-negative, while startValue
            // may have any sign because its sign chooses the starting side.
            return Math.Min(offsetOnReverse, Math.Min(Math.Min(initLong, Math.Min(stepLong, maxLong)), Math.Min(initShort, Math.Min(stepShort, maxShort)))) >= 0 ? 1 : -1;
        }

        public static bool SarExt(int startIdx, int endIdx, int outRow, double startValue, double offsetOnReverse, double initLong, double stepLong, double maxLong, double initShort, double stepShort, double maxShort, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = SarExtLookback(startValue, offsetOnReverse, initLong, stepLong, maxLong, initShort, stepShort, maxShort);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            // Signed output makes short-position stops negative, so the sign shows the side.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement,
                SarSeries(x[0], x[1], startValue, offsetOnReverse, initLong, stepLong, maxLong, initShort, stepShort, maxShort, true));
        }
    }
}
