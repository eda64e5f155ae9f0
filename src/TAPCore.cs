using System;

namespace TAPInternal
{
    /// <summary>
    /// The add-in's computing core. Every worksheet function hands it the input ranges as cells
    /// (inputs[k][startIdx..endIdx] hold numbers) and an output array; the core reads the cells
    /// into series, computes the indicator over them and writes its values back from outRow on.
    /// Computations work on series aligned with the rows read: value t of a result belongs to row
    /// t of its inputs, and the rows before a result's own lookback hold NaN.
    /// </summary>
    internal static partial class TAPCore
    {
        public enum UnstablePeriodSetting { Disabled, Fixed }

        public static UnstablePeriodSetting UnstablePeriod = UnstablePeriodSetting.Disabled;
        public static int UnstablePeriodFixedValue = 100;

        /// <summary>
        /// Rows added to the lookback of a function whose values depend on all earlier rows.
        /// </summary>
        private static int Unstable
        {
            get { return UnstablePeriod == UnstablePeriodSetting.Fixed ? UnstablePeriodFixedValue : 0; }
        }

        private const int MaxPeriod = 100000;

        private static bool ValidPeriod(int period, int minimum)
        {
            return period >= minimum && period <= MaxPeriod;
        }

        /// <summary>
        /// The lookback of a function over a window of period rows (at least 2).
        /// </summary>
        private static int WindowLookback(int period)
        {
            return ValidPeriod(period, 2) ? period - 1 : -1;
        }

        private static double[][] Read(int startIdx, int endIdx, object[][] inputs)
        {
            double[][] series = new double[inputs.Length][];
            for (int k = 0; k < inputs.Length; k++)
            {
                series[k] = new double[endIdx - startIdx + 1];
                for (int i = 0; i < series[k].Length; i++)
                    series[k][i] = System.Convert.ToDouble(inputs[k][startIdx + i]);
            }
            return series;
        }

        /// <summary>
        /// Writes each column's values from index lookback on to output column k, starting at
        /// outRow. Columns are double[] or, for whole-number outputs, int[].
        /// </summary>
        private static bool Write(int lookback, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params Array[] columns)
        {
            if (lookback < 0)
                return false;
            int count = Math.Max(columns[0].Length - lookback, 0);
            for (int k = 0; k < columns.Length; k++)
                for (int i = 0; i < count; i++)
                    output[outRow + i, k] = columns[k].GetValue(lookback + i);
            outBegIdx = outRow;
            outNbElement = count;
            return true;
        }

        private static double[] NewSeries(int length)
        {
            double[] series = new double[length];
            for (int i = 0; i < length; i++)
                series[i] = double.NaN;
            return series;
        }

        /// <summary>
        /// Applies f to each row of the series, for the functions with lookback 0.
        /// </summary>
        private static double[] Each(Func<int, double> f, int length)
        {
            double[] result = new double[length];
            for (int t = 0; t < length; t++)
                result[t] = f(t);
            return result;
        }

        /// <summary>
        /// Sum of x over the period rows ending at each row, from row begin + period - 1 on.
        /// </summary>
        private static double[] RollingSum(double[] x, int begin, int period)
        {
            double[] result = NewSeries(x.Length);
            double sum = 0;
            for (int t = begin; t < x.Length; t++)
            {
                sum += x[t];
                if (t - period >= begin)
                    sum -= x[t - period];
                if (t >= begin + period - 1)
                    result[t] = sum;
            }
            return result;
        }

        /// <summary>
        /// Index of the highest (or lowest) value of x over the period rows ending at each row,
        /// from row begin + period - 1 on (-1 before); the latest row wins a tie.
        /// </summary>
        private static int[] RollingExtremeIndex(double[] x, int begin, int period, bool highest)
        {
            int[] result = new int[x.Length];
            int best = -1;
            for (int t = 0; t < x.Length; t++)
            {
                result[t] = -1;
                if (t < begin + period - 1)
                    continue;
                int first = t - period + 1;
                if (best < first)
                {
                    best = first;
                    for (int i = first + 1; i <= t; i++)
                        if (highest ? x[i] >= x[best] : x[i] <= x[best])
                            best = i;
                }
                else if (highest ? x[t] >= x[best] : x[t] <= x[best])
                    best = t;
                result[t] = best;
            }
            return result;
        }
    }
}
