using System;

namespace TAPInternal
{
    /// <summary>
    /// Math transforms and operators, row by row.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int AcosLookback()
        {
            return 0;
        }

        public static bool Acos(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[] x = Read(startIdx, endIdx, inputs)[0];
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => Math.Acos(x[t]), x.Length));
        }

        public static int AddLookback()
        {
            return 0;
        }

        public static bool Add(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => x[0][t] + x[1][t], x[0].Length));
        }
    }
}
