using System;

namespace TAPInternal
{
    /// <summary>
    /// The moving-average family that MAType selects: 0 SMA, 1 EMA, 2 WMA, 3 DEMA, 4 TEMA,
    /// 5 TRIMA, 6 KAMA, 7 MAMA, 8 T3. Each XxxSeries takes a series whose values are valid from
    /// index begin on and returns its average aligned with it.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Rows without a value before the first average, not counting the unstable period; -1
        /// for a period or type out of range. A period of 1 passes the series through.
        /// </summary>
        private static int MaBaseLookback(int period, int maType)
        {
            if (maType < 0 || maType > 8 || !ValidPeriod(period, 1))
                return -1;
            if (period == 1)
                return 0;
            switch (maType)
            {
                case 3: return 2 * (period - 1);
                case 4: return 3 * (period - 1);
                case 6: return period;
                case 7: return MamaBaseLookback;
                case 8: return 6 * (period - 1);
                default: return period - 1;
            }
        }

        /// <summary>
        /// The types whose values depend on all earlier rows: EMA, DEMA, TEMA, KAMA, MAMA, T3.
        /// </summary>
        private static bool MaUnstable(int period, int maType)
        {
            return period > 1 && (maType == 1 || maType == 3 || maType == 4 || maType >= 6);
        }

        private static int MaLookback(int period, int maType)
        {
            int lookback = MaBaseLookback(period, maType);
            if (lookback < 0)
                return -1;
            return lookback + (MaUnstable(period, maType) ? Unstable : 0);
        }

        private static double[] Ma(double[] x, int begin, int period, int maType)
        {
            if (period == 1)
            {
                double[] copy = NewSeries(x.Length);
                Array.Copy(x, begin, copy, begin, x.Length - begin);
                return copy;
            }
            switch (maType)
            {
                case 1: return EmaSeries(x, begin, period);
                case 2: return WmaSeries(x, begin, period);
                case 3: return DemaSeries(x, begin, period);
                case 4: return TemaSeries(x, begin, period);
                case 5: return TrimaSeries(x, begin, period);
                case 6: return KamaSeries(x, begin, period);
                case 7:
                    double[] fama;
                    return MamaSeries(x, begin, 0.5, 0.05, out fama);
                case 8: return T3Series(x, begin, period, 0.7);
                default: return SmaSeries(x, begin, period);
            }
        }

        private static double[] SmaSeries(double[] x, int begin, int period)
        {
            double[] sum = RollingSum(x, begin, period);
            for (int t = begin + period - 1; t < x.Length; t++)
                sum[t] /= period;
            return sum;
        }

        /// <summary>
        /// Exponential average with smoothing factor k (2 / (period + 1) unless given), seeded
        /// with the simple average of the first period values.
        /// </summary>
        private static double[] EmaSeries(double[] x, int begin, int period, double k = 0)
        {
            if (k == 0)
                k = 2.0 / (period + 1);
            double[] result = NewSeries(x.Length);
            int first = begin + period - 1;
            if (first >= x.Length)
                return result;
            double ema = 0;
            for (int t = begin; t <= first; t++)
                ema += x[t];
            result[first] = ema /= period;
            for (int t = first + 1; t < x.Length; t++)
                result[t] = ema += k * (x[t] - ema);
            return result;
        }

        private static double[] WmaSeries(double[] x, int begin, int period)
        {
            double[] result = NewSeries(x.Length);
            double divisor = period * (period + 1) / 2.0;
            for (int t = begin + period - 1; t < x.Length; t++)
            {
                double sum = 0;
                for (int i = 0; i < period; i++)
                    sum += (period - i) * x[t - i];
                result[t] = sum / divisor;
            }
            return result;
        }

        private static double[] DemaSeries(double[] x, int begin, int period)
        {
            double[] e1 = EmaSeries(x, begin, period);
            double[] e2 = EmaSeries(e1, begin + period - 1, period);
            double[] result = NewSeries(x.Length);
            for (int t = begin + 2 * (period - 1); t < x.Length; t++)
                result[t] = 2 * e1[t] - e2[t];
            return result;
        }

        private static double[] TemaSeries(double[] x, int begin, int period)
        {
            double[] e1 = EmaSeries(x, begin, period);
            double[] e2 = EmaSeries(e1, begin + period - 1, period);
            double[] e3 = EmaSeries(e2, begin + 2 * (period - 1), period);
            double[] result = NewSeries(x.Length);
            for (int t = begin + 3 * (period - 1); t < x.Length; t++)
                result[t] = 3 * e1[t] - 3 * e2[t] + e3[t];
            return result;
        }

        /// <summary>
        /// Triangular average: a simple average of simple averages, whose two periods add up to
        /// period + 1.
        /// </summary>
        private static double[] TrimaSeries(double[] x, int begin, int period)
        {
            int first = (period + 1) / 2;
            int second = period + 1 - first;
            return SmaSeries(SmaSeries(x, begin, first), begin + first - 1, second);
        }

        /// <summary>
        /// Kaufman's adaptive average: the efficiency ratio over period rows moves the smoothing
        /// constant between those of a 2-row and a 30-row exponential average.
        /// </summary>
        private static double[] KamaSeries(double[] x, int begin, int period)
        {
            const double fastest = 2.0 / 3, slowest = 2.0 / 31;
            double[] result = NewSeries(x.Length);
            if (begin + period >= x.Length)
                return result;
            double kama = x[begin + period - 1];
            for (int t = begin + period; t < x.Length; t++)
            {
                double volatility = 0;
                for (int i = t - period + 1; i <= t; i++)
                    volatility += Math.Abs(x[i] - x[i - 1]);
                double ratio = volatility == 0 ? 0 : Math.Abs(x[t] - x[t - period]) / volatility;
                double constant = ratio * (fastest - slowest) + slowest;
                result[t] = kama += constant * constant * (x[t] - kama);
            }
            return result;
        }

        /// <summary>
        /// Tillson's T3: the generalized double exponential average (volume factor v) applied
        /// three times, written as a weighted sum of six chained exponential averages.
        /// </summary>
        private static double[] T3Series(double[] x, int begin, int period, double v)
        {
            double[] e = x;
            double[][] chain = new double[7][];
            for (int j = 1; j <= 6; j++)
            {
                chain[j] = e = EmaSeries(e, begin + (j - 1) * (period - 1), period);
            }
            double c1 = -v * v * v;
            double c2 = 3 * v * v + 3 * v * v * v;
            double c3 = -6 * v * v - 3 * v - 3 * v * v * v;
            double c4 = 1 + 3 * v + v * v * v + 3 * v * v;
            double[] result = NewSeries(x.Length);
            for (int t = begin + 6 * (period - 1); t < x.Length; t++)
                result[t] = c1 * chain[6][t] + c2 * chain[5][t] + c3 * chain[4][t] + c4 * chain[3][t];
            return result;
        }

        public static int WmaLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool Wma(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = WmaLookback(period);
            if (lookback < 0)
                return false;
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, WmaSeries(Read(startIdx, endIdx, inputs)[0], 0, period));
        }

        public static int ApoLookback(int fastPeriod, int slowPeriod, int maType)
        {
            if (!ValidPeriod(fastPeriod, 2) || !ValidPeriod(slowPeriod, 2))
                return -1;
            return MaLookback(Math.Max(fastPeriod, slowPeriod), maType);
        }

        public static bool Apo(int startIdx, int endIdx, int outRow, int fastPeriod, int slowPeriod, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PriceOscillator(startIdx, endIdx, outRow, fastPeriod, slowPeriod, maType, output, ref outBegIdx, ref outNbElement, inputs, (fast, slow) => fast - slow);
        }

        /// <summary>
        /// Compares the fast average of maType with the slow one, row by row (APO, PPO).
        /// </summary>
        private static bool PriceOscillator(int startIdx, int endIdx, int outRow, int fastPeriod, int slowPeriod, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs, Func<double, double, double> compare)
        {
            int lookback = ApoLookback(fastPeriod, slowPeriod, maType);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            double[] fast = Ma(x, 0, fastPeriod, maType);
            double[] slow = Ma(x, 0, slowPeriod, maType);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => compare(fast[t], slow[t]), x.Length));
        }
    }
}
