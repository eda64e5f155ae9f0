/*
 * Checks the worksheet functions against values recomputed by hand from their textbook
 * definitions, and checks how they treat headers, lookback rows, arguments and calculation order.
 * Inputs come from the Sheet helpers as single-column object ranges, and results are read back
 * through Column and LeadingNA. Because Column maps every non-number to NaN, tests count the #N/A
 * rows separately before comparing numbers. CalculationOrderTests changes a static setting and
 * restores it in a finally block, so later tests still read top to bottom.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;
using static TALibProExcel.Tests.Sheet;
using F = TALibProExcel.XLLModule.XLLContainer;

namespace TALibProExcel.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Puts a text cell above the numbers, the way a column with a caption is selected on a
        /// sheet.
        /// </summary>
        private static object[] WithHeader(string header, double[] values)
        {
            return new object[] { header }.Concat(values.Cast<object>()).ToArray();
        }

        /// <summary>
        /// Weighted average ending at x[t], where the newest value has weight period and the oldest
        /// has weight 1; for period 5 the divisor is 5*6/2 = 15.
        /// </summary>
        private static double Wma(double[] x, int t, int period)
        {
            double sum = 0;
            for (int i = 0; i < period; i++)
                sum += (period - i) * x[t - i];
            return sum / (period * (period + 1) / 2.0);
        }

        [Fact]
        public void WmaLeavesTheHeaderAndLookbackRowsEmpty()
        {
            double[] close = Prices(40);
            object[,] result = F.TA_WMA(WithHeader("Close", close), 5.0);

            // The output keeps one row per input row, header included: 40 prices plus the caption
            // give 41 rows.
            Assert.Equal(41, result.GetLength(0));
            // The caption row plus the 4 lookback rows of a 5-period average are #N/A, so the
            // value for close[t] sits at row t+1.
            Assert.Equal(5, LeadingNA(result));
            double[] values = Column(result);
            for (int t = 4; t < 40; t++)
                Near(Wma(close, t, 5), values[t + 1]);
        }

        [Fact]
        public void AdxAndAdxrReachAHundredOnASteadyRise()
        {
            // Highs, lows and closes all climb by 1 per bar, so there is only upward directional
            // movement and both indicators settle at 100.
            double[] high = Enumerable.Range(0, 60).Select(i => 10.0 + i).ToArray();
            double[] low = high.Select(h => h - 2).ToArray();
            double[] close = high.Select(h => h - 1).ToArray();

            object[,] adx = F.TA_ADX(Range(high), Range(low), Range(close), 14.0);
            object[,] adxr = F.TA_ADXR(Range(high), Range(low), Range(close), 14.0);

            // With period 14, ADX starts at row 27 and ADXR, which also looks back to an older ADX
            // value, starts at row 40.
            Assert.Equal(27, LeadingNA(adx));
            Assert.Equal(40, LeadingNA(adxr));
            Assert.All(Column(adx).Skip(27).Concat(Column(adxr).Skip(40)), v => Near(100, v));
        }

        [Fact]
        public void ApoIsTheDifferenceOfTheChosenAverages()
        {
            double[] x = Prices(60);
            double[] sma = Column(F.TA_APO(Range(x), 3.0, 10.0, 0.0));
            Assert.Equal(9, LeadingNA(F.TA_APO(Range(x), 3.0, 10.0, 0.0)));
            // With the type argument 0, the last value is the 3-value mean minus the 10-value mean
            // of the final rows.
            Near(x.Skip(57).Average() - x.Skip(50).Average(), sma[59]);

            // A flat series makes the two averages equal, so every value after the 32 #N/A rows is
            // 0.
            object[,] mama = F.TA_APO(Range(Enumerable.Repeat(50.0, 60).ToArray()), 3.0, 10.0, 7.0);
            Assert.Equal(32, LeadingNA(mama));
            Assert.All(Column(mama).Skip(32), v => Near(0, v));
            // An average type of 9 is rejected, and the whole result collapses to a single #VALUE!
            // cell.
            Assert.Equal(Value, F.TA_APO(Range(x), 3.0, 10.0, 9.0)[0, 0]);
        }

        [Fact]
        public void AroonGivesDownThenUp()
        {
            double[] high = Enumerable.Range(0, 20).Select(i => 10.0 + i).ToArray();
            double[] low = high.Select(h => h - 2).ToArray();
            // In a steadily rising window the oldest bar holds the lowest low and the newest holds
            // the highest high, so column 0 is 0 and column 1 is 100.
            object[,] result = F.TA_AROON(Range(high), Range(low), 5.0);

            Assert.Equal(5, LeadingNA(result));
            Assert.All(Column(result, 0).Skip(5), v => Near(0, v));
            Assert.All(Column(result, 1).Skip(5), v => Near(100, v));
        }

        [Fact]
        public void RowFunctionsFollowTheirDefinitions()
        {
            double[] high = Prices(30, 2).Select(v => v + 2).ToArray();
            double[] low = high.Select(v => v - 3).ToArray();
            double[] close = high.Select((v, i) => v - 1 - Math.Sin(i)).ToArray();
            double[] volume = high.Select((v, i) => 1000.0 + 37 * i).ToArray();
            // The last row is compared, and there is no caption, so the row index equals the data
            // index.
            int t = 29;

            Near((high[t] + low[t] + close[t]) / 3, Column(F.TA_TYPPRICE(Range(high), Range(low), Range(close)))[t]);
            Near((high[t] + low[t] + 2 * close[t]) / 4, Column(F.TA_WCLPRICE(Range(high), Range(low), Range(close)))[t]);
            Near(high[t] + low[t], Column(F.TA_ADD(Range(high), Range(low)))[t]);
            Near(Math.Acos(0.5), Column(F.TA_ACOS(Range(0.5)))[0]);

            // The accumulation/distribution line is a running total, so the last row holds the sum
            // over all 30 bars.
            double ad = Enumerable.Range(0, 30).Sum(i => ((close[i] - low[i]) - (high[i] - close[i])) / (high[i] - low[i]) * volume[i]);
            Near(ad, Column(F.TA_AD(Range(high), Range(low), Range(close), Range(volume)))[t]);

            double[] window = close.Skip(t - 4).ToArray();
            // Population variance as mean of squares minus square of mean; the looser tolerance
            // covers the rounding this form loses.
            Near(window.Select(v => v * v).Average() - Math.Pow(window.Average(), 2), Column(F.TA_VAR(Range(close), 5.0))[t], 1e-6);

            // No period is passed, so this 14-bar window relies on the function's default period.
            double hh = high.Skip(t - 13).Max(), ll = low.Skip(t - 13).Min();
            Near(-100 * (hh - close[t]) / (hh - ll), Column(F.TA_WILLR(Range(high), Range(low), Range(close)))[t]);

            object[,] bands = F.TA_ACCBANDS(Range(high), Range(low), Range(close), 5.0);
            Near(close.Skip(t - 4).Average(), Column(bands, 1)[t]);
            // Column 0 is the upper band: the average over 5 bars of each high widened by 4 times
            // its relative high-low spread.
            Near(Enumerable.Range(t - 4, 5).Average(i => high[i] * (1 + 4 * (high[i] - low[i]) / (high[i] + low[i]))), Column(bands, 0)[t]);
        }

        [Fact]
        public void OscillatorsFollowTheirDefinitions()
        {
            double[] high = Prices(40, 3).Select(v => v + 2).ToArray();
            double[] low = high.Select(v => v - 3).ToArray();
            double[] close = high.Select((v, i) => v - 1 - Math.Sin(i)).ToArray();
            double[] volume = high.Select((v, i) => 1000.0 + 37 * i).ToArray();

            // Ratio of summed buying pressure to summed true range over the period ending at t; it
            // reads close[i - 1], so t - period + 1 must be at least 1.
            Func<int, int, double> average = (t, period) =>
                Enumerable.Range(t - period + 1, period).Sum(i => close[i] - Math.Min(low[i], close[i - 1])) /
                Enumerable.Range(t - period + 1, period).Sum(i => Math.Max(high[i], close[i - 1]) - Math.Min(low[i], close[i - 1]));
            object[,] ultosc = F.TA_ULTOSC(Range(high), Range(low), Range(close), 7.0, 14.0, 28.0);
            Assert.Equal(28, LeadingNA(ultosc));
            // The short, middle and long ratios are weighted 4, 2 and 1, and the sum is divided by
            // 7.
            Near(100 * (4 * average(39, 7) + 2 * average(39, 14) + average(39, 28)) / 7, Column(ultosc)[39]);

            double[] ad = new double[40];
            for (int i = 0; i < 40; i++)
                ad[i] = (i > 0 ? ad[i - 1] : 0) + ((close[i] - low[i]) - (high[i] - close[i])) / (high[i] - low[i]) * volume[i];
            // The average starts with the mean of the first period values, then moves toward each
            // new value by 2/(period+1), which is 0.5 for period 3.
            Func<int, double[]> ema = period =>
            {
                double[] e = new double[40];
                e[period - 1] = ad.Take(period).Average();
                for (int i = period; i < 40; i++)
                    e[i] = e[i - 1] + 2.0 / (period + 1) * (ad[i] - e[i - 1]);
                return e;
            };
            object[,] adosc = F.TA_ADOSC(Range(high), Range(low), Range(close), Range(volume), 3.0, 10.0);
            // The 10-bar average sets the lookback, leaving 9 #N/A rows.
            Assert.Equal(9, LeadingNA(adosc));
            Near(ema(3)[39] - ema(10)[39], Column(adosc)[39], 1e-6);
        }

        [Fact]
        public void VersionIsBuiltFromTheAssemblyVersion()
        {
            Assert.EndsWith(" 2.5 Build #3508", F.TA_VERSION(null));
        }

        [Fact]
        public void ArgumentsAreReadOrRejected()
        {
            double[] x = Prices(40);
            Assert.Equal(Value, F.TA_WMA(Range(x), "abc")[0, 0]);
            Assert.Equal(Value, F.TA_WMA(Range(x), true)[0, 0]);
            // Text, booleans and a period of 1 are all refused with #VALUE!.
            Assert.Equal(Value, F.TA_WMA(Range(x), 1.0)[0, 0]);
            // A missing or empty argument falls back to the default period, which leaves 29 #N/A
            // rows out of 40.
            Assert.Equal(29, LeadingNA(F.TA_WMA(Range(x), Missing.Value)));
            Assert.Equal(29, LeadingNA(F.TA_WMA(Range(x), "")));
            Assert.Equal(2, LeadingNA(F.TA_WMA(Range(x), "3")));
            // A numeric string is read as its number and 3.9 is cut down to 3; both give period 3
            // and 2 #N/A rows.
            Assert.Equal(2, LeadingNA(F.TA_WMA(Range(x), 3.9)));
            Assert.Equal(Value, F.TA_VAR(Range(x), 5.0, "two")[0, 0]);
        }

        [Fact]
        public void RangesAreReadFromTheirFirstUnbrokenRunOfNumbers()
        {
            // Two text cells lead in, then the run 1, 2, 3, 4 ends at the null, so 6 and 7 are
            // never used.
            object[] input = { "Close", "note", 1.0, 2.0, 3.0, 4.0, null, 6.0, 7.0 };
            object[,] result = F.TA_WMA(input, 2.0);

            Assert.Equal(9, result.GetLength(0));
            // The two text rows and one lookback row for period 2 are #N/A; row 3 is the first
            // average, (2*2+1)/3.
            Assert.Equal(3, LeadingNA(result));
            Near((2 * 2.0 + 1) / 3, Column(result)[3]);
            Near((2 * 4.0 + 3) / 3, Column(result)[5]);
            Assert.All(new[] { 6, 7, 8 }, i => Assert.Equal(NA, result[i, 0]));

            // Period 5 is longer than the 4-number run, so every row is #N/A.
            Assert.Equal(9, LeadingNA(F.TA_WMA(input, 5.0)));
            // Ranges of unequal length, a range with no numbers, or number runs that do not line
            // up all give #VALUE!.
            Assert.Equal(Value, F.TA_ADD(Range(1, 2, 3), Range(1, 2))[0, 0]);
            Assert.Equal(Value, F.TA_WMA(new object[] { "a", null }, 2.0)[0, 0]);
            Assert.Equal(Value, F.TA_ADD(new object[] { 1.0, "x" }, new object[] { "y", 2.0 })[0, 0]);
        }
    }

    [Collection("Settings")]
    public class CalculationOrderTests
    {
        [Fact]
        public void BottomToTopReadsTheRowsUpwards()
        {
            double[] x = Prices(20);
            double[] expected = Column(F.TA_WMA(Range(x), 3.0));
            XLLModule.CalculationOrderTopToBottom = false;
            try
            {
                object[,] result = F.TA_WMA(Range(x.Reverse().ToArray()), 3.0);
                // When rows are read upwards, the 2 lookback #N/A rows for period 3 are at the
                // bottom of the output.
                Assert.Equal(2, result.Cast<object>().Reverse().TakeWhile(NA.Equals).Count());
                Assert.Equal(expected.Reverse(), Column(result));
            }
            finally
            {
                // The static setting is put back even when an assertion fails, so the other tests
                // still read downwards.
                XLLModule.CalculationOrderTopToBottom = true;
            }
        }
    }
}
