using System;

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
            double[] result = NewSeries(x.Length);
            for (int t = begin + period - 1; t < x.Length; t++)
            {
                double mean = 0, sumOfSquares = 0;
                for (int i = t - period + 1; i <= t; i++)
                    mean += x[i];
                mean /= period;
                for (int i = t - period + 1; i <= t; i++)
                    sumOfSquares += (x[i] - mean) * (x[i] - mean);
                result[t] = sumOfSquares / period;
            }
            return result;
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

        public static int StdDevLookback(int period, double nbDev)
        {
            return WindowLookback(period);
        }

        /// <summary>
        /// The square root of the population variance, times nbDev.
        /// </summary>
        public static bool StdDev(int startIdx, int endIdx, int outRow, int period, double nbDev, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = StdDevLookback(period, nbDev);
            if (lookback < 0)
                return false;
            double[] variance = VarianceSeries(Read(startIdx, endIdx, inputs)[0], 0, period);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => Math.Sqrt(variance[t]) * nbDev, variance.Length));
        }

        /// <summary>
        /// Least-squares line of y on x over the period rows ending at each row, from row
        /// begin + period - 1 on: its slope, and in fitted its value at that row's x.
        /// </summary>
        private static double[] LeastSquares(double[] x, double[] y, int begin, int period, out double[] fitted)
        {
            double[] slope = NewSeries(y.Length);
            fitted = NewSeries(y.Length);
            for (int t = begin + period - 1; t < y.Length; t++)
            {
                double meanX = 0, meanY = 0, sxy = 0, sxx = 0;
                for (int i = t - period + 1; i <= t; i++)
                {
                    meanX += x[i];
                    meanY += y[i];
                }
                meanX /= period;
                meanY /= period;
                for (int i = t - period + 1; i <= t; i++)
                {
                    sxy += (x[i] - meanX) * (y[i] - meanY);
                    sxx += (x[i] - meanX) * (x[i] - meanX);
                }
                slope[t] = sxy / sxx;
                fitted[t] = meanY + slope[t] * (x[t] - meanX);
            }
            return slope;
        }

        public static int BetaLookback(int period)
        {
            return ValidPeriod(period, 2) ? period : -1;
        }

        /// <summary>
        /// Beta: the least-squares slope of the returns (x[t] / x[t - 1] - 1) of the first series
        /// on those of the second, over period returns.
        /// </summary>
        public static bool Beta(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = BetaLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            Func<double[], double[]> returns = s => Each(t => t == 0 ? double.NaN : s[t] / s[t - 1] - 1, s.Length);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, LeastSquares(returns(x[1]), returns(x[0]), 1, period, out _));
        }

        public static int CorrelLookback(int period)
        {
            return WindowLookback(period);
        }

        /// <summary>
        /// Pearson's correlation, whose square is the product of the two regression slopes (each
        /// series on the other) and whose sign is theirs.
        /// </summary>
        public static bool Correl(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = CorrelLookback(period);
            if (lookback < 0)
                return false;
            double[][] x = Read(startIdx, endIdx, inputs);
            double[] second = LeastSquares(x[0], x[1], 0, period, out _), first = LeastSquares(x[1], x[0], 0, period, out _);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => (second[t] < 0 ? -1 : 1) * Math.Sqrt(second[t] * first[t]), x[0].Length));
        }

        public static int LinearRegLookback(int period)
        {
            return WindowLookback(period);
        }

        /// <summary>
        /// Fits the least-squares line to the period rows ending at each row (x = row number) and
        /// writes line(slope, the line's value at that row).
        /// </summary>
        private static bool LinearRegression(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs, Func<double, double, double> line)
        {
            int lookback = LinearRegLookback(period);
            if (lookback < 0)
                return false;
            double[] y = Read(startIdx, endIdx, inputs)[0];
            double[] slope = LeastSquares(Each(t => t, y.Length), y, 0, period, out double[] fitted);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, Each(t => line(slope[t], fitted[t]), y.Length));
        }

        public static bool LinearReg(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return LinearRegression(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, (slope, end) => end);
        }

        public static int LinearRegSlopeLookback(int period)
        {
            return LinearRegLookback(period);
        }

        public static bool LinearRegSlope(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return LinearRegression(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, (slope, end) => slope);
        }

        public static int LinearRegInterceptLookback(int period)
        {
            return LinearRegLookback(period);
        }

        /// <summary>
        /// The line's value at the first row of the period.
        /// </summary>
        public static bool LinearRegIntercept(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return LinearRegression(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, (slope, end) => end - slope * (period - 1));
        }

        public static int LinearRegAngleLookback(int period)
        {
            return LinearRegLookback(period);
        }

        public static bool LinearRegAngle(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return LinearRegression(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, (slope, end) => Degrees(Math.Atan(slope)));
        }

        public static int TsfLookback(int period)
        {
            return LinearRegLookback(period);
        }

        /// <summary>
        /// Time series forecast: the line's value one row after the period.
        /// </summary>
        public static bool Tsf(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return LinearRegression(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, (slope, end) => end + slope);
        }
    }
}
