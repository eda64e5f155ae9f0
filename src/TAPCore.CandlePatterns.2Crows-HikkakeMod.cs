/*
 * Recognises candlestick patterns. Each public pattern method hands Pattern its index range,
 * output row, the candle count from its companion Lookback method, and a lambda (c, t). The lambda
 * scores candle t against the candles before it and returns 0 for no match or a signed signal,
 * mostly 100 or -100. The private helpers are shared tests on a Candles view: body and shadow
 * shapes, gaps, colours and runs of lines. Several lambdas take a sign s from a candle's Color and
 * multiply price differences by it, so one test covers both the rising and the falling form.
 * Hikkake can also return 200 or -200 when a setup is confirmed.
 */
using System;
using System.Linq;

namespace TAPInternal
{
    internal static partial class TAPCore
    {
        /// <summary>
        /// Candle t opens within the real body of candle t - 1.
        /// </summary>
        private static bool OpensInBody(Candles c, int t)
        {
            // Both bounds are inclusive, so an open equal to an edge of the previous body counts
            // as inside it.
            return c.Open(t) >= c.BodyBottom(t - 1) && c.Open(t) <= c.BodyTop(t - 1);
        }

        /// <summary>
        /// Candle t's high and low both lie above (direction 1) or below (-1) those of t - 1.
        /// </summary>
        private static bool Moves(Candles c, int t, int direction)
        {
            // Multiplying by direction reverses both strict comparisons for -1. For example, highs
            // 10 then 11 and lows 8 then 9 pass for 1 and fail for -1, and a direction of 0 never
            // passes.
            return direction * (c.High(t) - c.High(t - 1)) > 0 && direction * (c.Low(t) - c.Low(t - 1)) > 0;
        }

        /// <summary>
        /// Both comparisons are strict, so a candle sharing the previous high or low is not an
        /// inside bar.
        /// </summary>
        private static bool InsideBar(Candles c, int t)
        {
            return c.High(t) < c.High(t - 1) && c.Low(t) > c.Low(t - 1);
        }

        /// <summary>
        /// Both shadows must be very short, each measured by VeryShortShadow against candle t
        /// itself.
        /// </summary>
        private static bool Shaven(Candles c, int t)
        {
            return c.VeryShortShadow(c.UpperShadow(t), t) && c.VeryShortShadow(c.LowerShadow(t), t);
        }

        /// <summary>
        /// A star: the body of candle t lies beyond that of t - 1, in the direction of t - 1's colour.
        /// </summary>
        private static bool Star(Candles c, int t)
        {
            // The colour is used as the gap direction: a positive colour asks for an upward body
            // gap, and any other value asks for a downward one.
            return BodyGap(c, t, c.Color(t - 1));
        }

        /// <summary>
        /// A long candle without a shadow at its opening (or closing) end, signalled by its colour.
        /// </summary>
        private static int ShavenEnd(Candles c, int t, bool opening)
        {
            // White(t) == opening picks the shadow at the requested end. With opening true, a
            // white candle tests its lower shadow and a black one its upper shadow. With opening
            // false, it is the other way round.
            return c.LongBody(t) && c.VeryShortShadow(c.White(t) == opening ? c.LowerShadow(t) : c.UpperShadow(t), t) ? 100 * c.Color(t) : 0;
        }

        /// <summary>
        /// The three candles up to t share a colour and each later one closes further in its
        /// direction; when inBody, each later one also opens within the body before it.
        /// </summary>
        private static bool ThreeLines(Candles c, int t, bool inBody)
        {
            // The loop runs i = t - 1 and i = t, so candles t - 2, t - 1 and t are compared
            // pairwise. The sign test makes a white line close higher and a black one lower, and
            // an equal close fails. Because && binds tighter than ||, OpensInBody is only checked
            // when inBody is true.
            for (int i = t - 1; i <= t; i++)
                if (c.Color(i) != c.Color(i - 1) || c.Color(i) * (c.Close(i) - c.Close(i - 1)) <= 0 || inBody && !OpensInBody(c, i))
                    return false;
            return true;
        }

        /// <summary>
        /// Three white soldiers or three black crows: long strong lines closing near their extremes.
        /// </summary>
        private static int ThreeStrong(Candles c, int t)
        {
            // The run must pass, and each of t - 2, t - 1 and t must also pass ShavenEnd with
            // opening false, which requires a long body too. The sign comes from candle t.
            return ThreeLines(c, t, true) && Enumerable.Range(t - 2, 3).All(i => ShavenEnd(c, i, false) != 0) ? 100 * c.Color(t) : 0;
        }

        private static int Engulfing(Candles c, int t)
        {
            // Pairing BodyWithin with a strictly larger Body(t) means bodies of equal size never
            // engulf. The signal follows candle t's colour.
            return c.Color(t) != c.Color(t - 1) && c.BodyWithin(t - 1, t) && c.Body(t) > c.Body(t - 1) ? 100 * c.Color(t) : 0;
        }

        private static int Harami(Candles c, int t, bool cross)
        {
            // The signal opposes the long first candle. If Color(t - 1) is 1, a match gives -100.
            // With cross set, the second candle must be a doji instead of having a short body.
            return c.LongBody(t - 1) && (cross ? c.Doji(t) : c.ShortBody(t)) && c.BodyWithin(t, t - 1) ? -100 * c.Color(t - 1) : 0;
        }

        /// <summary>
        /// A long candle of the given colour (1 white: evening star, -1 black: morning star), a
        /// star (a doji one if doji) beyond it, then a candle of the other colour closing into the
        /// first body by the penetration; the signal is against the first candle's colour.
        /// </summary>
        private static int StarReversal(Candles c, int t, double penetration, bool doji, int color)
        {
            // With color 1 a match returns -100, and with -1 it returns 100. The checks
            // short-circuit from left to right, so candle t is only read once t - 2 and the star
            // have matched.
            return c.Color(t - 2) == color && c.LongBody(t - 2) && Star(c, t - 1) && (doji ? c.Doji(t - 1) : c.ShortBody(t - 1))
                && c.Color(t) == -color && c.Penetrates(t, t - 2, penetration) ? -100 * color : 0;
        }

        /// <summary>
        /// A short body with a very long lower shadow and almost no upper one, or, inverted, the
        /// other way round.
        /// </summary>
        private static bool HammerShape(Candles c, int t, bool inverted)
        {
            // Chooses which shadow must be very long and which very short, so one test serves the
            // hammer and hanging man (not inverted) and the inverted hammer and shooting star
            // (inverted).
            double longShadow = inverted ? c.UpperShadow(t) : c.LowerShadow(t), shortShadow = inverted ? c.LowerShadow(t) : c.UpperShadow(t);
            return c.ShortBody(t) && c.VeryLongShadow(longShadow, t) && c.VeryShortShadow(shortShadow, t);
        }

        /// <summary>
        /// Hikkake signals from a setup whose last candle is u: the setup's 100 or -100 on u, twice
        /// that on the first candle of the next three that closes beyond the inside candle u - 1
        /// (above its high after a bullish setup, below its low after a bearish one). A later
        /// setup replaces an earlier one.
        /// </summary>
        private static int Hikkake(Candles c, int t, int lookback, Func<Candles, int, int> setup)
        {
            // u walks back from t over at most four candles and never goes below lookback, so a
            // setup can still be confirmed up to three candles after it formed.
            for (int u = t; u >= Math.Max(lookback, t - 3); u--)
            {
                // The first nonzero setup found from the newest end decides the result, because
                // every path below returns. Older setups are never examined.
                int signal = setup(c, u);
                if (signal == 0)
                    continue;
                // Looks for the first close beyond the inside candle u - 1, and only a first break
                // falling exactly on t reports the doubled signal. For example, a bullish setup at
                // u = t - 2 with High(u - 1) = 10 and closes of 9 then 11 breaks at t and gives
                // 200. With closes of 11 then 12 it broke at t - 1, so t gets 0.
                for (int i = u + 1; i <= t; i++)
                    if (signal > 0 ? c.Close(i) > c.High(u - 1) : c.Close(i) < c.Low(u - 1))
                        return i == t ? 2 * signal : 0;
                // With no break yet, the setup is reported only on its own candle, and later
                // candles get 0.
                return u == t ? signal : 0;
            }
            return 0;
        }

        /// <summary>
        /// The count handed to CandleLookback matches how far back the lambda reads. Cdl2Crows
        /// reads back to t - 2, so it uses three candles.
        /// </summary>
        public static int Cdl2CrowsLookback() { return CandleLookback(3); }

        public static bool Cdl2Crows(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Matches a long white candle, then a black one whose body gaps up, then a black one
            // that opens inside the second body and closes between the first candle's open and
            // close.
            return Pattern(startIdx, endIdx, outRow, Cdl2CrowsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t - 2) && c.LongBody(t - 2) && c.Black(t - 1) && c.BodyGapUp(t - 1) && c.Black(t)
                    && OpensInBody(c, t) && c.Close(t) > c.Open(t - 2) && c.Close(t) < c.Close(t - 2) ? -100 : 0);
        }

        public static int Cdl3BlackCrowsLookback() { return CandleLookback(3); }

        public static bool Cdl3BlackCrows(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Black(t) selects the crows from ThreeStrong, so a matching white run returns 0 here.
            return Pattern(startIdx, endIdx, outRow, Cdl3BlackCrowsLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t) ? ThreeStrong(c, t) : 0);
        }

        public static int Cdl3InsideLookback() { return CandleLookback(3); }

        public static bool Cdl3Inside(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Harami is scored on t - 1, so the harami is formed by candles t - 2 and t - 1.
            // Candle t must carry the harami's sign in its colour and in its close against Open(t
            // - 2). For example, h = 100 needs a white candle t closing above that open.
            return Pattern(startIdx, endIdx, outRow, Cdl3InsideLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => { int h = Harami(c, t - 1, false); return h * (c.Close(t) - c.Open(t - 2)) > 0 && h * c.Color(t) > 0 ? h : 0; });
        }

        public static int Cdl3LineStrikeLookback() { return CandleLookback(4); }

        public static bool Cdl3LineStrike(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, Cdl3LineStrikeLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) =>
                {
                    // s is the colour of the run t - 3 to t - 1.
                    int s = c.Color(t - 1);
                    // The fourth candle, of colour -s, opens beyond the run's last close and
                    // closes beyond the first candle's open, wiping out the run. For s = 1 this
                    // means opening above Close(t - 1) and closing below Open(t - 3), which gives
                    // 100.
                    return ThreeLines(c, t - 1, false) && c.Color(t) == -s && s * (c.Open(t) - c.Close(t - 1)) > 0
                        && s * (c.Open(t - 3) - c.Close(t)) > 0 ? 100 * s : 0;
                });
        }

        public static int Cdl3OutsideLookback() { return CandleLookback(3); }

        public static bool Cdl3Outside(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Engulfing is scored on t - 1, and candle t confirms it with a matching colour sign
            // and a close beyond the engulfing close.
            return Pattern(startIdx, endIdx, outRow, Cdl3OutsideLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => { int e = Engulfing(c, t - 1); return e * (c.Close(t) - c.Close(t - 1)) > 0 && e * c.Color(t) > 0 ? e : 0; });
        }

        public static int Cdl3StarsInSouthLookback() { return CandleLookback(3); }

        public static bool Cdl3StarsInSouth(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // All three candles are black. The second is smaller, opens above the first close and
            // has a higher low. The third is short and shaven and sits within the second's range,
            // with an equal high or low allowed.
            return Pattern(startIdx, endIdx, outRow, Cdl3StarsInSouthLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Black(t - 2) && c.Black(t - 1) && c.Black(t) && c.LongBody(t - 2) && c.LongShadow(c.LowerShadow(t - 2), t - 2)
                    && c.Body(t - 1) < c.Body(t - 2) && c.Open(t - 1) > c.Close(t - 2) && c.Low(t - 1) > c.Low(t - 2)
                    && c.ShortBody(t) && Shaven(c, t) && c.High(t) <= c.High(t - 1) && c.Low(t) >= c.Low(t - 1) ? 100 : 0);
        }

        public static int Cdl3WhiteSoldiersLookback() { return CandleLookback(3); }

        public static bool Cdl3WhiteSoldiers(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Mirrors Cdl3BlackCrows by selecting white runs from ThreeStrong.
            return Pattern(startIdx, endIdx, outRow, Cdl3WhiteSoldiersLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t) ? ThreeStrong(c, t) : 0);
        }

        /// <summary>
        /// The penetration is passed to CandleLookback as well as to the lambda.
        /// </summary>
        public static int CdlAbandonedBabyLookback(double penetration) { return CandleLookback(3, penetration); }

        public static bool CdlAbandonedBaby(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The doji gaps from the first candle in that candle's colour direction, and candle t
            // gaps back. Both are gaps between whole candles, not bodies. The signal opposes the
            // first candle.
            return Pattern(startIdx, endIdx, outRow, CdlAbandonedBabyLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.LongBody(t - 2) && c.Doji(t - 1) && c.Color(t) != c.Color(t - 2)
                    && (c.White(t - 2) ? c.GapUp(t - 1) && c.GapDown(t) : c.GapDown(t - 1) && c.GapUp(t))
                    && c.Penetrates(t, t - 2, penetration) ? -100 * c.Color(t - 2) : 0);
        }

        public static int CdlAdvanceBlockLookback() { return CandleLookback(3); }

        public static bool CdlAdvanceBlock(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Any one of three weakening signs is enough after a long first body: bodies shrinking
            // step by step, or a long upper shadow on t - 1 or t.
            return Pattern(startIdx, endIdx, outRow, CdlAdvanceBlockLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t) && ThreeLines(c, t, true) && c.LongBody(t - 2)
                    && (c.Body(t) < c.Body(t - 1) && c.Body(t - 1) < c.Body(t - 2)
                        || c.LongShadow(c.UpperShadow(t - 1), t - 1) || c.LongShadow(c.UpperShadow(t), t)) ? -100 : 0);
        }

        public static int CdlBeltHoldLookback() { return CandleLookback(1); }

        public static bool CdlBeltHold(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // With opening true, the shadow at the open end must be very short. For example, a
            // long white candle with almost no lower shadow gives 100.
            return Pattern(startIdx, endIdx, outRow, CdlBeltHoldLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => ShavenEnd(c, t, true));
        }

        public static int CdlBreakawayLookback() { return CandleLookback(5); }

        public static bool CdlBreakaway(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlBreakawayLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) =>
                {
                    // s is the first candle's colour, and each test multiplied by s reads in that
                    // colour's direction.
                    int s = c.Color(t - 4);
                    // The second candle has colour s and gaps its body from the first. The third
                    // and fourth move in direction s, and the fourth has colour s. The last
                    // candle, of colour -s, closes between the first candle's close and the second
                    // candle's open. The signal is -100 * s.
                    return c.LongBody(t - 4) && c.Color(t - 3) == s && (s > 0 ? c.BodyGapUp(t - 3) : c.BodyGapDown(t - 3))
                        && Moves(c, t - 2, s) && Moves(c, t - 1, s) && c.Color(t - 1) == s && c.Color(t) == -s
                        && s * (c.Close(t) - c.Close(t - 4)) > 0 && s * (c.Open(t - 3) - c.Close(t)) > 0 ? -100 * s : 0;
                });
        }

        public static int CdlClosingMarubozuLookback() { return CandleLookback(1); }

        public static bool CdlClosingMarubozu(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // With opening false, the very short shadow must be at the closing end.
            return Pattern(startIdx, endIdx, outRow, CdlClosingMarubozuLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => ShavenEnd(c, t, false));
        }

        public static int CdlConcealBabysWallLookback() { return CandleLookback(4); }

        public static bool CdlConcealBabysWall(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // All four candles are black and the first two are shaven. The third candle's body
            // gaps down, but its high reaches above the second close. The fourth opens above that
            // high and closes below its low, covering the third candle's whole range.
            return Pattern(startIdx, endIdx, outRow, CdlConcealBabysWallLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Enumerable.Range(t - 3, 4).All(c.Black) && Shaven(c, t - 3) && Shaven(c, t - 2)
                    && c.BodyGapDown(t - 1) && c.High(t - 1) > c.Close(t - 2) && c.Open(t) > c.High(t - 1) && c.Close(t) < c.Low(t - 1) ? 100 : 0);
        }

        public static int CdlCounterAttackLookback() { return CandleLookback(2); }

        public static bool CdlCounterAttack(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Two long candles of opposite colours whose closes are Equal, as judged at candle t.
            // The signal follows candle t's colour.
            return Pattern(startIdx, endIdx, outRow, CdlCounterAttackLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Color(t) != c.Color(t - 1) && c.LongBody(t - 1) && c.LongBody(t) && c.Equal(c.Close(t) - c.Close(t - 1), t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlDarkCloudCoverLookback(double penetration) { return CandleLookback(2, penetration); }

        public static bool CdlDarkCloudCover(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candle t opens above the white candle's high and penetrates its body, but still
            // closes above the white candle's open.
            return Pattern(startIdx, endIdx, outRow, CdlDarkCloudCoverLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.White(t - 1) && c.LongBody(t - 1) && c.Black(t) && c.Open(t) > c.High(t - 1)
                    && c.Penetrates(t, t - 1, penetration) && c.Close(t) > c.Open(t - 1) ? -100 : 0);
        }

        public static int CdlDojiStarLookback() { return CandleLookback(2); }

        public static bool CdlDojiStar(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Star requires the doji's body to gap in the direction of the long candle's colour,
            // and the signal opposes that colour.
            return Pattern(startIdx, endIdx, outRow, CdlDojiStarLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.LongBody(t - 1) && c.Doji(t) && Star(c, t) ? -100 * c.Color(t - 1) : 0);
        }

        public static int CdlDragonflyDojiLookback() { return CandleLookback(1); }

        public static bool CdlDragonflyDoji(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The upper shadow must be very short and the lower one must not be, so a doji with
            // both shadows very short gives 0.
            return Pattern(startIdx, endIdx, outRow, CdlDragonflyDojiLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Doji(t) && c.VeryShortShadow(c.UpperShadow(t), t) && !c.VeryShortShadow(c.LowerShadow(t), t) ? 100 : 0);
        }

        public static int CdlEngulfingLookback() { return CandleLookback(2); }

        public static bool CdlEngulfing(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Engulfing already has the lambda's signature, so the method group is passed
            // directly.
            return Pattern(startIdx, endIdx, outRow, CdlEngulfingLookback(), output, ref outBegIdx, ref outNbElement, inputs, Engulfing);
        }

        public static int CdlEveningDojiStarLookback(double penetration) { return CandleLookback(3, penetration); }

        public static bool CdlEveningDojiStar(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // color 1 selects the evening form with a white first candle, and doji true requires
            // Doji(t - 1).
            return Pattern(startIdx, endIdx, outRow, CdlEveningDojiStarLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => StarReversal(c, t, penetration, true, 1));
        }

        public static int CdlEveningStarLookback(double penetration) { return CandleLookback(3, penetration); }

        public static bool CdlEveningStar(int startIdx, int endIdx, int outRow, double penetration, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlEveningStarLookback(penetration), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => StarReversal(c, t, penetration, false, 1));
        }

        public static int CdlGapSideSideWhiteLookback() { return CandleLookback(3); }

        public static bool CdlGapSideSideWhite(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Candles t - 1 and t must both be white, with Near bodies and opens. The direction of
            // t - 1's body gap from t - 2 then sets the sign, and candle t's body must also stay
            // beyond t - 2's body on that side.
            return Pattern(startIdx, endIdx, outRow, CdlGapSideSideWhiteLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => !c.White(t - 1) || !c.White(t) || !c.Near(c.Body(t) - c.Body(t - 1), t) || !c.Near(c.Open(t) - c.Open(t - 1), t) ? 0
                    : c.BodyGapUp(t - 1) && c.BodyBottom(t) > c.BodyTop(t - 2) ? 100
                    : c.BodyGapDown(t - 1) && c.BodyTop(t) < c.BodyBottom(t - 2) ? -100 : 0);
        }

        public static int CdlGravestoneDojiLookback() { return CandleLookback(1); }

        public static bool CdlGravestoneDoji(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Mirrors the dragonfly test with the shadows swapped, and returns -100.
            return Pattern(startIdx, endIdx, outRow, CdlGravestoneDojiLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.Doji(t) && c.VeryShortShadow(c.LowerShadow(t), t) && !c.VeryShortShadow(c.UpperShadow(t), t) ? -100 : 0);
        }

        public static int CdlHammerLookback() { return CandleLookback(2); }

        /// <summary>
        /// After a fall: the hammer's body lies at, near or below the low of the candle before.
        /// </summary>
        public static bool CdlHammer(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Passes if the body bottom is at or below the previous low, or Near it as judged at
            // t. For example, a body bottom of 10.1 over a low of 10 passes only if Near accepts
            // 0.1.
            return Pattern(startIdx, endIdx, outRow, CdlHammerLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => HammerShape(c, t, false) && (c.BodyBottom(t) <= c.Low(t - 1) || c.Near(c.BodyBottom(t) - c.Low(t - 1), t)) ? 100 : 0);
        }

        public static int CdlHangingManLookback() { return CandleLookback(2); }

        /// <summary>
        /// After a rise: the hanging man's body lies at, near or above the high of the candle before.
        /// </summary>
        public static bool CdlHangingMan(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Uses the same hammer shape, but the body bottom must be at or above the previous
            // high, or Near it.
            return Pattern(startIdx, endIdx, outRow, CdlHangingManLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => HammerShape(c, t, false) && (c.BodyBottom(t) >= c.High(t - 1) || c.Near(c.BodyBottom(t) - c.High(t - 1), t)) ? -100 : 0);
        }

        public static int CdlHaramiLookback() { return CandleLookback(2); }

        public static bool CdlHarami(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // With cross false, the second candle needs a short body rather than a doji.
            return Pattern(startIdx, endIdx, outRow, CdlHaramiLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Harami(c, t, false));
        }

        public static int CdlHaramiCrossLookback() { return CandleLookback(2); }

        public static bool CdlHaramiCross(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Pattern(startIdx, endIdx, outRow, CdlHaramiCrossLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Harami(c, t, true));
        }

        public static int CdlHignWaveLookback() { return CandleLookback(1); }

        public static bool CdlHignWave(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Both shadows must be very long around a short body, and the sign is candle t's
            // colour.
            return Pattern(startIdx, endIdx, outRow, CdlHignWaveLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => c.ShortBody(t) && c.VeryLongShadow(c.UpperShadow(t), t) && c.VeryLongShadow(c.LowerShadow(t), t) ? 100 * c.Color(t) : 0);
        }

        public static int CdlHikkakeLookback() { return CandleLookback(3); }

        /// <summary>
        /// An inside candle, then one with a lower high and low (bullish) or a higher high and low (bearish).
        /// </summary>
        public static bool CdlHikkake(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // The setup takes k and u instead of c and t. After an inside bar at u - 1, lower
            // highs and lows at u score 100 and higher ones score -100. The lookback also bounds u
            // inside Hikkake.
            return Pattern(startIdx, endIdx, outRow, CdlHikkakeLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Hikkake(c, t, CdlHikkakeLookback(), (k, u) => !InsideBar(k, u - 1) ? 0 : Moves(k, u, -1) ? 100 : Moves(k, u, 1) ? -100 : 0));
        }

        public static int CdlHikkakeModLookback() { return CandleLookback(4); }

        /// <summary>
        /// Two inside candles in a row, the first closing near its low (bullish) or high (bearish),
        /// then one with a lower (or higher) high and low.
        /// </summary>
        public static bool CdlHikkakeMod(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            // Near for the close is judged against candle u - 2, the first of the two inside
            // candles, which is also where the close is taken.
            return Pattern(startIdx, endIdx, outRow, CdlHikkakeModLookback(), output, ref outBegIdx, ref outNbElement, inputs,
                (c, t) => Hikkake(c, t, CdlHikkakeModLookback(), (k, u) => !InsideBar(k, u - 2) || !InsideBar(k, u - 1) ? 0
                    : Moves(k, u, -1) && k.Near(k.Close(u - 2) - k.Low(u - 2), u - 2) ? 100
                    : Moves(k, u, 1) && k.Near(k.High(u - 2) - k.Close(u - 2), u - 2) ? -100 : 0));
        }
    }
}
