/*
 * Tests the math transforms, operators, price combiners and rolling statistics of XLLContainer
 * against LINQ computations over the same rows. Each function takes a Range-wrapped column plus
 * period arguments and returns an object[,] whose first lookback rows are #N/A. Expect checks that
 * prefix and every later row. Invalid arguments must give Value in the first cell, and a range too
 * short for one full window gives #N/A in every cell. Data and Other are two 30-row series from
 * Prices; Other is built with the extra argument 7.
 */
using System;
using System.Linq;
using Xunit;
using static TALibProExcel.Tests.Sheet;
using F = TALibProExcel.XLLModule.XLLContainer;

namespace TALibProExcel.Tests
{
    public class MathStatisticTests
    {
        private static readonly double[] Data = Prices(30);
        private static readonly double[] Other = Prices(30, 7);

        /// <summary>
        /// The period rows that end at row t; for t = 4 and period 5 these are rows 0 to 4.
        /// </summary>
        private static double[] Window(double[] x, int t, int period)
        {
            return x.Skip(t - period + 1).Take(period).ToArray();
        }

        private static double Covariance(double[] x, double[] y)
        {
            // Population covariance, divided by n and not n - 1, so Covariance(x, x) is the
            // population variance that TA_VAR and TA_STDDEV are compared with.
            return x.Zip(y, (a, b) => (a - x.Average()) * (b - y.Average())).Sum() / x.Length;
        }

        /// <summary>
        /// Checks that a one-column result holds expected[t] from row lookback on, #N/A before.
        /// </summary>
        private static void Expect(object[,] result, int lookback, Func<int, double> expected, int column = 0)
        {
            // The leading #N/A count must equal lookback exactly, not merely reach it.
            Assert.Equal(lookback, LeadingNA(result));
            double[] values = Column(result, column);
            for (int t = lookback; t < values.Length; t++)
            {
                Assert.False(double.IsNaN(values[t]));
                Near(expected(t), values[t]);
            }
        }

        [Fact]
        public void TransformsEachRow()
        {
            // 16 lies outside [-1, 1], so Acos and Asin give NaN in that row; Assert.Equal on
            // doubles treats NaN as equal to NaN, so the function must return NaN there too.
            double[] x = { 0.1, 0.5, 0.9, 16 };
            var transforms = new (Func<object[], object[,]>, Func<double, double>)[]
            {
                (F.TA_ACOS, Math.Acos), (F.TA_ASIN, Math.Asin), (F.TA_ATAN, Math.Atan), (F.TA_CEIL, Math.Ceiling),
                (F.TA_COS, Math.Cos), (F.TA_COSH, Math.Cosh), (F.TA_EXP, Math.Exp), (F.TA_FLOOR, Math.Floor),
                (F.TA_LN, Math.Log), (F.TA_LOG10, Math.Log10), (F.TA_SIN, Math.Sin), (F.TA_SINH, Math.Sinh),
                (F.TA_SQRT, Math.Sqrt), (F.TA_TAN, Math.Tan), (F.TA_TANH, Math.Tanh),
            };
            foreach (var (function, f) in transforms)
                Assert.Equal(x.Select(f), Column(function(Range(x))));
            // A single-cell range works the same way: sqrt(16) = 4.
            Assert.Equal(4, Column(F.TA_SQRT(Range(16)))[0]);
        }

        [Fact]
        public void OperatorsAndPricesWorkRowByRow()
        {
            double[] a = { 6, 1, -3 }, b = { 2, 0, 4 }, c = { 1, 5, 7 }, d = { 3, 2, 0 };
            Assert.Equal(new double[] { 8, 1, 1 }, Column(F.TA_ADD(Range(a), Range(b))));
            Assert.Equal(new double[] { 4, 1, -7 }, Column(F.TA_SUB(Range(a), Range(b))));
            Assert.Equal(new double[] { 12, 0, -12 }, Column(F.TA_MULT(Range(a), Range(b))));
            // Division by zero gives positive infinity rather than an error, as in 1 / 0 in the
            // second row.
            Assert.Equal(new double[] { 3, double.PositiveInfinity, -0.75 }, Column(F.TA_DIV(Range(a), Range(b))));
            // AVGPRICE is the mean of the four rows, for example (6 + 2 + 1 + 3) / 4 = 3; MEDPRICE
            // averages two rows, for example (6 + 2) / 2 = 4.
            Assert.Equal(new double[] { 3, 2, 2 }, Column(F.TA_AVGPRICE(Range(a), Range(b), Range(c), Range(d))));
            Assert.Equal(new double[] { 4, 0.5, 0.5 }, Column(F.TA_MEDPRICE(Range(a), Range(b))));
        }

        [Fact]
        public void SumAndExtremesOverThePeriod()
        {
            // Period 5 leaves 4 leading #N/A rows, because the first full window ends at row 4.
            Expect(F.TA_SUM(Range(Data), 5.0), 4, t => Window(Data, t, 5).Sum());
            Expect(F.TA_MAX(Range(Data), 5.0), 4, t => Window(Data, t, 5).Max());
            Expect(F.TA_MIN(Range(Data), 5.0), 4, t => Window(Data, t, 5).Min());
            // MINMAX returns the minimum in column 0 and the maximum in column 1.
            object[,] minMax = F.TA_MINMAX(Range(Data), 5.0);
            Expect(minMax, 4, t => Window(Data, t, 5).Min());
            Expect(minMax, 4, t => Window(Data, t, 5).Max(), 1);
            // Period 1 for SUM, text for MAX and 0 for MINMAXINDEX each give Value in the first
            // cell.
            Assert.All(new[] { F.TA_SUM(Range(Data), 1.0), F.TA_MAX(Range(Data), "x"), F.TA_MINMAXINDEX(Range(Data), 0.0) },
                result => Assert.Equal(Value, result[0, 0]));
            // Three rows with period 4 have no full window, so every cell is #N/A.
            Assert.All(new[] { F.TA_SUM(Range(1, 2, 3), 4.0), F.TA_MINMAX(Range(1, 2, 3), 4.0) },
                result => Assert.True(result.Cast<object>().All(NA.Equals)));
        }

        [Fact]
        public void IndexesCountRowsOfTheRangeAsWholeNumbers()
        {
            // The null first cell still counts as a position, and here the first full 3-row window
            // ends at row 3, so rows 0 to 2 are #N/A. For row 3 the window 5, 9, 9 gives max index
            // 3 and min index 1. The ties 9, 9 and 1, 4, 1 show that the later row is reported.
            // The expected indexes are int values, not doubles.
            object[] range = { null, 5.0, 9.0, 9.0, 1.0, 4.0, 1.0 };
            // Each call gets its own Clone, so a function that changes its input array cannot
            // affect the next call.
            object[,] max = F.TA_MAXINDEX((object[])range.Clone(), 3.0);
            object[,] min = F.TA_MININDEX((object[])range.Clone(), 3.0);
            object[,] both = F.TA_MINMAXINDEX((object[])range.Clone(), 3.0);
            Assert.Equal(new object[] { NA, NA, NA, 3, 3, 3, 5 }, Enumerable.Range(0, 7).Select(i => max[i, 0]));
            Assert.Equal(new object[] { NA, NA, NA, 1, 4, 4, 6 }, Enumerable.Range(0, 7).Select(i => min[i, 0]));
            // Cast reads the rows×2 result row by row, so even positions are column 0 (min index)
            // and odd positions are column 1 (max index); the concatenation lists every min index
            // before every max index.
            Assert.Equal(new object[] { NA, NA, NA, 1, 4, 4, 6, NA, NA, NA, 3, 3, 3, 5 }, both.Cast<object>().Where((v, i) => i % 2 == 0)
                .Concat(both.Cast<object>().Where((v, i) => i % 2 == 1)));
        }

        [Fact]
        public void LinearRegressionFamily()
        {
            double[] line = Enumerable.Range(0, 12).Select(t => 3 + 2.0 * t).ToArray();
            Expect(F.TA_LINEARREG(Range(line), 4.0), 3, t => line[t]);
            Expect(F.TA_LINEARREG_SLOPE(Range(line), 4.0), 3, t => 2);
            Expect(F.TA_LINEARREG_INTERCEPT(Range(line), 4.0), 3, t => line[t - 3]);
            Expect(F.TA_LINEARREG_ANGLE(Range(line), 4.0), 3, t => Math.Atan(2) * 180 / Math.PI);
            Expect(F.TA_TSF(Range(line), 4.0), 3, t => line[t] + 2);
            double[] rows = Enumerable.Range(0, 6).Select(i => (double)i).ToArray();
            // Least-squares slope over the x values 0 to 5: cov(x, y) / var(x).
            Func<int, double> slope = t => Covariance(rows, Window(Data, t, 6)) / Covariance(rows, rows);
            Expect(F.TA_LINEARREG_SLOPE(Range(Data), 6.0), 5, slope);
            // The regression line passes through the window mean at x = 2.5, and TSF evaluates it
            // at x = 6, which is 3.5 past that mean.
            Expect(F.TA_TSF(Range(Data), 6.0), 5, t => Window(Data, t, 6).Average() + slope(t) * 3.5);
            Assert.Equal(Value, F.TA_LINEARREG(Range(Data), 1.0)[0, 0]);
        }

        [Fact]
        public void DeviationCorrelationAndBeta()
        {
            // Population standard deviation of each 5-row window, times the multiplier 2.0.
            Expect(F.TA_STDDEV(Range(Data), 5.0, 2.0), 4, t => 2 * Math.Sqrt(Covariance(Window(Data, t, 5), Window(Data, t, 5))));
            // A constant series must give a deviation of 0.
            Expect(F.TA_STDDEV(Range(0.1, 0.1, 0.1, 0.1), 3.0), 2, t => 0);
            // A price near 50000 moving by cents, late in a long series: no loss to cancellation.
            double[] cents = Enumerable.Range(0, 60).Select(i => 50000 + (i * 7 % 5) / 100.0).ToArray();
            Expect(F.TA_VAR(Range(cents), 5.0), 4, t => Covariance(Window(cents, t, 5), Window(cents, t, 5)));
            // The two equal final rows with period 2 must give exactly 0, not a small rounding
            // residue.
            Assert.Equal(0, Column(F.TA_STDDEV(Range(Data.Concat(new[] { 99.7, 99.7 }).ToArray()), 2.0)).Last());
            // A series correlated with itself gives 1 from row 9 on.
            Expect(F.TA_CORREL(Range(Data), Range(Data), 10.0), 9, t => 1);
            Expect(F.TA_CORREL(Range(Data), Range(Other), 10.0), 9, t =>
            {
                double[] x = Window(Data, t, 10), y = Window(Other, t, 10);
                return Covariance(x, y) / Math.Sqrt(Covariance(x, x) * Covariance(y, y));
            });
            // The five one-row returns that end at row t reach back to row t - 5, which is why
            // BETA's lookback is 5 rather than 4.
            Func<double[], int, double[]> returns = (x, t) => Enumerable.Range(t - 4, 5).Select(i => x[i] / x[i - 1] - 1).ToArray();
            // Beta is cov(returns of Other, returns of Data) / var(returns of Other), so the
            // second range's returns are the ones in the denominator.
            Expect(F.TA_BETA(Range(Data), Range(Other), 5.0), 5, t => Covariance(returns(Other, t), returns(Data, t)) / Covariance(returns(Other, t), returns(Other, t)));
            Assert.All(new[] { F.TA_STDDEV(Range(Data), 1.0), F.TA_CORREL(Range(Data), Range(Data), 1.0), F.TA_BETA(Range(Data), Range(Data), 1.0) },
                result => Assert.Equal(Value, result[0, 0]));
        }

        [Fact]
        public void SkipPacksTheRowsKept()
        {
            // Rows equal to the skip value are dropped and the kept rows move to the top; the rows
            // freed at the bottom become #N/A, so the result keeps its length.
            Assert.Equal(new object[] { 1.0, 2.0, 3.0, NA, NA }, F.TA_SKIP(Range(1, 0, 2, 0, 3), 0.0).Cast<object>());
            Assert.Equal(new object[] { 1.0, 2.0, 3.0, NA, NA }, F.TA_SKIP(Range(1, 7, 2, 7, 3), 7.0).Cast<object>());
            // SKIPIF drops the rows where the second range is nonzero, here the 1 and the -2.
            Assert.Equal(new object[] { 1.0, 2.0, 3.0, NA, NA }, F.TA_SKIPIF(Range(1, 8, 2, 9, 3), Range(0, 1, 0, -2, 0)).Cast<object>());
        }
    }
}
