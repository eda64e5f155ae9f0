/*
 * Tests the momentum worksheet functions against reference series built here on 300 synthetic
 * rows. C comes from Prices, Hi and Lo are C shifted by sine and cosine offsets, Op is the
 * previous close, and Vol is a sine-shaped volume. Series, Sma, Ema, Rsi and FastK return 300-row
 * arrays with NaN before their first defined row. Check compares one result column with such an
 * array and requires #N/A in exactly the lookback rows. M, Missing.Value, is passed where an
 * argument is omitted, and the results match the default periods and types.
 */
using System;
using System.Linq;
using System.Reflection;
using TAPInternal;
using Xunit;
using static TALibProExcel.Tests.Sheet;
using F = TALibProExcel.XLLModule.XLLContainer;

namespace TALibProExcel.Tests
{
    /// <summary>
    /// Momentum worksheet functions against computations of their published definitions. In the
    /// Settings collection, as one test changes the unstable period that most of them depend on.
    /// </summary>
    [Collection("Settings")]
    public class MomentumTests
    {
        private const int N = 300;
        private static readonly double[] C = Prices(N);
        /// <summary>
        /// Hi lies at least 0.3 above C and Lo at least 0.3 below, so high never equals low and BOP
        /// never divides by zero.
        /// </summary>
        private static readonly double[] Hi = C.Select((c, i) => c + 0.3 + Math.Abs(Math.Sin(i))).ToArray();
        private static readonly double[] Lo = C.Select((c, i) => c - 0.3 - Math.Abs(Math.Cos(1.3 * i))).ToArray();
        /// <summary>
        /// The open is the previous close; row 0 uses its own close.
        /// </summary>
        private static readonly double[] Op = C.Select((c, i) => i == 0 ? c : C[i - 1]).ToArray();
        private static readonly double[] Vol = Enumerable.Range(0, N).Select(i => 1000 + 500 * Math.Sin(i / 3.0)).ToArray();
        private static readonly object M = Missing.Value;

        /// <summary>
        /// #N/A in exactly the first lookback rows of column k, then the expected values.
        /// </summary>
        private static void Check(object[,] result, int lookback, double[] expected, int k = 0)
        {
            // Every result keeps all N rows.
            Assert.Equal(N, result.GetLength(0));
            for (int t = 0; t < N; t++)
                if (t < lookback)
                    Assert.Equal(NA, result[t, k]);
                else
                    Near(expected[t], (double)result[t, k]);
        }

        private static double[] Series(Func<int, double> f, int from)
        {
            // NaN before row from, then f(t) from that row on.
            return Enumerable.Range(0, N).Select(t => t < from ? double.NaN : f(t)).ToArray();
        }

        private static double[] Sma(double[] x, int from, int p)
        {
            // Average of the p rows that end at t. The first defined row is from + p - 1, so
            // Sma(tp, 0, 20) starts at row 19.
            return Series(t => Enumerable.Range(t - p + 1, p).Average(i => x[i]), from + p - 1);
        }

        private static double[] Ema(double[] x, int from, int p, double k = 0)
        {
            double[] r = Series(t => double.NaN, 0);
            // Seeded with the simple average of rows from to from + p - 1, placed at the last of
            // those rows.
            r[from + p - 1] = Enumerable.Range(from, p).Average(i => x[i]);
            for (int t = from + p; t < N; t++)
                r[t] = r[t - 1] + (k == 0 ? 2.0 / (p + 1) : k) * (x[t] - r[t - 1]);
            return r;
        }

        private static double[] Diff(double[] a, double[] b)
        {
            return a.Select((v, t) => v - b[t]).ToArray();
        }

        /// <summary>
        /// Wilder's RSI: average rise and fall of the first p rows, then each row weighs 1/p.
        /// </summary>
        private static double[] Rsi(double[] x, int p)
        {
            double[] r = Series(t => double.NaN, 0);
            double up = 0, down = 0;
            // up and down average the rises and falls of rows 1 to p. After that each row is
            // Wilder-smoothed as (old × (p - 1) + move) / p. Row p holds the first value, so p =
            // 14 gives 14 leading #N/A rows.
            for (int t = 1; t < N; t++)
            {
                double d = x[t] - x[t - 1], u = Math.Max(d, 0), v = Math.Max(-d, 0);
                if (t <= p)
                {
                    up += u / p;
                    down += v / p;
                }
                else
                {
                    up = (up * (p - 1) + u) / p;
                    down = (down * (p - 1) + v) / p;
                }
                if (t >= p)
                    r[t] = 100 * up / (up + down);
            }
            return r;
        }

        private static double[] FastK(double[] h, double[] l, double[] c, int from, int p)
        {
            return Series(t =>
            {
                // Highest high and lowest low of the p rows that end at t; a flat window gives 0
                // instead of dividing by zero.
                double hh = Enumerable.Range(t - p + 1, p).Max(i => h[i]), ll = Enumerable.Range(t - p + 1, p).Min(i => l[i]);
                return hh == ll ? 0 : 100 * (c[t] - ll) / (hh - ll);
            }, from + p - 1);
        }

        [Fact]
        public void Oscillators()
        {
            object[] c = Range(C), h = Range(Hi), l = Range(Lo), o = Range(Op), v = Range(Vol);
            // The omitted period gives 14 leading #N/A rows.
            Check(F.TA_RSI(c, M), 14, Rsi(C, 14));
            // Sum of the rises (sign 1) or the falls (sign -1) over the 14 rows that end at t.
            Func<int, int, double> moves = (t, sign) => Enumerable.Range(t - 13, 14).Sum(i => Math.Max(sign * (C[i] - C[i - 1]), 0));
            Check(F.TA_CMO(c, 14.0), 14, Series(t => 100 * (moves(t, 1) - moves(t, -1)) / (moves(t, 1) + moves(t, -1)), 14));
            double[] tp = C.Select((x, i) => (Hi[i] + Lo[i] + x) / 3).ToArray();
            double[] mean = Sma(tp, 0, 20);
            // CCI is the typical price's distance from its 20-row mean, divided by 0.015 times the
            // mean absolute deviation from that same mean.
            Check(F.TA_CCI(h, l, c, 20.0), 19, Series(t => (tp[t] - mean[t]) / (0.015 * Enumerable.Range(t - 19, 20).Average(i => Math.Abs(tp[i] - mean[t]))), 19));
            // Money flow sums typical price × volume over rows whose typical price rose (sign 1)
            // or fell (sign -1); rows with no change count in neither sum.
            Func<int, int, double> flow = (t, sign) => Enumerable.Range(t - 13, 14).Sum(i => sign * (tp[i] - tp[i - 1]) > 0 ? tp[i] * Vol[i] : 0);
            Check(F.TA_MFI(h, l, c, v, M), 14, Series(t => 100 * flow(t, 1) / (flow(t, 1) + flow(t, -1)), 14));
            Check(F.TA_BOP(o, h, l, c), 0, Series(t => (C[t] - Op[t]) / (Hi[t] - Lo[t]), 0));
            // Row of the extreme within rows t - 10 to t: Hi sorts descending by negation, Lo
            // ascending. OrderBy is stable, so on ties the earliest row wins.
            Func<double[], int, int> latest = (x, t) => Enumerable.Range(t - 10, 11).OrderBy(i => x == Hi ? -x[i] : x[i]).First();
            // Aroon up minus Aroon down, each 100 × (10 - rows since the extreme) / 10.
            Check(F.TA_AROONOSC(h, l, 10.0), 10, Series(t => 100.0 * ((10 - (t - latest(Hi, t))) - (10 - (t - latest(Lo, t)))) / 10, 10));
        }

        [Fact]
        public void MacdFamily()
        {
            object[] c = Range(C);
            // The fast EMA starts at row 11 and the slow one at row 25, so MACD exists from row
            // 25. The 9-row signal is seeded from rows 25 to 33 and first appears at row 33, which
            // is the lookback used for all three columns.
            double[] macd = Diff(Ema(C, 0, 12), Ema(C, 0, 26)), signal = Ema(macd, 25, 9);
            // Column 0 is MACD, column 1 the signal, and column 2 their difference.
            object[,] result = F.TA_MACD(c, M, M, M);
            Check(result, 33, macd, 0);
            Check(result, 33, signal, 1);
            Check(result, 33, Diff(macd, signal), 2);
            // With the factors 0.15 and 0.075 the MACD line exists from row 25, and a signal
            // period of 5 puts the lookback at 25 + 4 = 29.
            double[] fix = Diff(Ema(C, 0, 12, 0.15), Ema(C, 0, 26, 0.075));
            Check(F.TA_MACDFIX(c, 5.0), 29, Diff(fix, Ema(fix, 25, 5)), 2);
            double[] smaMacd = Diff(Sma(C, 0, 12), Sma(C, 0, 26)), smaSignal = Sma(smaMacd, 25, 9);
            // With every argument omitted, MACDEXT matches simple averages throughout, with the
            // same lookback of 33.
            Check(F.TA_MACDEXT(c, M, M, M, M, M, M), 33, smaSignal, 1);
            double[] slow = Sma(C, 0, 26);
            // Omitted arguments give PPO simple averages, 100 × (fast - slow) / slow; the 26-row
            // slow average sets the lookback at 25.
            Check(F.TA_PPO(c, M, M, M), 25, Series(t => 100 * (Sma(C, 0, 12)[t] - slow[t]) / slow[t], 25));
        }

        [Fact]
        public void Stochastics()
        {
            object[] h = Range(Hi), l = Range(Lo), c = Range(C);
            // Fast %K over 5 rows starts at row 4. Slow %K, its 3-row SMA, starts at row 6, and
            // slow %D, a further 3-row SMA, starts at row 8, which is the lookback of both
            // columns.
            double[] fastK = FastK(Hi, Lo, C, 0, 5), slowK = Sma(fastK, 4, 3);
            object[,] stoch = F.TA_STOCH(h, l, c, M, M, M, M, M);
            Check(stoch, 8, slowK, 0);
            Check(stoch, 8, Sma(slowK, 6, 3), 1);
            object[,] stochF = F.TA_STOCHF(h, l, c, 14.0, 3.0, M);
            // With 14 and 3, fast %K starts at row 13 and fast %D at row 15, and both columns are
            // reported from row 15.
            Check(stochF, 15, FastK(Hi, Lo, C, 0, 14), 0);
            Check(stochF, 15, Sma(FastK(Hi, Lo, C, 0, 14), 13, 3), 1);
            // STOCHRSI applies fast %K to the RSI, which serves as high, low and close. RSI starts
            // at row 14, %K over 5 rows at row 18, and %D over 3 rows at row 20.
            double[] rsi = Rsi(C, 14), rsiK = FastK(rsi, rsi, rsi, 14, 5);
            object[,] stochRsi = F.TA_STOCHRSI(c, M, M, M, M);
            Check(stochRsi, 20, rsiK, 0);
            Check(stochRsi, 20, Sma(rsiK, 18, 3), 1);
        }

        [Fact]
        public void RatesOfChange()
        {
            object[] c = Range(C);
            // The omitted period gives 10.
            Check(F.TA_MOM(c, M), 10, Series(t => C[t] - C[t - 10], 10));
            Check(F.TA_ROC(c, 7.0), 7, Series(t => (C[t] / C[t - 7] - 1) * 100, 7));
            Check(F.TA_ROCP(c, 7.0), 7, Series(t => C[t] / C[t - 7] - 1, 7));
            Check(F.TA_ROCR(c, 7.0), 7, Series(t => C[t] / C[t - 7], 7));
            Check(F.TA_ROCR100(c, 1.0), 1, Series(t => C[t] / C[t - 1] * 100, 1));
            // A triple EMA of period 5 where each stage starts 4 rows after the last, at rows 4, 8
            // and 12. TRIX also needs the previous row, so its lookback is 13.
            double[] triple = Ema(Ema(Ema(C, 0, 5), 4, 5), 8, 5);
            Check(F.TA_TRIX(c, 5.0), 13, Series(t => 100 * (triple[t] / triple[t - 1] - 1), 13));
        }

        [Fact]
        public void DirectionalMovement()
        {
            object[] h = Range(Hi), l = Range(Lo), c = Range(C);
            const int p = 14;
            // +DM counts the high's rise only when it is positive and exceeds the low's fall,
            // otherwise 0; -DM on the next line mirrors it.
            Func<int, double> plus = t => Hi[t] - Hi[t - 1] > Math.Max(Lo[t - 1] - Lo[t], 0) ? Hi[t] - Hi[t - 1] : 0;
            Func<int, double> minus = t => Lo[t - 1] - Lo[t] > Math.Max(Hi[t] - Hi[t - 1], 0) ? Lo[t - 1] - Lo[t] : 0;
            // True range widens the row's high-low span to include the previous close.
            Func<int, double> range = t => Math.Max(Hi[t], C[t - 1]) - Math.Min(Lo[t], C[t - 1]);
            // Rows 1 to p are summed at row p. After that each row drops 1/p of the running total
            // and adds its own move, so this keeps totals rather than means.
            Func<Func<int, double>, double[]> wilderSum = f =>
            {
                double[] r = Series(t => double.NaN, 0);
                r[p] = Enumerable.Range(1, p).Sum(f);
                for (int t = p + 1; t < N; t++)
                    r[t] = r[t - 1] - r[t - 1] / p + f(t);
                return r;
            };
            double[] plusDM = wilderSum(plus), minusDM = wilderSum(minus), tr = wilderSum(range);
            // +DI and -DI are the smoothed movements as percentages of the smoothed true range.
            double[] plusDI = Series(t => 100 * plusDM[t] / tr[t], p), minusDI = Series(t => 100 * minusDM[t] / tr[t], p);
            Check(F.TA_PLUS_DM(h, l, M), p, plusDM);
            Check(F.TA_MINUS_DM(h, l, M), p, minusDM);
            Check(F.TA_PLUS_DI(h, l, c, M), p, plusDI);
            Check(F.TA_MINUS_DI(h, l, c, M), p, minusDI);
            Check(F.TA_DX(h, l, c, M), p, Series(t => 100 * Math.Abs(plusDI[t] - minusDI[t]) / (plusDI[t] + minusDI[t]), p));
            // With period 1, PLUS_DM is the raw one-row value from row 1.
            Check(F.TA_PLUS_DM(h, l, 1.0), 1, Series(plus, 1));
        }

        /// <summary>
        /// Averages start from the first rows: Wilder's RSI from the mean rise and fall of the first
        /// period, an exponential average from the simple average of its first period.
        /// </summary>
        [Fact]
        public void Seeding()
        {
            object[] x = Range(10, 11, 10.5, 12, 11);
            object[,] rsi = F.TA_RSI(x, 2.0), macd = F.TA_MACD(x, 2.0, 3.0, 1.0);
            // Moves +1, -0.5, +1.5, -1. Row 2 has up 0.5 and down 0.25, giving 100 × 0.5 / 0.75.
            // Row 3 has up (0.5 + 1.5) / 2 = 1 and down 0.125, and row 4 has up 0.5 and down
            // (0.125 + 1) / 2 = 0.5625.
            double[] expectedRsi = { 100 * 0.5 / 0.75, 100 / 1.125, 100 * 0.5 / 1.0625 };
            // The fast EMA seeds at 10.5 on row 1 and the slow EMA seeds at (10 + 11 + 10.5) / 3 =
            // 10.5 on row 2, so MACD is 0. Row 3 gives 11.5 - 11.25, and row 4 applies the factors
            // 2/3 and 1/2 again.
            double[] expectedMacd = { 10.5 - 10.5, 11.5 - 11.25, 11.5 + 2.0 / 3 * (11 - 11.5) - (11.25 - 0.5 * 0.25) };
            // k = 0 checks RSI, k = 1 checks MACD column 0, and k = 2 checks the histogram, which
            // is 0 because a 1-row signal equals MACD.
            for (int t = 0; t < 5; t++)
                for (int k = 0; k < 3; k++)
                    if (t < 2)
                        Assert.Equal(NA, k == 0 ? rsi[t, 0] : macd[t, k]);
                    else
                        Near(k == 0 ? expectedRsi[t - 2] : k == 1 ? expectedMacd[t - 2] : 0, (double)(k == 0 ? rsi[t, 0] : macd[t, k == 1 ? 0 : 2]));
        }

        /// <summary>
        /// Each average of MACDEXT and STOCH follows its own MAType, with that type's lookback.
        /// </summary>
        [Fact]
        public void MATypeDispatch()
        {
            object[] c = Range(C), h = Range(Hi), l = Range(Lo);
            // lookbacks[type] is APO's lookback with fast 5 and slow 10 for that MA type, 9 for
            // the simple average. MACDEXT's 3-row signal with the default type adds 2, and its
            // MACD column equals APO's column.
            int[] lookbacks = { 9, 9, 9, 18, 27, 9, 10, 32, 54 };
            for (int type = 0; type <= 8; type++)
                Check(F.TA_MACDEXT(c, 5.0, (double)type, 10.0, (double)type, 3.0, M), lookbacks[type] + 2, Column(F.TA_APO(c, 5.0, 10.0, (double)type)));
            Assert.Equal(33 + 8, LeadingNA(F.TA_MACDEXT(c, 12.0, 4.0, 26.0, 0.0, 9.0, 2.0)));
            // Type 1 for all three averages reproduces plain MACD's histogram exactly.
            Assert.Equal(Column(F.TA_MACD(c, M, M, M), 2), Column(F.TA_MACDEXT(c, M, 1.0, M, 1.0, M, 1.0), 2));
            // With a slowK type of 1, slow %K is an EMA of fast %K seeded at row 6; slow %D stays
            // a 3-row SMA with type 0.
            double[] slowK = Ema(FastK(Hi, Lo, C, 0, 5), 4, 3);
            object[,] stoch = F.TA_STOCH(h, l, c, M, M, 1.0, M, 0.0);
            Check(stoch, 8, slowK, 0);
            Check(stoch, 8, Sma(slowK, 6, 3), 1);
        }

        [Fact]
        public void PeriodsOutOfRange()
        {
            object[] c = Range(C), h = Range(Hi), l = Range(Lo);
            // Each call has one bad argument: a period too small or too large, type 9, or text.
            // Each must return a single Value cell instead of a full column.
            var bad = new[]
            {
                F.TA_RSI(c, 1.0), F.TA_CMO(c, 1.0), F.TA_CCI(h, l, c, 1.0), F.TA_MOM(c, 0.0), F.TA_ROC(c, 100001.0),
                F.TA_MACD(c, 1.0, M, M), F.TA_MACD(c, M, M, 0.0), F.TA_MACDEXT(c, M, 9.0, M, M, M, M), F.TA_MACDFIX(c, 0.0),
                F.TA_STOCH(h, l, c, 0.0, M, M, M, M), F.TA_STOCHF(h, l, c, M, 0.0, M), F.TA_STOCHRSI(c, 1.0, M, M, M),
                F.TA_TRIX(c, 0.0), F.TA_PLUS_DI(h, l, c, 0.0), F.TA_DX(h, l, c, 1.0), F.TA_PPO(c, M, "slow", M),
            };
            foreach (object[,] result in bad)
                Assert.Equal(new[] { Value }, result.Cast<object>());
            // Values just inside the allowed range still work: MOM with period 1, STOCHF with
            // periods 1 and 1 (lookback 0), and MACD with signal 1 (lookback 25, from the slow
            // average alone).
            Assert.Equal(1, LeadingNA(F.TA_MOM(c, 1.0)));
            Assert.Equal(0, LeadingNA(F.TA_STOCHF(h, l, c, 1.0, 1.0, M)));
            Assert.Equal(25, LeadingNA(F.TA_MACD(c, M, M, 1.0)));
        }

        /// <summary>
        /// The unstable period lengthens the lookback of the functions built on exponential or
        /// Wilder smoothing only, and leaves their later values as they were.
        /// </summary>
        [Fact]
        public void UnstablePeriod()
        {
            object[] c = Range(C), h = Range(Hi), l = Range(Lo);
            // Calls whose lookback must grow by the unstable period, each with exponential or
            // Wilder smoothing in its chain.
            Func<object[,]>[] shifted = { () => F.TA_RSI(c, M), () => F.TA_MACD(c, 12.0, 26.0, 9.0), () => F.TA_DX(h, l, c, 14.0),
                () => F.TA_STOCH(h, l, c, 5.0, 3.0, 1.0, 3.0, 0.0), () => F.TA_STOCHRSI(c, 14.0, 5.0, 3.0, 0.0), () => F.TA_TRIX(c, 5.0) };
            // Calls that must keep their lookback: no or simple smoothing, STOCH with simple %K,
            // PLUS_DM with period 1, and MACDEXT with these types.
            Func<object[,]>[] same = { () => F.TA_MOM(c, 10.0), () => F.TA_CMO(c, 14.0), () => F.TA_STOCH(h, l, c, 5.0, 3.0, 0.0, 3.0, 0.0),
                () => F.TA_PLUS_DM(h, l, 1.0), () => F.TA_MACDEXT(c, 12.0, 0.0, 26.0, 2.0, 9.0, 5.0) };
            // Results computed before the setting changes, used as the baseline.
            object[][,] before = shifted.Concat(same).Select(f => f()).ToArray();
            try
            {
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Fixed;
                TAPCore.UnstablePeriodFixedValue = 20;
                for (int i = 0; i < before.Length; i++)
                {
                    object[,] after = (i < shifted.Length ? shifted[i] : same[i - shifted.Length])();
                    int extra = i < shifted.Length ? 20 : 0;
                    // The leading #N/A count grows by exactly 20 for shifted calls and stays the
                    // same for the others.
                    Assert.Equal(LeadingNA(before[i]) + extra, LeadingNA(after));
                    for (int k = 0; k < after.GetLength(1); k++)
                        Assert.Equal(Column(before[i], k).Skip(LeadingNA(after)), Column(after, k).Skip(LeadingNA(after)));
                }
            }
            finally
            {
                // Resets the setting to Disabled and the fixed value to 100, whatever they were
                // before the test.
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Disabled;
                TAPCore.UnstablePeriodFixedValue = 100;
            }
        }
    }
}
