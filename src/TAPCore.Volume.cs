using System;

namespace TAPInternal
{
    /// <summary>
    /// Volume indicators.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Chaikin's accumulation/distribution line: the running sum of each row's volume
        /// weighted by where the close stands within the high-low range (from -1 to 1).
        /// </summary>
        private static double[] AdSeries(double[] high, double[] low, double[] close, double[] volume)
        {
            double[] result = new double[close.Length];
            double ad = 0;
            for (int t = 0; t < close.Length; t++)
            {
                double range = high[t] - low[t];
                if (range > 0)
                    ad += ((close[t] - low[t]) - (high[t] - close[t])) / range * volume[t];
                result[t] = ad;
            }
            return result;
        }

        public static int AdLookback()
        {
            return 0;
        }

        public static bool Ad(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, AdSeries(x[0], x[1], x[2], x[3]));
        }

        public static int AdOscLookback(int fastPeriod, int slowPeriod)
        {
            if (!ValidPeriod(fastPeriod, 2) || !ValidPeriod(slowPeriod, 2))
                return -1;
            return Math.Max(fastPeriod, slowPeriod) - 1 + Unstable;
        }

        /// <summary>
        /// Chaikin's oscillator: the fast exponential average of the A/D line less the slow one.
        /// </summary>
        public static bool AdOsc(int startIdx, int endIdx, int outRow, int fastPeriod, int slowPeriod, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AdOscLookback(fastPeriod, slowPeriod);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] ad = AdSeries(x[0], x[1], x[2], x[3]);
            double[] fast = EmaSeries(ad, 0, fastPeriod);
            double[] slow = EmaSeries(ad, 0, slowPeriod);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => fast[t] - slow[t], ad.Length));
        }

        public static int ObvLookback()
        {
            return 0;
        }

        /// <summary>
        /// Granville's on-balance volume: from the first row's volume, each row's volume is added
        /// when the price closes up and subtracted when it closes down.
        /// </summary>
        public static bool Obv(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] price = x[0], volume = x[1], obv = new double[price.Length];
            for (int t = 0; t < price.Length; t++)
                obv[t] = t == 0 ? volume[0] : obv[t - 1] + Math.Sign(price[t] - price[t - 1]) * volume[t];
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, obv);
        }
    }
}
