/*
 * Computes single-row math functions and windowed sums, maxima and minima over the rows from
 * startIdx to endIdx, then hands the resulting columns, with outRow and the ref counters, to
 * Write. Each public function is paired with a Lookback method that gives how many leading rows it
 * needs. The windowed functions call their Lookback first and return false, writing nothing, when
 * it is negative. The row-wise functions all go through PerRow, which reads the inputs once and
 * applies a lambda to each row. The windowed ones build whole arrays with RollingSum or
 * RollingExtremeIndex before writing.
 */
using System;
using System.Linq;

namespace TAPInternal
{
    /// <summary>
    /// Math transforms and operators, row by row, and the sum and extremes over a period.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Writes f(x, t) for each row t of the inputs x, for the functions with lookback 0.
        /// </summary>
        private static bool PerRow(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs, Func<double[][], int, double> f)
        {
            // Read turns the object inputs into double columns for the requested rows. The length
            // of the first column sets how many rows Each evaluates below, so every other column
            // is indexed by the same t.
            double[][] x = Read(startIdx, endIdx, inputs);
            // Lookback 0 goes to Write because f reads only row t. The lambda gets all the columns
            // and picks what it needs: one column for the transforms, two for the operators.
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => f(x, t), x[0].Length));
        }

        /// <summary>
        /// Zero, as for every function routed through PerRow, since no earlier row is needed; keep
        /// these in step with the 0 that PerRow passes to Write.
        /// </summary>
        public static int AcosLookback()
        {
            return 0;
        }

        public static bool Acos(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Math.Acos returns NaN for inputs outside -1 to 1 instead of throwing, so such rows
            // are written as NaN.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Acos(x[0][t]));
        }

        public static int AsinLookback()
        {
            return 0;
        }

        public static bool Asin(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Asin(x[0][t]));
        }

        public static int AtanLookback()
        {
            return 0;
        }

        public static bool Atan(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Atan(x[0][t]));
        }

        public static int CeilLookback()
        {
            return 0;
        }

        public static bool Ceil(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Math.Ceiling rounds toward positive infinity, so -1.5 gives -1 and 1.5 gives 2.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Ceiling(x[0][t]));
        }

        public static int CosLookback()
        {
            return 0;
        }

        public static bool Cos(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Cos(x[0][t]));
        }

        public static int CoshLookback()
        {
            return 0;
        }

        public static bool Cosh(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Cosh(x[0][t]));
        }

        public static int ExpLookback()
        {
            return 0;
        }

        public static bool Exp(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Math.Exp returns positive infinity for inputs above about 709 instead of failing.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Exp(x[0][t]));
        }

        public static int FloorLookback()
        {
            return 0;
        }

        public static bool Floor(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Math.Floor rounds toward negative infinity, so -1.5 gives -2 and 1.5 gives 1.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Floor(x[0][t]));
        }

        public static int LnLookback()
        {
            return 0;
        }

        public static bool Ln(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Natural logarithm: 0 gives negative infinity and negative inputs give NaN, and both
            // are written as they are.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Log(x[0][t]));
        }

        public static int Log10Lookback()
        {
            return 0;
        }

        public static bool Log10(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Base-10 logarithm, so 1000 gives 3; zero and negative inputs behave as in Ln.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Log10(x[0][t]));
        }

        public static int SinLookback()
        {
            return 0;
        }

        public static bool Sin(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Sin(x[0][t]));
        }

        public static int SinhLookback()
        {
            return 0;
        }

        public static bool Sinh(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Sinh(x[0][t]));
        }

        public static int SqrtLookback()
        {
            return 0;
        }

        public static bool Sqrt(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Negative inputs give NaN rather than an exception.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Sqrt(x[0][t]));
        }

        public static int TanLookback()
        {
            return 0;
        }

        public static bool Tan(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Math.Tan takes radians; near odd multiples of pi/2 it gives very large finite
            // values, because pi/2 is not exact in a double.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Tan(x[0][t]));
        }

        public static int TanhLookback()
        {
            return 0;
        }

        public static bool Tanh(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => Math.Tanh(x[0][t]));
        }

        public static int AddLookback()
        {
            return 0;
        }

        public static bool Add(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Needs a second input column, and x[1] must have at least as many rows as x[0], which
            // sets the loop length.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => x[0][t] + x[1][t]);
        }

        public static int SubLookback()
        {
            return 0;
        }

        public static bool Sub(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The first input minus the second, so 5 and 3 give 2; swapping the inputs flips the
            // sign.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => x[0][t] - x[1][t]);
        }

        public static int MultLookback()
        {
            return 0;
        }

        public static bool Mult(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => x[0][t] * x[1][t]);
        }

        public static int DivLookback()
        {
            return 0;
        }

        public static bool Div(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Double division does not throw: 1 / 0 gives positive infinity and 0 / 0 gives NaN,
            // and both are written as they are.
            return PerRow(startIdx, endIdx, outRow, output, ref outBegIdx, ref outNbElement, inputs, (x, t) => x[0][t] / x[1][t]);
        }

        /// <summary>
        /// Lookback of the functions over a window of period rows (period at least 2).
        /// </summary>
        public static int SumLookback(int period)
        {
            // WindowLookback also backs Max, Min, their index forms, WillR and Cci, so changing
            // the period rule there moves the start of all of them.
            return WindowLookback(period);
        }

        public static bool Sum(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            int lookback = SumLookback(period);
            // A negative lookback marks a rejected period. Returning here, before Read, leaves
            // output, outBegIdx and outNbElement untouched.
            if (lookback < 0)
                return false;
            // Only the first input column is summed, with the window starting at row 0. The same
            // lookback goes to Write, so the first written row matches what SumLookback reports.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, RollingSum(Read(startIdx, endIdx, inputs)[0], 0, period));
        }

        /// <summary>
        /// Writes, for each of highest, the highest (true) or lowest (false) value of the period
        /// rows ending at each row, or its index (startIdx + row) when index is set.
        /// </summary>
        private static bool Extremes(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs, bool index, params bool[] highest)
        {
            // All six window functions come through here, so they share the period rule and the
            // false return on a rejected period.
            int lookback = WindowLookback(period);
            if (lookback < 0)
                return false;
            // Only the first input column is read, even for MinMax, which builds both of its
            // columns from this one series.
            double[] x = Read(startIdx, endIdx, inputs)[0];
            // For each flag, RollingExtremeIndex gives the row of each window's extreme. The index
            // branch shifts that row by startIdx: with startIdx 100, a maximum at row 3 is written
            // as 103. The value branch reads x at that row and uses NaN where the index is
            // negative. The (Array) cast gives the conditional a single type, since int[] and
            // double[] do not convert to each other.
            Array[] columns = highest.Select(h => RollingExtremeIndex(x, 0, period, h)).Select(best => index
                ? (Array)Array.ConvertAll(best, i => startIdx + i)
                : Array.ConvertAll(best, i => i < 0 ? double.NaN : x[i])).ToArray();
            // Columns reach Write in the order of highest, so MinMax and MinMaxIndex write the
            // minimum before the maximum.
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, columns);
        }

        public static int MaxLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool Max(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // index false with one true flag gives a single column of window maxima.
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, false, true);
        }

        public static int MinLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool Min(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, false, false);
        }

        public static int MaxIndexLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool MaxIndex(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Same window as Max, but the column holds integer row numbers offset by startIdx
            // rather than values.
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, true, true);
        }

        public static int MinIndexLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool MinIndex(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, true, false);
        }

        public static int MinMaxLookback(int period)
        {
            // MinMax finds both extremes over the same window, so it needs no more lookback than
            // Min or Max alone.
            return WindowLookback(period);
        }

        public static bool MinMax(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Flags false then true give two columns, lowest then highest, from a single Read.
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, false, false, true);
        }

        public static int MinMaxIndexLookback(int period)
        {
            return WindowLookback(period);
        }

        public static bool MinMaxIndex(int startIdx, int endIdx, int outRow, int period, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Index form of MinMax: both columns hold integer row numbers shifted by startIdx.
            return Extremes(startIdx, endIdx, outRow, period, output, ref outBegIdx, ref outNbElement, inputs, true, false, true);
        }
    }
}
