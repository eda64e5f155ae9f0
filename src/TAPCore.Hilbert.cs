/*
 * Computes, row by row from begin, a weighted smoothing of the price, a detrended series, its
 * in-phase and quadrature parts and a cycle period measured from how their phase turns between
 * rows. Each row reads only earlier rows of the same arrays, and the previous row's period scales
 * the filter gain. MamaSeries then turns the phase of I1 and Q1 into an adaptive smoothing factor.
 */
using System;

namespace TAPInternal
{
    /// <summary>
    /// Ehlers' Hilbert-transform method: the in-phase and quadrature parts of the detrended price
    /// and the dominant cycle period measured from them, shared by MAMA and the HT functions.
    /// </summary>
    internal static partial class TAPCore
    {
        /// <summary>
        /// Rows after begin that MamaSeries computes but does not write to mama and fama.
        /// </summary>
        private const int MamaBaseLookback = 32;

        private sealed class HilbertTransform
        {
            public double[] Smooth, Detrender, I1, Q1, I2, Q2, Period, SmoothPeriod;
        }

        private static HilbertTransform Hilbert(double[] x, int begin)
        {
            int n = x.Length;
            HilbertTransform h = new HilbertTransform();
            h.Smooth = new double[n]; h.Detrender = new double[n]; h.I1 = new double[n]; h.Q1 = new double[n];
            h.I2 = new double[n]; h.Q2 = new double[n]; h.Period = new double[n]; h.SmoothPeriod = new double[n];
            double[] jI = new double[n], jQ = new double[n], re = new double[n], im = new double[n];
            // Reads any row before begin as zero, so early rows never index below begin.
            Func<double[], int, double> at = (a, t) => t >= begin ? a[t] : 0;
            for (int t = begin; t < n; t++)
            {
                double previousPeriod = at(h.Period, t - 1);
                // At the first row the previous period is 0, so the gain is 0.54.
                double gain = 0.075 * previousPeriod + 0.54;
                Func<double[], double> transform = a =>
                    (0.0962 * a[t] + 0.5769 * at(a, t - 2) - 0.5769 * at(a, t - 4) - 0.0962 * at(a, t - 6)) * gain;

                h.Smooth[t] = (4 * x[t] + 3 * at(x, t - 1) + 2 * at(x, t - 2) + at(x, t - 3)) / 10;
                h.Detrender[t] = transform(h.Smooth);
                h.Q1[t] = transform(h.Detrender);
                // I1 is the detrender delayed three rows, in step with the lag of Q1's transform.
                h.I1[t] = at(h.Detrender, t - 3);
                jI[t] = transform(h.I1);
                jQ[t] = transform(h.Q1);
                h.I2[t] = 0.2 * (h.I1[t] - jQ[t]) + 0.8 * at(h.I2, t - 1);
                h.Q2[t] = 0.2 * (h.Q1[t] + jI[t]) + 0.8 * at(h.Q2, t - 1);
                // Compares each row's I2, Q2 with the previous row's; the angle of im over re is
                // the phase turned per row.
                re[t] = 0.2 * (h.I2[t] * at(h.I2, t - 1) + h.Q2[t] * at(h.Q2, t - 1)) + 0.8 * at(re, t - 1);
                im[t] = 0.2 * (h.I2[t] * at(h.Q2, t - 1) - h.Q2[t] * at(h.I2, t - 1)) + 0.8 * at(im, t - 1);

                double period = previousPeriod;
                if (im[t] != 0 && re[t] != 0)
                    period = 360 / Degrees(Math.Atan(im[t] / re[t]));
                // Each row the period moves at most 1.5 times up or 0.67 times down, then is
                // clamped to 6..50. At the first row re is 0, so period stays 0, is clamped to 6,
                // and Period becomes 0.2 * 6 = 1.2.
                period = Math.Min(period, 1.5 * previousPeriod);
                period = Math.Max(period, 0.67 * previousPeriod);
                period = Math.Max(Math.Min(period, 50), 6);
                h.Period[t] = 0.2 * period + 0.8 * previousPeriod;
                h.SmoothPeriod[t] = 0.33 * h.Period[t] + 0.67 * at(h.SmoothPeriod, t - 1);
            }
            return h;
        }

        private static double Degrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        /// <summary>
        /// MESA adaptive average: the rate of change of the cycle's phase sets the smoothing
        /// factor between fastLimit and slowLimit; FAMA follows MAMA at half that factor.
        /// </summary>
        private static double[] MamaSeries(double[] x, int begin, double fastLimit, double slowLimit, out double[] fama)
        {
            HilbertTransform h = Hilbert(x, begin);
            double[] mama = NewSeries(x.Length);
            fama = NewSeries(x.Length);
            double phase = 0, m = 0, f = 0;
            for (int t = begin; t < x.Length; t++)
            {
                double previousPhase = phase;
                // When I1 is zero the previous phase is kept.
                if (h.I1[t] != 0)
                    phase = Degrees(Math.Atan(h.Q1[t] / h.I1[t]));
                // A drop of 5 degrees with fastLimit 0.5 gives 0.1; any drop below 1 degree, or a
                // rise, gives fastLimit.
                double alpha = Math.Max(fastLimit / Math.Max(previousPhase - phase, 1), slowLimit);
                m = t == begin ? x[t] : alpha * x[t] + (1 - alpha) * m;
                f = t == begin ? x[t] : 0.5 * alpha * m + (1 - 0.5 * alpha) * f;
                if (t >= begin + MamaBaseLookback)
                {
                    mama[t] = m;
                    fama[t] = f;
                }
            }
            return mama;
        }
    }
}
