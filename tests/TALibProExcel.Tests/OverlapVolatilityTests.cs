/*
 * Tests the overlap and volatility functions of XLLContainer on 300 synthetic rows, each against a
 * reference computed in the test. They cover simple and exponential averages, MA type dispatch,
 * variable-period averages, Bollinger bands, midpoints, parabolic SAR, true range, ATR, NATR and
 * on-balance volume. Matches requires #N/A in exactly the first lookback rows and values within
 * tolerance after them; reference arrays hold 0 in the lookback rows, which Matches never reads.
 * OverlapVolatilityUnstableTests changes the TAPCore unstable period, so it is in the Settings
 * collection and resets the setting in finally.
 */
using System;
using System.Linq;
using TAPInternal;
using Xunit;
using static TALibProExcel.Tests.Sheet;
using F = TALibProExcel.XLLModule.XLLContainer;

namespace TALibProExcel.Tests
{
    public class OverlapVolatilityTests
    {
        private const int Rows = 300;
        private static readonly double[] Close = Prices(Rows);
        /// <summary>
        /// High and Low differ from Close by at least 0.5.
        /// </summary>
        private static readonly double[] High = Close.Select((c, i) => c + 0.5 + Math.Abs(Math.Sin(i))).ToArray();
        private static readonly double[] Low = Close.Select((c, i) => c - 0.5 - Math.Abs(Math.Cos(i))).ToArray();

        /// <summary>
        /// The leading #N/A rows are exactly lookback, and the later rows match expected.
        /// </summary>
        internal static void Matches(double[] expected, object[,] result, int lookback, int column = 0)
        {
            Assert.Equal(Rows, result.GetLength(0));
            for (int i = 0; i < Rows; i++)
                if (i < lookback)
                    Assert.Equal(NA, result[i, column]);
                else
                    Near(expected[i], (double)result[i, column]);
        }

        private static double[] Window(double[] x, int t, int period)
        {
            return x.Skip(t - period + 1).Take(period).ToArray();
        }

        private static double[] Ema(double[] x, int period)
        {
            // Seeded with the simple average of the first period rows at row period - 1; earlier
            // rows stay 0 and are never compared.
            double[] ema = new double[x.Length];
            ema[period - 1] = x.Take(period).Average();
            for (int t = period; t < x.Length; t++)
                ema[t] = ema[t - 1] + 2.0 / (period + 1) * (x[t] - ema[t - 1]);
            return ema;
        }

        private static double[] Atr(int period)
        {
            // Row 0 is 0; from row 1 the high-low span is widened to include the previous close.
            double[] range = Enumerable.Range(0, Rows).Select(t => t == 0 ? 0 : Math.Max(High[t], Close[t - 1]) - Math.Min(Low[t], Close[t - 1])).ToArray();
            double[] atr = new double[Rows];
            // The seed at row period is the mean of true ranges 1 to period, skipping row 0. Then
            // Wilder smoothing (old × (period - 1) + range) / period follows, so period 14 gives
            // lookback 14.
            atr[period] = range.Skip(1).Take(period).Average();
            for (int t = period + 1; t < Rows; t++)
                atr[t] = (atr[t - 1] * (period - 1) + range[t]) / period;
            return atr;
        }

        [Fact]
        public void SimpleAndExponentialAverages()
        {
            // A 10-row window from row 9 on.
            double[] sma = Enumerable.Range(0, Rows).Select(t => t < 9 ? 0 : Window(Close, t, 10).Average()).ToArray();
            Matches(sma, F.TA_SMA(Range(Close), 10), 9);
            Matches(Ema(Close, 10), F.TA_EMA(Range(Close), 10), 9);
            // The first EMA value is exactly the simple average of the first 10 rows.
            Near(Close.Take(10).Average(), (double)F.TA_EMA(Range(Close), 10)[9, 0]);
            // A period of 1, 0, a negative number or text gives Value in the first cell of both
            // functions.
            foreach (object period in new object[] { 1, 0, -3, "x" })
            {
                Assert.Equal(Value, F.TA_SMA(Range(Close), period)[0, 0]);
                Assert.Equal(Value, F.TA_EMA(Range(Close), period)[0, 0]);
            }
        }

        [Fact]
        public void MATypeDispatchAndVariablePeriod()
        {
            object[] x = Range(Close);
            // Listed in MA type order 0 to 8, so TA_MA with type n must equal entry n cell for
            // cell.
            object[][,] byType =
            {
                F.TA_SMA(x, 10), F.TA_EMA(x, 10), F.TA_WMA(x, 10), F.TA_DEMA(x, 10), F.TA_TEMA(x, 10),
                F.TA_TRIMA(x, 10), F.TA_KAMA(x, 10), F.TA_MAMA(x, null, null), F.TA_T3(x, 10, null),
            };
            for (int type = 0; type <= 8; type++)
            {
                object[,] ma = F.TA_MA(x, 10, type);
                for (int i = 0; i < Rows; i++)
                    Assert.Equal(byType[type][i, 0], ma[i, 0]);
            }
            // Type 9 and period 0 are rejected; period 1 returns the input unchanged.
            Assert.Equal(Value, F.TA_MA(x, 10, 9)[0, 0]);
            Assert.Equal(Value, F.TA_MA(x, 0, 0)[0, 0]);
            Assert.Equal(Close, Column(F.TA_MA(x, 1, 1)));

            // Periods run from -0.4 to 23.6, so some fall below the minimum of 4 and some above
            // the maximum of 20.
            double[] periods = Enumerable.Range(0, Rows).Select(i => (i * 7 % 25) - 0.4).ToArray();
            object[,] mavp = F.TA_MAVP(x, Range(periods), 4, 20, 1);
            // The maximum period of 20 sets the lookback at 19 rows.
            Assert.Equal(19, LeadingNA(mavp));
            for (int t = 19; t < Rows; t++)
            {
                // Each row's period is rounded and then clamped to [4, 20], so -0.4 becomes 0 and
                // then 4, and 23.6 becomes 24 and then 20. The row must equal an EMA (type 1) of
                // that period at the same row.
                int period = Math.Min(20, Math.Max(4, (int)Math.Round(periods[t])));
                Assert.Equal(F.TA_MA(x, period, 1)[t, 0], mavp[t, 0]);
            }
            // A minimum period of 1 is rejected.
            Assert.Equal(Value, F.TA_MAVP(x, Range(periods), 1, 20, 1)[0, 0]);
        }

        [Fact]
        public void BandsAndMidpoints()
        {
            // Period 20, upper multiplier 2, lower 1.5 and type 0 put the upper, middle and lower
            // band in columns 0, 1 and 2, using the population deviation.
            object[,] bands = F.TA_BBANDS(Range(Close), 20, 2, 1.5, 0);
            Func<int, double> mean = t => Window(Close, t, 20).Average();
            Func<int, double> deviation = t => Math.Sqrt(Window(Close, t, 20).Select(v => (v - mean(t)) * (v - mean(t))).Average());
            Matches(Enumerable.Range(0, Rows).Select(t => t < 19 ? 0 : mean(t) + 2 * deviation(t)).ToArray(), bands, 19, 0);
            Matches(Enumerable.Range(0, Rows).Select(t => t < 19 ? 0 : mean(t)).ToArray(), bands, 19, 1);
            Matches(Enumerable.Range(0, Rows).Select(t => t < 19 ? 0 : mean(t) - 1.5 * deviation(t)).ToArray(), bands, 19, 2);
            // Type 1 makes the middle band the EMA.
            Assert.Equal(Column(F.TA_EMA(Range(Close), 20)), Column(F.TA_BBANDS(Range(Close), 20, 2, 2, 1), 1));
            Assert.Equal(Value, F.TA_BBANDS(Range(Close), 1, 2, 2, 0)[0, 0]);
            // MAMA's lookback ignores the period, but the deviation still needs a whole period.
            object[,] mamaBands = F.TA_BBANDS(Range(Close), 40, 2, 2, 7);
            // The 40-row deviation window sets the lookback at 39.
            Assert.Equal(39, LeadingNA(mamaBands));
            Assert.DoesNotContain(Column(mamaBands, 2).Skip(39), double.IsNaN);

            // MIDPRICE is the mean of the highest high and lowest low over 10 rows; MIDPOINT does
            // the same on one series.
            Matches(Enumerable.Range(0, Rows).Select(t => t < 9 ? 0 : (Window(High, t, 10).Max() + Window(Low, t, 10).Min()) / 2).ToArray(),
                F.TA_MIDPRICE(Range(High), Range(Low), 10), 9);
            Matches(Enumerable.Range(0, Rows).Select(t => t < 9 ? 0 : (Window(Close, t, 10).Max() + Window(Close, t, 10).Min()) / 2).ToArray(),
                F.TA_MIDPOINT(Range(Close), 10), 9);
            Assert.Equal(Value, F.TA_MIDPOINT(Range(Close), 1)[0, 0]);
        }

        [Fact]
        public void ParabolicStopAndReverse()
        {
            // Long from row 1 (the high rose more than the low fell) at the first low; new highs
            // raise the factor by 0.02; row 4 reaches the stop and reverses to the long's highest high.
            object[] high = Range(10, 11, 12, 12.5, 10, 9.5, 9), low = Range(9, 9.5, 10.5, 11, 9, 8, 7.5);
            // Row 2's 9 + 0.02 × (11 - 9) = 9.04 is held at the lower of the two previous lows, 9.
            // Row 3 is 9 + 0.04 × (12 - 9) = 9.12. Row 4's low of 9 crosses it, so the stop flips
            // to 12.5, and row 6 is 12.5 + 0.04 × (8 - 12.5) = 12.32.
            double[] sar = { double.NaN, 9, 9, 9.12, 12.5, 12.5, 12.32 };
            Assert.Equal(1, LeadingNA(F.TA_SAR(high, low, null, null)));
            for (int t = 1; t < sar.Length; t++)
            {
                Near(sar[t], Column(F.TA_SAR(high, low, null, null))[t]);
                // SAREXT reports short positions as negatives, so rows from 4 on are compared with
                // -sar.
                Near(t < 4 ? sar[t] : -sar[t], Column(F.TA_SAREXT(high, low, null, null, null, null, null, null, null, null))[t]);
            }
            // A second argument of 0.1 adds 10% at the reversal: 12.5 × 1.1 = 13.75, negative as a
            // short.
            Near(-13.75, Column(F.TA_SAREXT(high, low, 0, 0.1, null, null, null, null, null, null))[4]);
            // With 0.02 and 0.1 as the third and fourth arguments, row 2's new high raises the
            // factor to 0.12, so row 3 is 9 + 0.12 × (12 - 9) = 9.36.
            Near(9.36, Column(F.TA_SAREXT(high, low, 0, 0, 0.02, 0.1, null, null, null, null))[3]);
            // A positive first argument of 8.5 starts long at that value.
            Near(8.5, Column(F.TA_SAREXT(high, low, 8.5, null, null, null, null, null, null, null))[1]);
            Near(-20, Column(F.TA_SAREXT(high, low, -20, null, null, null, null, null, null, null))[1]);
            // -20 starts short at 20; row 2 is 20 + 0.02 × (9.5 - 20) = 19.79, reported as a
            // negative.
            Near(-19.79, Column(F.TA_SAREXT(high, low, -20, null, null, null, null, null, null, null))[2]);
            // The low falling more than the high rose starts short, at the first high; row 1's
            // high goes through it and reverses to long at the short's lowest low.
            object[] shortHigh = Range(50.2028, 50.4805, 50.4612, 50.70, 50.90), shortLow = Range(49.9922, 49.6311, 49.4091, 50.00, 50.30);
            Near(49.6311, Column(F.TA_SAR(shortHigh, shortLow, null, null))[1]);
            Near(49.6311, Column(F.TA_SAREXT(shortHigh, shortLow, null, null, null, null, null, null, null, null))[1]);
            // A negative factor gives Value from either function.
            Assert.Equal(Value, F.TA_SAR(high, low, -0.02, null)[0, 0]);
            Assert.Equal(Value, F.TA_SAREXT(high, low, null, null, null, null, null, null, null, -0.2)[0, 0]);
        }

        [Fact]
        public void TrueRangeAndAverageTrueRange()
        {
            object[] h = Range(High), l = Range(Low), c = Range(Close);
            // Row 0 has no previous close, so TRANGE starts at row 1.
            Matches(Enumerable.Range(0, Rows).Select(t => t == 0 ? 0 : Math.Max(High[t], Close[t - 1]) - Math.Min(Low[t], Close[t - 1])).ToArray(),
                F.TA_TRANGE(h, l, c), 1);
            double[] atr = Atr(14);
            Matches(atr, F.TA_ATR(h, l, c, 14), 14);
            // NATR is ATR as a percentage of the same row's close.
            Matches(atr.Select((a, t) => 100 * a / Close[t]).ToArray(), F.TA_NATR(h, l, c, 14), 14);
            Assert.Equal(Value, F.TA_ATR(h, l, c, 0)[0, 0]);
            Assert.Equal(Value, F.TA_NATR(h, l, c, -1)[0, 0]);
        }

        [Fact]
        public void OnBalanceVolume()
        {
            // Volumes range from 1000 to 1499.
            double[] volume = Enumerable.Range(0, Rows).Select(i => 1000.0 + i * 37 % 500).ToArray();
            double[] expected = new double[Rows];
            // OBV starts at the first row's volume, then adds or subtracts each later volume as
            // the close rises or falls, and keeps it unchanged when the close is flat.
            expected[0] = volume[0];
            for (int t = 1; t < Rows; t++)
                expected[t] = expected[t - 1] + (Close[t] > Close[t - 1] ? volume[t] : Close[t] < Close[t - 1] ? -volume[t] : 0);
            Matches(expected, F.TA_OBV(Range(Close), Range(volume)), 0);
        }
    }

    [Collection("Settings")]
    public class OverlapVolatilityUnstableTests
    {
        [Fact]
        public void UnstablePeriodDelaysOnlyTheFirstValue()
        {
            // Close is the same Prices(300) series, with high and low offset by 1 from it.
            object[] h = Range(Prices(300).Select(v => v + 1).ToArray()), l = Range(Prices(300).Select(v => v - 1).ToArray()), c = Range(Prices(300));
            object[,] ema = F.TA_EMA(c, 10), atr = F.TA_ATR(h, l, c, 14);
            try
            {
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Fixed;
                TAPCore.UnstablePeriodFixedValue = 25;
                object[,] ema25 = F.TA_EMA(c, 10), atr25 = F.TA_ATR(h, l, c, 14);
                // The first value moves from row 9 to row 34 for EMA and from row 14 to row 39 for
                // ATR.
                Assert.Equal(9 + 25, LeadingNA(ema25));
                Assert.Equal(14 + 25, LeadingNA(atr25));
                for (int i = 9 + 25; i < 300; i++)
                    Assert.Equal(ema[i, 0], ema25[i, 0]);
                for (int i = 14 + 25; i < 300; i++)
                    Assert.Equal(atr[i, 0], atr25[i, 0]);
                // SMA and SAR keep their lookback, while TA_MA with type 1 shifts like TA_EMA.
                Assert.Equal(9, LeadingNA(F.TA_SMA(c, 10)));
                Assert.Equal(1, LeadingNA(F.TA_SAR(h, l, null, null)));
                Assert.Equal(9 + 25, LeadingNA(F.TA_MA(c, 10, 1)));
            }
            finally
            {
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Disabled;
                TAPCore.UnstablePeriodFixedValue = 100;
            }
        }
    }
}
