/*
 * Recognises more candlestick patterns on the same scheme. Each public pattern method pairs a
 * Lookback candle count with a lambda that Pattern calls to score candle t, and the lambda returns
 * 0 or a signed signal. The private helpers here test a marubozu, a body-gap direction, a kick
 * between opposite marubozu, a long-legged doji, and a long black candle followed by a white one
 * opening below its low. Each helper serves several patterns, and BodyGap also serves Star.
 */
using System.Linq;

namespace TAPInternal
{
    internal static partial class TAPCore
    {
        /// <summary>
        /// A long body with almost no shadows.
        /// </summary>
        private static bool Marubozu(Candles c, int t)
        {
            // Used by CdlMarubozu and, on both of its candles, by Kick.
            return c.LongBody(t) && Shaven(c, t);
        }

        /// <summary>
        /// Candle t's body gaps away from candle t - 1's body upward (direction 1) or downward (-1).
        /// </summary>
        private static bool BodyGap(Candles c, int t, int direction)
        {
            // Any direction that is not positive, including 0, asks for a downward gap. Star
            // passes a Color value here, and Tasuki and XSideGap3Methods pass a sign s.
            return direction > 0 ? c.BodyGapUp(t) : c.BodyGapDown(t);
        }

        /// <summary>
        /// Two marubozu of opposite colours with a gap between the whole candles, in the second's direction.
        /// </summary>
        private static bool Kick(Candles c, int t)
        {
            // The gap is between whole candles, not bodies, and follows candle t's colour, so a
            // white second marubozu must gap up.
            return Marubozu(c, t - 1) && Marubozu(c, t) && c.Color(t) != c.Color(t - 1) && (c.White(t) ? c.GapUp(t) : c.GapDown(t));
        }

        /// <summary>
        /// A doji with shadows longer than its body on both sides.
        /// </summary>
        private static bool LongLeggedDoji(Candles c, int t)
        {
            // Uses LongShadow rather than VeryLongShadow, with each shadow judged against candle
            // t.
            return c.Doji(t) && c.LongShadow(c.UpperShadow(t), t) && c.LongShadow(c.LowerShadow(t), t);
        }

        /// <summary>
        /// A long black candle followed by a white one that opens below its low (the neck patterns).
        /// </summary>
        private static bool BelowNeck(Candles c, int t)
        {
            // Shared first step of InNeck, OnNeck, Piercing and Thrusting, which differ only in
            // where candle t closes.
            return c.Black(t - 1) && c.LongBody(t - 1) && c.White(t) && c.Open(t) < c.Low(t - 1);
        }

        public static int CdlHomingPigeonLookback() { return CandleLookback(2); }

        public static bool CdlHomingPigeon(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The second body lies strictly inside the first: it opens below the first open and
            // closes above the first close.
            return Pattern(startIdx, endIdx, outRow, CdlHomingPigeonLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t - 1) && c.LongBody(t - 1) && c.Black(t) && c.ShortBody(t)
                    && c.Open(t) < c.Open(t - 1) && c.Close(t) > c.Close(t - 1) ? 100 : 0);
        }

        public static int CdlIdentical3CrowsLookback() { return CandleLookback(3); }

        public static bool CdlIdentical3Crows(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Each of the three candles is black with a shaven closing end, which also requires a
            // long body. Each later candle closes lower and opens Equal to the previous close,
            // judged at that previous candle.
            return Pattern(startIdx, endIdx, outRow, CdlIdentical3CrowsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Enumerable.Range(t - 2, 3).All(i => c.Black(i) && ShavenEnd(c, i, false) != 0)
                    && Enumerable.Range(t - 1, 2).All(i => c.Close(i) < c.Close(i - 1) && c.Equal(c.Open(i) - c.Close(i - 1), i - 1)) ? -100 : 0);
        }

        public static int CdlInNeckLookback() { return CandleLookback(2); }

        public static bool CdlInNeck(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candle t closes at or above the black close and Equal to it, judged at t - 1. For
            // example, a close 0.05 higher passes only if Equal accepts 0.05 for t - 1.
            return Pattern(startIdx, endIdx, outRow, CdlInNeckLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => BelowNeck(c, t) && c.Close(t) >= c.Close(t - 1) && c.Equal(c.Close(t) - c.Close(t - 1), t - 1) ? -100 : 0);
        }

        public static int CdlInvertedHammerLookback() { return CandleLookback(2); }

        public static bool CdlInvertedHammer(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Inverted hammer shape whose body gaps down from the previous body.
            return Pattern(startIdx, endIdx, outRow, CdlInvertedHammerLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => HammerShape(c, t, true) && c.BodyGapDown(t) ? 100 : 0);
        }

        public static int CdlKickingLookback() { return CandleLookback(2); }

        public static bool CdlKicking(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The signal follows the second marubozu's colour.
            return Pattern(startIdx, endIdx, outRow, CdlKickingLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Kick(c, t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlKickingByLengthLookback() { return CandleLookback(2); }

        public static bool CdlKickingByLength(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The sign comes from the marubozu with the longer body. On equal bodies, the first
            // candle, t - 1, decides.
            return Pattern(startIdx, endIdx, outRow, CdlKickingByLengthLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Kick(c, t) ? 100 * c.Color(c.Body(t) > c.Body(t - 1) ? t : t - 1) : 0);
        }

        public static int CdlLadderBottomLookback() { return CandleLookback(5); }

        public static bool CdlLadderBottom(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candles t - 4 to t - 1 are black, but only t - 3 and t - 2 must open and close below
            // their predecessors. t - 1 needs a long upper shadow. The white candle t gaps its
            // body up and closes above t - 1's high.
            return Pattern(startIdx, endIdx, outRow, CdlLadderBottomLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Enumerable.Range(t - 4, 4).All(c.Black) && Enumerable.Range(t - 3, 2).All(i => c.Open(i) < c.Open(i - 1) && c.Close(i) < c.Close(i - 1))
                    && c.LongShadow(c.UpperShadow(t - 1), t - 1) && c.White(t) && c.BodyGapUp(t) && c.Close(t) > c.High(t - 1) ? 100 : 0);
        }

        public static int CdlLongLeggedDojiLookback() { return CandleLookback(1); }

        public static bool CdlLongLeggedDoji(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Returns 100 on a match whatever the doji's colour.
            return Pattern(startIdx, endIdx, outRow, CdlLongLeggedDojiLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => LongLeggedDoji(c, t) ? 100 : 0);
        }

        public static int CdlLongLineLookback() { return CandleLookback(1); }

        public static bool CdlLongLine(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // ShortShadow is a looser bound than the very short shadows of Marubozu, and the sign
            // is the candle's colour.
            return Pattern(startIdx, endIdx, outRow, CdlLongLineLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.LongBody(t) && c.ShortShadow(c.UpperShadow(t), t) && c.ShortShadow(c.LowerShadow(t), t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlMarubozuLookback() { return CandleLookback(1); }

        public static bool CdlMarubozu(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlMarubozuLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Marubozu(c, t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlMatchingLowLookback() { return CandleLookback(2); }

        public static bool CdlMatchingLow(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Only the two closes are compared, with Equal judged at t - 1.
            return Pattern(startIdx, endIdx, outRow, CdlMatchingLowLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t - 1) && c.Black(t) && c.Equal(c.Close(t) - c.Close(t - 1), t - 1) ? 100 : 0);
        }

        /// <summary>
        /// The penetration reaches CandleLookback as well as the lambda.
        /// </summary>
        public static int CdlMatHoldLookback(double penetration) { return CandleLookback(5, penetration); }

        /// <summary>
        /// The three small candles after the gap may reach at most the penetration fraction into
        /// the first candle's body.
        /// </summary>
        public static bool CdlMatHold(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The floor is Close(t - 4) - penetration * Body(t - 4). For example, with a close of
            // 110, a body of 10 and a penetration of 0.5, each middle body bottom must stay above
            // 105. Candle t must close above the highest high of t - 3 to t - 1.
            return Pattern(startIdx, endIdx, outRow, CdlMatHoldLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t - 4) && c.LongBody(t - 4) && c.BodyGapUp(t - 3)
                    && Enumerable.Range(t - 3, 3).All(i => c.ShortBody(i) && c.BodyBottom(i) > c.Close(t - 4) - penetration * c.Body(t - 4))
                    && c.White(t) && c.Close(t) > Enumerable.Range(t - 3, 3).Max(c.High) ? 100 : 0);
        }

        public static int CdlMorningDojiStarLookback(double penetration) { return CandleLookback(3, penetration); }

        public static bool CdlMorningDojiStar(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // color -1 selects the morning form with a black first candle, which returns 100 on a
            // match.
            return Pattern(startIdx, endIdx, outRow, CdlMorningDojiStarLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => StarReversal(c, t, penetration, true, -1));
        }

        public static int CdlMorningStarLookback(double penetration) { return CandleLookback(3, penetration); }

        public static bool CdlMorningStar(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Same as the doji form, but the star only needs a short body.
            return Pattern(startIdx, endIdx, outRow, CdlMorningStarLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => StarReversal(c, t, penetration, false, -1));
        }

        public static int CdlOnNeckLookback() { return CandleLookback(2); }

        public static bool CdlOnNeck(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candle t closes Equal to the black candle's low, not its close.
            return Pattern(startIdx, endIdx, outRow, CdlOnNeckLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => BelowNeck(c, t) && c.Equal(c.Close(t) - c.Low(t - 1), t - 1) ? -100 : 0);
        }

        public static int CdlPiercingLookback() { return CandleLookback(2); }

        public static bool CdlPiercing(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Close(t - 1) + Body(t - 1) / 2 is the midpoint of the black body. With open 110,
            // close 100 and a body of 10, that is 105, so candle t must close between 105 and 110.
            return Pattern(startIdx, endIdx, outRow, CdlPiercingLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => BelowNeck(c, t) && c.Close(t) > c.Close(t - 1) + c.Body(t - 1) / 2 && c.Close(t) < c.Open(t - 1) ? 100 : 0);
        }

        public static int CdlRickshawManLookback() { return CandleLookback(1); }

        public static bool CdlRickshawMan(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // (BodyTop + BodyBottom - High - Low) / 2 is the body's midpoint minus the range's
            // midpoint, so Near on it places the body near the middle of the candle.
            return Pattern(startIdx, endIdx, outRow, CdlRickshawManLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => LongLeggedDoji(c, t) && c.Near((c.BodyTop(t) + c.BodyBottom(t) - c.High(t) - c.Low(t)) / 2, t) ? 100 : 0);
        }

        public static int CdlRiseFall3MethodsLookback() { return CandleLookback(5); }

        public static bool CdlRiseFall3Methods(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The three short middle bodies stay within the first candle's high-low range. The
            // last candle, of the same colour, closes beyond the first close in that colour's
            // direction.
            return Pattern(startIdx, endIdx, outRow, CdlRiseFall3MethodsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.LongBody(t - 4) && c.LongBody(t) && c.Color(t) == c.Color(t - 4)
                    && Enumerable.Range(t - 3, 3).All(i => c.ShortBody(i) && c.BodyTop(i) < c.High(t - 4) && c.BodyBottom(i) > c.Low(t - 4))
                    && c.Color(t) * (c.Close(t) - c.Close(t - 4)) > 0 ? 100 * c.Color(t) : 0);
        }

        public static int CdlSeperatingLinesLookback() { return CandleLookback(2); }

        public static bool CdlSeperatingLines(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The two candles have opposite colours and Equal opens. Candle t must then pass the
            // belt-hold test, which also supplies the sign.
            return Pattern(startIdx, endIdx, outRow, CdlSeperatingLinesLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Color(t) != c.Color(t - 1) && c.Equal(c.Open(t) - c.Open(t - 1), t - 1) ? ShavenEnd(c, t, true) : 0);
        }

        public static int CdlShootingStarLookback() { return CandleLookback(2); }

        public static bool CdlShootingStar(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The same shape with a downward body gap is CdlInvertedHammer, which scores 100
            // instead.
            return Pattern(startIdx, endIdx, outRow, CdlShootingStarLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => HammerShape(c, t, true) && c.BodyGapUp(t) ? -100 : 0);
        }

        public static int CdlShortLineLookback() { return CandleLookback(1); }

        public static bool CdlShortLine(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Requires short shadows, whereas CdlSpinningTop requires long ones.
            return Pattern(startIdx, endIdx, outRow, CdlShortLineLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.ShortBody(t) && c.ShortShadow(c.UpperShadow(t), t) && c.ShortShadow(c.LowerShadow(t), t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlSpinningTopLookback() { return CandleLookback(1); }

        public static bool CdlSpinningTop(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Long shadows on both sides of a short body, with the sign from the candle's colour.
            return Pattern(startIdx, endIdx, outRow, CdlSpinningTopLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.ShortBody(t) && c.LongShadow(c.UpperShadow(t), t) && c.LongShadow(c.LowerShadow(t), t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlStalledPatternLookback() { return CandleLookback(3); }

        public static bool CdlStalledPattern(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The second candle opens inside the first body, above its open and at or below its
            // close, and closes higher. The short third candle opens Near the second close, judged
            // at t - 1.
            return Pattern(startIdx, endIdx, outRow, CdlStalledPatternLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Enumerable.Range(t - 2, 3).All(c.White) && c.LongBody(t - 2) && c.LongBody(t - 1) && c.ShortBody(t)
                    && c.Open(t - 1) > c.Open(t - 2) && c.Open(t - 1) <= c.Close(t - 2) && c.Close(t - 1) > c.Close(t - 2)
                    && c.Near(c.Open(t) - c.Close(t - 1), t - 1) ? -100 : 0);
        }

        public static int CdlStickSandwhichLookback() { return CandleLookback(3); }

        public static bool CdlStickSandwhich(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The middle white candle opens above the first close, and the last black candle
            // closes Equal to the first close, judged at t - 2.
            return Pattern(startIdx, endIdx, outRow, CdlStickSandwhichLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t - 2) && c.White(t - 1) && c.Black(t) && c.Open(t - 1) > c.Close(t - 2)
                    && c.Equal(c.Close(t) - c.Close(t - 2), t - 2) ? 100 : 0);
        }

        public static int CdlTakuriLookback() { return CandleLookback(1); }

        public static bool CdlTakuri(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Like the dragonfly doji, except the lower shadow must be very long rather than
            // merely not very short.
            return Pattern(startIdx, endIdx, outRow, CdlTakuriLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Doji(t) && c.VeryShortShadow(c.UpperShadow(t), t) && c.VeryLongShadow(c.LowerShadow(t), t) ? 100 : 0);
        }

        public static int CdlTasukiGapLookback() { return CandleLookback(3); }

        /// <summary>
        /// A candle whose body gaps in the trend's direction, then one of the other colour that
        /// opens within its body and closes into the gap without closing it.
        /// </summary>
        public static bool CdlTasukiGap(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlTasukiGapLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) =>
                {
                    // s is the gapping candle's colour, so one test covers the upward (s = 1) and
                    // downward gap.
                    int s = c.Color(t - 1);
                    // Candle t opens strictly inside t - 1's body. It closes beyond t - 1's open
                    // but stops short of t - 2's body edge facing the gap, so part of the gap
                    // stays open. The bodies of t - 1 and t must be Near in size.
                    return BodyGap(c, t - 1, s) && c.Color(t) == -s && c.Open(t) > c.BodyBottom(t - 1) && c.Open(t) < c.BodyTop(t - 1)
                        && s * (c.Open(t - 1) - c.Close(t)) > 0 && s * (c.Close(t) - (s > 0 ? c.BodyTop(t - 2) : c.BodyBottom(t - 2))) > 0
                        && c.Near(c.Body(t) - c.Body(t - 1), t - 1) ? 100 * s : 0;
                });
        }

        public static int CdlThrustingLookback() { return CandleLookback(2); }

        public static bool CdlThrusting(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candle t closes above the black close but not Equal to it, and at most at the black
            // body's midpoint. A close above the midpoint is Piercing instead.
            return Pattern(startIdx, endIdx, outRow, CdlThrustingLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => BelowNeck(c, t) && c.Close(t) > c.Close(t - 1) && !c.Equal(c.Close(t) - c.Close(t - 1), t - 1)
                    && c.Close(t) <= c.Close(t - 1) + c.Body(t - 1) / 2 ? -100 : 0);
        }

        public static int CdlTristarLookback() { return CandleLookback(3); }

        public static bool CdlTristar(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // All three candles must be doji. A middle body gapping up and then down gives -100,
            // and down and then up gives 100.
            return Pattern(startIdx, endIdx, outRow, CdlTristarLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => !Enumerable.Range(t - 2, 3).All(c.Doji) ? 0
                    : c.BodyGapUp(t - 1) && c.BodyGapDown(t) ? -100 : c.BodyGapDown(t - 1) && c.BodyGapUp(t) ? 100 : 0);
        }

        public static int CdlUnique3RiverLookback() { return CandleLookback(3); }

        public static bool CdlUnique3River(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The second black candle opens at or below the first open, closes above the first
            // close and makes a lower low. The short white third candle opens above that low and
            // closes below the second close.
            return Pattern(startIdx, endIdx, outRow, CdlUnique3RiverLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t - 2) && c.LongBody(t - 2) && c.Black(t - 1) && c.Open(t - 1) <= c.Open(t - 2) && c.Close(t - 1) > c.Close(t - 2)
                    && c.Low(t - 1) < c.Low(t - 2) && c.White(t) && c.ShortBody(t) && c.Close(t) < c.Close(t - 1) && c.Open(t) > c.Low(t - 1) ? 100 : 0);
        }

        public static int CdlUpsideGap2CrowsLookback() { return CandleLookback(3); }

        public static bool CdlUpsideGap2Crows(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The short second black candle gaps its body up. The third opens above it, closes
            // below it, and stays above the white close.
            return Pattern(startIdx, endIdx, outRow, CdlUpsideGap2CrowsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t - 2) && c.LongBody(t - 2) && c.Black(t - 1) && c.ShortBody(t - 1) && c.BodyGapUp(t - 1)
                    && c.Black(t) && c.Open(t) > c.Open(t - 1) && c.Close(t) < c.Close(t - 1) && c.Close(t) > c.Close(t - 2) ? -100 : 0);
        }

        public static int CdlXSideGap3MethodsLookback() { return CandleLookback(3); }

        /// <summary>
        /// Two candles of one colour with a body gap between them, then one of the other colour
        /// that opens within the second body and closes within the first, filling the gap.
        /// </summary>
        public static bool CdlXSideGap3Methods(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlXSideGap3MethodsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) =>
                {
                    // s is the first candle's colour, and the second candle must match it and gap
                    // its body in direction s.
                    int s = c.Color(t - 2);
                    // Closing strictly inside t - 2's body closes the gap. For example, with s =
                    // 1, t - 2's body at 100 to 105 and t - 1's body at 107 to 110, a candle t
                    // opening at 108 and closing at 103 gives 100.
                    return c.Color(t - 1) == s && BodyGap(c, t - 1, s) && c.Color(t) == -s
                        && c.Open(t) > c.BodyBottom(t - 1) && c.Open(t) < c.BodyTop(t - 1)
                        && c.Close(t) > c.BodyBottom(t - 2) && c.Close(t) < c.BodyTop(t - 2) ? 100 * s : 0;
                });
        }
    }
}
