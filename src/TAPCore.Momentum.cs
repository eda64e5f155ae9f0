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
            return WindowLookback(period);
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

        /// <summary>
        /// The rise (up) or the fall of x from the row before, 0 when it moved the other way,
        /// from row 1 on.
        /// </summary>
        private static double[] Moves(double[] x, bool up)
        {
            return Each(t => t == 0 ? double.NaN : Math.Max(up ? x[t] - x[t - 1] : x[t - 1] - x[t], 0), x.Length);
        }

        private static double[] RsiSeries(double[] x, int period)
        {
            double[] gain = WilderAverage(Moves(x, true), 1, period);
            double[] loss = WilderAverage(Moves(x, false), 1, period);
            return Each(t => gain[t] + loss[t] == 0 ? 0 : 100 * gain[t] / (gain[t] + loss[t]), x.Length);
        }

        /// <summary>
        /// Lane's fast %K: where the close stands within the range from the lowest low to the
        /// highest high of the period, from 0 to 100, from row begin + period - 1 on.
        /// </summary>
        private static double[] FastKSeries(double[] high, double[] low, double[] close, int begin, int period)
        {
            int[] highest = RollingExtremeIndex(high, begin, period, true);
            int[] lowest = RollingExtremeIndex(low, begin, period, false);
            return Each(t =>
            {
                if (highest[t] < 0)
                    return double.NaN;
                double span = high[highest[t]] - low[lowest[t]];
                return span == 0 ? 0 : 100 * (close[t] - low[lowest[t]]) / span;
            }, close.Length);
        }

        /// <summary>
        /// Lookback of averages (period, type pairs) applied one after another to a series that
        /// starts lookback rows in: the unstable period is added once if the series or any of the
        /// averages is unstable; -1 if lookback or an average is out of range.
        /// </summary>
        private static int MaChainLookback(int lookback, bool unstable, params int[] periodsAndTypes)
        {
            for (int i = 0; i < periodsAndTypes.Length; i += 2)
            {
                int ma = MaBaseLookback(periodsAndTypes[i], periodsAndTypes[i + 1]);
                if (ma < 0 || lookback < 0)
                    return -1;
                lookback += ma;
                unstable |= MaUnstable(periodsAndTypes[i], periodsAndTypes[i + 1]);
            }
            return lookback + (unstable ? Unstable : 0);
        }

        public static int AroonOscLookback(int period)
        {
            return AroonLookback(period);
        }

        /// <summary>
        /// Aroon up less Aroon down.
        /// </summary>
        public static bool AroonOsc(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = AroonOscLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            int[] highest = RollingExtremeIndex(x[0], 0, period + 1, true);
            int[] lowest = RollingExtremeIndex(x[1], 0, period + 1, false);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => 100.0 * (highest[t] - lowest[t]) / period, highest.Length));
        }

        public static int BopLookback()
        {
            return 0;
        }

        /// <summary>
        /// Balance of power: the close less the open over the high-low range.
        /// </summary>
        public static bool Bop(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => x[1][t] == x[2][t] ? 0 : (x[3][t] - x[0][t]) / (x[1][t] - x[2][t]), x[0].Length));
        }

        public static int CciLookback(int period)
        {
            return WindowLookback(period);
        }

        /// <summary>
        /// Lambert's commodity channel index: the typical price less its simple average, over
        /// 0.015 times the mean absolute deviation from that average.
        /// </summary>
        public static bool Cci(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = CciLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] typical = Each(t => TypicalPrice(x, t), x[0].Length);
            double[] mean = SmaSeries(typical, 0, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t =>
            {
                if (t < lookback)
                    return double.NaN;
                double deviation = 0;
                for (int i = t - lookback; i <= t; i++)
                    deviation += Math.Abs(typical[i] - mean[t]);
                return deviation == 0 ? 0 : (typical[t] - mean[t]) / (0.015 * deviation / period);
            }, typical.Length));
        }

        public static int CmoLookback(int period)
        {
            return ValidPeriod(period, 2) ? period : -1;
        }

        /// <summary>
        /// Chande's momentum oscillator: the sum of the rises less the sum of the falls over the
        /// period, as a percentage of their total.
        /// </summary>
        public static bool Cmo(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = CmoLookback(period);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            double[] up = RollingSum(Moves(x, true), 1, period);
            double[] down = RollingSum(Moves(x, false), 1, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => up[t] + down[t] == 0 ? 0 : 100 * (up[t] - down[t]) / (up[t] + down[t]), x.Length));
        }

        public static int DxLookback(int period)
        {
            return ValidPeriod(period, 2) ? period + Unstable : -1;
        }

        public static bool Dx(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = DxLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, DxSeries(x[0], x[1], x[2], 0, period));
        }

        public static int PlusDMLookback(int period)
        {
            return ValidPeriod(period, 1) ? period + (period > 1 ? Unstable : 0) : -1;
        }

        public static int MinusDMLookback(int period)
        {
            return PlusDMLookback(period);
        }

        public static int PlusDILookback(int period)
        {
            return PlusDMLookback(period);
        }

        public static int MinusDILookback(int period)
        {
            return PlusDMLookback(period);
        }

        /// <summary>
        /// Wilder's directional indicator, or his smoothed directional movement: the running sum
        /// of the one-row movements over the period, each row taking off a period-th of it.
        /// </summary>
        private static bool Directional(int startIdx, int endIdx, int outRow, int period, bool plus, bool indicator, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs)
        {
            int lookback = PlusDMLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] result = indicator ? DirectionalIndicator(x[0], x[1], x[2], 0, period, plus)
                : WilderAverage(DirectionalMovement(x[0], x[1], 0, plus), 1, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, indicator ? result : Each(t => period * result[t], result.Length));
        }

        public static bool PlusDM(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Directional(startIdx, endIdx, outRow, period, true, false, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static bool MinusDM(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Directional(startIdx, endIdx, outRow, period, false, false, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static bool PlusDI(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Directional(startIdx, endIdx, outRow, period, true, true, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static bool MinusDI(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Directional(startIdx, endIdx, outRow, period, false, true, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int MacdExtLookback(int fastPeriod, int fastMAType, int slowPeriod, int slowMAType, int signalPeriod, int signalMAType)
        {
            int fast = MaBaseLookback(fastPeriod, fastMAType), slow = MaBaseLookback(slowPeriod, slowMAType);
            if (!ValidPeriod(fastPeriod, 2) || !ValidPeriod(slowPeriod, 2) || fast < 0 || slow < 0)
                return -1;
            return MaChainLookback(Math.Max(fast, slow), MaUnstable(fastPeriod, fastMAType) || MaUnstable(slowPeriod, slowMAType), signalPeriod, signalMAType);
        }

        /// <summary>
        /// Appel's MACD with an average of its own type for each line: the fast average less the
        /// slow one, its signal line and the histogram between them.
        /// </summary>
        public static bool MacdExt(int startIdx, int endIdx, int outRow, int fastPeriod, int fastMAType, int slowPeriod, int slowMAType, int signalPeriod, int signalMAType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MacdExtLookback(fastPeriod, fastMAType, slowPeriod, slowMAType, signalPeriod, signalMAType);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            int begin = Math.Max(MaBaseLookback(fastPeriod, fastMAType), MaBaseLookback(slowPeriod, slowMAType));
            return WriteMacd(lookback, outRow, output, ref outBegIdx, ref outNbElement, Ma(x, 0, fastPeriod, fastMAType), Ma(x, 0, slowPeriod, slowMAType), begin, signalPeriod, signalMAType);
        }

        private static bool WriteMacd(int lookback, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, double[] fast, double[] slow, int begin, int signalPeriod, int signalMAType)
        {
            double[] macd = Each(t => fast[t] - slow[t], fast.Length);
            double[] signal = Ma(macd, begin, signalPeriod, signalMAType);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, macd, signal, Each(t => macd[t] - signal[t], macd.Length));
        }

        public static int MacdLookback(int fastPeriod, int slowPeriod, int signalPeriod)
        {
            return MacdExtLookback(fastPeriod, 1, slowPeriod, 1, signalPeriod, 1);
        }

        public static bool Macd(int startIdx, int endIdx, int outRow, int fastPeriod, int slowPeriod, int signalPeriod, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return MacdExt(startIdx, endIdx, outRow, fastPeriod, 1, slowPeriod, 1, signalPeriod, 1, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int MacdFixLookback(int signalPeriod)
        {
            return MacdLookback(12, 26, signalPeriod);
        }

        /// <summary>
        /// MACD of the 12 and 26 row exponential averages with the fixed factors 0.15 and 0.075.
        /// </summary>
        public static bool MacdFix(int startIdx, int endIdx, int outRow, int signalPeriod, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MacdFixLookback(signalPeriod);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            return WriteMacd(lookback, outRow, output, ref outBegIdx, ref outNbElement, EmaSeries(x, 0, 12, 0.15), EmaSeries(x, 0, 26, 0.075), 25, signalPeriod, 1);
        }

        public static int MfiLookback(int period)
        {
            return ValidPeriod(period, 2) ? period : -1;
        }

        /// <summary>
        /// Money flow index: the money flow (typical price times volume) of the rows whose
        /// typical price rose, as a percentage of that of the rows whose typical price moved.
        /// </summary>
        public static bool Mfi(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = MfiLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] typical = Each(t => TypicalPrice(x, t), x[0].Length);
            Func<bool, double[]> flow = up => RollingSum(Each(t => t == 0 ? double.NaN
                : (up ? typical[t] > typical[t - 1] : typical[t] < typical[t - 1]) ? typical[t] * x[3][t] : 0, typical.Length), 1, period);
            double[] positive = flow(true), negative = flow(false);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => positive[t] + negative[t] == 0 ? 0 : 100 * positive[t] / (positive[t] + negative[t]), typical.Length));
        }

        public static int MomLookback(int period)
        {
            return ValidPeriod(period, 1) ? period : -1;
        }

        /// <summary>
        /// Writes f(x[t], x[t - period]) for each row: the momentum and rate-of-change family.
        /// </summary>
        private static bool Change(int startIdx, int endIdx, int outRow, int period, Func<double, double, double> f, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs)
        {
            int lookback = MomLookback(period);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => t < period ? double.NaN : f(x[t], x[t - period]), x.Length));
        }

        public static bool Mom(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Change(startIdx, endIdx, outRow, period, (now, then) => now - then, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int RocLookback(int period)
        {
            return MomLookback(period);
        }

        public static bool Roc(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Change(startIdx, endIdx, outRow, period, (now, then) => then == 0 ? 0 : (now / then - 1) * 100, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int RocPLookback(int period)
        {
            return MomLookback(period);
        }

        public static bool RocP(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Change(startIdx, endIdx, outRow, period, (now, then) => then == 0 ? 0 : now / then - 1, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int RocRLookback(int period)
        {
            return MomLookback(period);
        }

        public static bool RocR(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Change(startIdx, endIdx, outRow, period, (now, then) => then == 0 ? 0 : now / then, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int RocR100Lookback(int period)
        {
            return MomLookback(period);
        }

        public static bool RocR100(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Change(startIdx, endIdx, outRow, period, (now, then) => then == 0 ? 0 : now / then * 100, output, ref outBegIdx, ref outNbElement, inputs);
        }

        public static int RsiLookback(int period)
        {
            return ValidPeriod(period, 2) ? period + Unstable : -1;
        }

        /// <summary>
        /// Wilder's relative strength index: the smoothed rises as a percentage of the smoothed
        /// rises and falls.
        /// </summary>
        public static bool Rsi(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = RsiLookback(period);
            if (lookback < 0)
                return false;
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, RsiSeries(Read(startIdx, endIdx, inputs)[0], period));
        }

        public static int PpoLookback(int fastPeriod, int slowPeriod, int maType)
        {
            return ApoLookback(fastPeriod, slowPeriod, maType);
        }

        /// <summary>
        /// Percentage price oscillator: the fast average less the slow one, as a percentage of
        /// the slow one.
        /// </summary>
        public static bool Ppo(int startIdx, int endIdx, int outRow, int fastPeriod, int slowPeriod, int maType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PriceOscillator(startIdx, endIdx, outRow, fastPeriod, slowPeriod, maType, output, ref outBegIdx, ref outNbElement, inputs, (fast, slow) => slow == 0 ? 0 : 100 * (fast - slow) / slow);
        }

        public static int StochFLookback(int fastKPeriod, int fastDPeriod, int fastDMAType)
        {
            return MaChainLookback(ValidPeriod(fastKPeriod, 1) ? fastKPeriod - 1 : -1, false, fastDPeriod, fastDMAType);
        }

        /// <summary>
        /// Lane's fast stochastic: fast %K and its average, fast %D.
        /// </summary>
        public static bool StochF(int startIdx, int endIdx, int outRow, int fastKPeriod, int fastDPeriod, int fastDMAType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = StochFLookback(fastKPeriod, fastDPeriod, fastDMAType);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] fastK = FastKSeries(x[0], x[1], x[2], 0, fastKPeriod);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, fastK, Ma(fastK, fastKPeriod - 1, fastDPeriod, fastDMAType));
        }

        public static int StochLookback(int fastKPeriod, int slowKPeriod, int slowKMAType, int slowDPeriod, int slowDMAType)
        {
            return MaChainLookback(ValidPeriod(fastKPeriod, 1) ? fastKPeriod - 1 : -1, false, slowKPeriod, slowKMAType, slowDPeriod, slowDMAType);
        }

        /// <summary>
        /// Lane's slow stochastic: slow %K, the average of fast %K, and slow %D, the average of
        /// slow %K.
        /// </summary>
        public static bool Stoch(int startIdx, int endIdx, int outRow, int fastKPeriod, int slowKPeriod, int slowKMAType, int slowDPeriod, int slowDMAType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = StochLookback(fastKPeriod, slowKPeriod, slowKMAType, slowDPeriod, slowDMAType);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] slowK = Ma(FastKSeries(x[0], x[1], x[2], 0, fastKPeriod), fastKPeriod - 1, slowKPeriod, slowKMAType);
            double[] slowD = Ma(slowK, fastKPeriod - 1 + MaBaseLookback(slowKPeriod, slowKMAType), slowDPeriod, slowDMAType);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, slowK, slowD);
        }

        public static int StochRsiLookback(int period, int fastKPeriod, int fastDPeriod, int fastDMAType)
        {
            return MaChainLookback(ValidPeriod(period, 2) && ValidPeriod(fastKPeriod, 1) ? period + fastKPeriod - 1 : -1, true, fastDPeriod, fastDMAType);
        }

        /// <summary>
        /// Chande and Kroll's stochastic RSI: the fast stochastic of the RSI values.
        /// </summary>
        public static bool StochRsi(int startIdx, int endIdx, int outRow, int period, int fastKPeriod, int fastDPeriod, int fastDMAType, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = StochRsiLookback(period, fastKPeriod, fastDPeriod, fastDMAType);
            if (lookback < 0)
                return false;
            double[] rsi = RsiSeries(Read(startIdx, endIdx, inputs)[0], period);
            double[] fastK = FastKSeries(rsi, rsi, rsi, period, fastKPeriod);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, fastK, Ma(fastK, period + fastKPeriod - 1, fastDPeriod, fastDMAType));
        }

        public static int TrixLookback(int period)
        {
            return MaChainLookback(ValidPeriod(period, 1) ? 1 : -1, false, period, 1, period, 1, period, 1);
        }

        /// <summary>
        /// Hutson's TRIX: the one-row rate of change, in percent, of a triple exponential
        /// average.
        /// </summary>
        public static bool Trix(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = TrixLookback(period);
            if (lookback < 0)
                return false;
            double[] x = Read(startIdx, endIdx, inputs)[0];
            double[] ema = EmaSeries(EmaSeries(EmaSeries(x, 0, period), period - 1, period), 2 * (period - 1), period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => t == 0 || ema[t - 1] == 0 ? 0 : 100 * (ema[t] / ema[t - 1] - 1), x.Length));
        }
    }
}
