using System.Linq;

namespace TAPInternal
{
    /// <summary>
    /// Utilities that pack the rows they keep from outRow on; the caller pads the rest.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int SkipLookback(double valueToSkip)
        {
            return 0;
        }

        /// <summary>
        /// The rows whose value is not valueToSkip, in order.
        /// </summary>
        public static bool Skip(int startIdx, int endIdx, int outRow, double valueToSkip, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Read(startIdx, endIdx, inputs)[0].Where(v => v != valueToSkip).ToArray());
        }

        public static int SkipIfLookback()
        {
            return 0;
        }

        /// <summary>
        /// The rows of the first series where the second is 0, in order.
        /// </summary>
        public static bool SkipIf(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, x[0].Where((v, t) => x[1][t] == 0).ToArray());
        }
    }
}
