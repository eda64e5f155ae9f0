using System;

namespace TAPInternal
{
    /// <summary>
    /// Ehlers' cycle functions, built on the Hilbert transform: the dominant cycle's period and
    /// phase, the phasor, the sine wave indicator, the instantaneous trendline and the trend mode.
    /// </summary>
    internal static partial class TAPCore
    {
        // Lookback: the Hilbert warm-up (32, as MAMA) for period and phasor; 63 for the rest, so a DFT or average of up to 50 rows fits.
        private const int HtCycleLookback = 63;

        /// <summary>
        /// Phase of the dominant cycle in degrees, -45 to 315: a DFT of the smoothed price over the
        /// rounded smoothed period, corrected by one row of the smoothing's lag.
        /// </summary>
        private static double[] DcPhaseSeries(HilbertTransform h, int begin)
        {
            double[] phase = NewSeries(h.Smooth.Length);
            for (int t = begin; t < phase.Length; t++)
            {
                int period = (int)(h.SmoothPeriod[t] + 0.5);
                double real = 0, imag = 0;
                for (int k = 0; k < period && k <= t - begin; k++)
                {
                    real += Math.Sin(2 * Math.PI * k / period) * h.Smooth[t - k];
                    imag += Math.Cos(2 * Math.PI * k / period) * h.Smooth[t - k];
                }
                double p = (imag != 0 ? Degrees(Math.Atan(real / imag)) : 90 * Math.Sign(real))
                    + 90 + 360 / h.SmoothPeriod[t] + (imag < 0 ? 180 : 0);
                phase[t] = p > 315 ? p - 360 : p;
            }
            return phase;
        }

        /// <summary>
        /// Instantaneous trendline: the average of x over the rounded smoothed period, weighted
        /// 4, 3, 2, 1 over its last four rows.
        /// </summary>
        private static double[] TrendlineSeries(double[] x, int begin, HilbertTransform h)
        {
            double[] average = NewSeries(x.Length);
            for (int t = begin; t < x.Length; t++)
            {
                int count = Math.Max(Math.Min((int)(h.SmoothPeriod[t] + 0.5), t - begin + 1), 1);
                average[t] = 0;
                for (int k = 0; k < count; k++)
                    average[t] += x[t - k] / count;
            }
            return WmaSeries(average, begin, 4);
        }

        private static double[] SineSeries(double[] phase, double shift)
        {
            return Each(t => Math.Sin((phase[t] + shift) * Math.PI / 180), phase.Length);
        }

        public static int HtDcPeriodLookback()
        {
            return MamaBaseLookback + Unstable;
        }

        public static bool HtDcPeriod(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            HilbertTransform h = Hilbert(Read(startIdx, endIdx, inputs)[0], 0);
            return Write(HtDcPeriodLookback(), outRow, output, ref outBegIdx, ref outNbElement, h.SmoothPeriod);
        }

        public static int HtPhasorLookback()
        {
            return MamaBaseLookback + Unstable;
        }

        public static bool HtPhasor(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            HilbertTransform h = Hilbert(Read(startIdx, endIdx, inputs)[0], 0);
            return Write(HtPhasorLookback(), outRow, output, ref outBegIdx, ref outNbElement, h.I1, h.Q1);
        }

        public static int HtDcPhaseLookback()
        {
            return HtCycleLookback + Unstable;
        }

        public static bool HtDcPhase(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            HilbertTransform h = Hilbert(Read(startIdx, endIdx, inputs)[0], 0);
            return Write(HtDcPhaseLookback(), outRow, output, ref outBegIdx, ref outNbElement, DcPhaseSeries(h, 0));
        }

        public static int HtSineLookback()
        {
            return HtCycleLookback + Unstable;
        }

        public static bool HtSine(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[] phase = DcPhaseSeries(Hilbert(Read(startIdx, endIdx, inputs)[0], 0), 0);
            return Write(HtSineLookback(), outRow, output, ref outBegIdx, ref outNbElement, SineSeries(phase, 0), SineSeries(phase, 45));
        }

        public static int HtTrendlineLookback()
        {
            return HtCycleLookback + Unstable;
        }

        public static bool HtTrendline(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[] x = Read(startIdx, endIdx, inputs)[0];
            return Write(HtTrendlineLookback(), outRow, output, ref outBegIdx, ref outNbElement, TrendlineSeries(x, 0, Hilbert(x, 0)));
        }

        public static int HtTrendModeLookback()
        {
            return HtCycleLookback + Unstable;
        }

        /// <summary>
        /// 1 (trend) unless the sine and lead sine crossed less than half a period ago or the phase
        /// advances at the cycle's rate (within 0.67 to 1.5 times it); 1 again whenever the smoothed
        /// price is 1.5% or more away from the trendline.
        /// </summary>
        public static bool HtTrendMode(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[] x = Read(startIdx, endIdx, inputs)[0];
            HilbertTransform h = Hilbert(x, 0);
            double[] phase = DcPhaseSeries(h, 0), trendline = TrendlineSeries(x, 0, h);
            double[] sine = SineSeries(phase, 0), lead = SineSeries(phase, 45);
            int[] mode = new int[x.Length];
            int days = 0;
            for (int t = 1; t < x.Length; t++)
            {
                double gap = sine[t] - lead[t], previousGap = sine[t - 1] - lead[t - 1];
                bool crossed = (gap > 0 && previousGap <= 0) || (gap < 0 && previousGap >= 0);
                days = crossed ? 1 : days + 1;
                double rate = 360 / h.SmoothPeriod[t], advance = phase[t] - phase[t - 1];
                bool trend = !crossed && days >= 0.5 * h.SmoothPeriod[t] && !(advance > 0.67 * rate && advance < 1.5 * rate);
                mode[t] = trend || Math.Abs((h.Smooth[t] - trendline[t]) / trendline[t]) >= 0.015 ? 1 : 0;
            }
            return Write(HtTrendModeLookback(), outRow, output, ref outBegIdx, ref outNbElement, mode);
        }
    }
}
