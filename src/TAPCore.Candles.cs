using System;

namespace TAPInternal
{
    /// <summary>
    /// The rules that candlestick patterns judge candles by: a candle's body, shadows and range
    /// compared with the average of the same measure over the candles before it.
    /// </summary>
    internal static partial class TAPCore
    {
        private const int CandleAveragePeriod = 10;
        private const int CandleNearPeriod = 5;

        private sealed class Candles
        {
            private readonly double[] mOpen, mHigh, mLow, mClose;

            public Candles(double[][] x)
            {
                mOpen = x[0]; mHigh = x[1]; mLow = x[2]; mClose = x[3];
            }

            public double Open(int t) { return mOpen[t]; }
            public double High(int t) { return mHigh[t]; }
            public double Low(int t) { return mLow[t]; }
            public double Close(int t) { return mClose[t]; }
            public double Body(int t) { return Math.Abs(mClose[t] - mOpen[t]); }
            public double BodyTop(int t) { return Math.Max(mClose[t], mOpen[t]); }
            public double BodyBottom(int t) { return Math.Min(mClose[t], mOpen[t]); }
            public double Range(int t) { return mHigh[t] - mLow[t]; }
            public double UpperShadow(int t) { return mHigh[t] - BodyTop(t); }
            public double LowerShadow(int t) { return BodyBottom(t) - mLow[t]; }
            public bool White(int t) { return mClose[t] >= mOpen[t]; }
            public bool Black(int t) { return mClose[t] < mOpen[t]; }

            /// <summary>
            /// 1 for a white candle, -1 for a black one.
            /// </summary>
            public int Color(int t) { return White(t) ? 1 : -1; }

            /// <summary>
            /// The average of a measure over the period candles before candle t.
            /// </summary>
            private double Average(Func<int, double> measure, int t, int period)
            {
                double sum = 0;
                for (int i = t - period; i < t; i++)
                    sum += measure(i);
                return sum / period;
            }

            private double AverageBody(int t) { return Average(Body, t, CandleAveragePeriod); }
            private double AverageRange(int t, int period) { return Average(Range, t, period); }

            public bool LongBody(int t) { return Body(t) > AverageBody(t); }
            public bool VeryLongBody(int t) { return Body(t) > 3 * AverageBody(t); }
            public bool ShortBody(int t) { return Body(t) < AverageBody(t); }
            public bool Doji(int t) { return Body(t) <= 0.1 * AverageRange(t, CandleAveragePeriod); }

            /// <summary>
            /// A shadow of candle t (upper or lower) longer than its body.
            /// </summary>
            public bool LongShadow(double shadow, int t) { return shadow > Body(t); }
            public bool VeryLongShadow(double shadow, int t) { return shadow > 2 * Body(t); }

            /// <summary>
            /// A shadow shorter than the average shadow (the mean of upper and lower) before t.
            /// </summary>
            public bool ShortShadow(double shadow, int t)
            {
                return shadow < Average(i => (UpperShadow(i) + LowerShadow(i)) / 2, t, CandleAveragePeriod);
            }

            public bool VeryShortShadow(double shadow, int t) { return shadow < 0.1 * AverageRange(t, CandleAveragePeriod); }

            /// <summary>
            /// Distances between prices, judged against the average range before candle t.
            /// </summary>
            public bool Near(double distance, int t) { return Math.Abs(distance) <= 0.2 * AverageRange(t, CandleNearPeriod); }
            public bool Far(double distance, int t) { return Math.Abs(distance) >= 0.6 * AverageRange(t, CandleNearPeriod); }
            public bool Equal(double distance, int t) { return Math.Abs(distance) <= 0.05 * AverageRange(t, CandleNearPeriod); }

            /// <summary>
            /// The real body of candle t lies wholly above (or below) that of candle t - 1.
            /// </summary>
            public bool BodyGapUp(int t) { return BodyBottom(t) > BodyTop(t - 1); }
            public bool BodyGapDown(int t) { return BodyTop(t) < BodyBottom(t - 1); }

            /// <summary>
            /// The whole candle t, shadows included, lies above (or below) candle t - 1.
            /// </summary>
            public bool GapUp(int t) { return mLow[t] > mHigh[t - 1]; }
            public bool GapDown(int t) { return mHigh[t] < mLow[t - 1]; }

            /// <summary>
            /// The real body of candle inner lies within that of candle outer (an end may be shared).
            /// </summary>
            public bool BodyWithin(int inner, int outer) { return BodyTop(inner) <= BodyTop(outer) && BodyBottom(inner) >= BodyBottom(outer); }

            /// <summary>
            /// Candle t closes back into the body of the earlier candle first, past its close by
            /// more than the given fraction of that body.
            /// </summary>
            public bool Penetrates(int t, int first, double penetration)
            {
                return White(first) ? mClose[t] < mClose[first] - penetration * Body(first) : mClose[t] > mClose[first] + penetration * Body(first);
            }
        }

        /// <summary>
        /// Rows without a signal for a pattern of the given number of candles that judges them
        /// by the averages of the candles before the first.
        /// </summary>
        private static int CandleLookback(int candles)
        {
            return CandleAveragePeriod + candles - 1;
        }

        /// <summary>
        /// The lookback of a pattern that takes a penetration, -1 when it is negative.
        /// </summary>
        private static int CandleLookback(int candles, double penetration)
        {
            return penetration >= 0 ? CandleLookback(candles) : -1;
        }

        /// <summary>
        /// The shared path of every pattern: signal(candles, t) for each row t from the lookback
        /// on, 100 bullish, -100 bearish, 0 none, where t is the pattern's last candle.
        /// </summary>
        private static bool Pattern(int startIdx, int endIdx, int outRow, int lookback, object[,] output, ref int outBegIdx, ref int outNbElement, object[][] inputs, Func<Candles, int, int> signal)
        {
            if (lookback < 0)
                return false;
            Candles candles = new Candles(Read(startIdx, endIdx, inputs));
            int[] result = new int[endIdx - startIdx + 1];
            for (int t = lookback; t < result.Length; t++)
                result[t] = signal(candles, t);
            return Write(lookback, outRow, output, ref outBegIdx, ref outNbElement, result);
        }

        public static int CdlDojiLookback()
        {
            return CandleLookback(1);
        }

        public static bool CdlDoji(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlDojiLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Doji(t) ? 100 : 0);
        }
    }
}
