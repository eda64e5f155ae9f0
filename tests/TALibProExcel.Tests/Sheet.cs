using System;
using System.Linq;
using System.Reflection;
using TAPInternal;
using AddinExpress.MSO;
using TALibProExcel;

// The worksheet functions read static settings (calculation order, unstable period) that some tests change.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TALibProExcel.Tests
{
    /// <summary>
    /// Builds worksheet ranges and reads worksheet-function results, as the spreadsheet does.
    /// </summary>
    internal static class Sheet
    {
        internal static readonly object NA = ADXExcelError.xlErrNA;
        internal static readonly object Value = ADXExcelError.xlErrValue;

        internal static object[] Range(params double[] values)
        {
            return values.Cast<object>().ToArray();
        }

        /// <summary>
        /// Column k of a result as numbers, with NaN for a cell that holds no number.
        /// </summary>
        internal static double[] Column(object[,] result, int k = 0)
        {
            return Enumerable.Range(0, result.GetLength(0))
                .Select(i => result[i, k] is double ? (double)result[i, k] : result[i, k] is int ? (int)result[i, k] : double.NaN).ToArray();
        }

        internal static int LeadingNA(object[,] result)
        {
            int i = 0;
            while (i < result.GetLength(0) && NA.Equals(result[i, 0]))
                i++;
            return i;
        }

        /// <summary>
        /// A price series that rises and falls unevenly, with highs and lows around it.
        /// </summary>
        internal static double[] Prices(int count, int seed = 1)
        {
            Random random = new Random(seed);
            double[] close = new double[count];
            double price = 100;
            for (int i = 0; i < count; i++)
                close[i] = price += random.NextDouble() * 4 - 2 + Math.Sin(i / 7.0);
            return close;
        }

        /// <summary>
        /// Runs a test that changes the options, then puts back and saves the options it found.
        /// The test starts with the saved options loaded and free to be loaded again.
        /// </summary>
        internal static void WithOptions(Action test)
        {
            FieldInfo loaded = typeof(XLLModule).GetField("mLoadConfigDone", BindingFlags.NonPublic | BindingFlags.Static);
            loaded.SetValue(null, false);
            XLLModule.LoadConfig();
            bool topToBottom = XLLModule.CalculationOrderTopToBottom;
            TAPCore.UnstablePeriodSetting unstable = TAPCore.UnstablePeriod;
            int unstableValue = TAPCore.UnstablePeriodFixedValue;
            try
            {
                loaded.SetValue(null, false);
                test();
            }
            finally
            {
                XLLModule.CalculationOrderTopToBottom = topToBottom;
                TAPCore.UnstablePeriod = unstable;
                TAPCore.UnstablePeriodFixedValue = unstableValue;
                XLLModule.SaveConfig();
                loaded.SetValue(null, true);
            }
        }

        internal static void Near(double expected, double actual, double tolerance = 1e-9)
        {
            if (Math.Abs(expected - actual) > tolerance * Math.Max(1, Math.Abs(expected)))
                throw new Xunit.Sdk.XunitException(string.Format("expected {0}, got {1}", expected, actual));
        }
    }
}
