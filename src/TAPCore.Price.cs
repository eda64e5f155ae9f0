namespace TAPInternal
{
    /// <summary>
    /// Price transforms: one average price per row.
    /// </summary>
    internal static partial class TAPCore
    {
        public static int TypPriceLookback()
        {
            return 0;
        }

        public static bool TypPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => (x[0][t] + x[1][t] + x[2][t]) / 3, x[0].Length));
        }

        public static int WclPriceLookback()
        {
            return 0;
        }

        public static bool WclPrice(int startIdx, int endIdx, int outRow, object[,] output, ref int outBegIdx, ref int outNbElement, params object[][] inputs)
        {
            double[][] x = Read(startIdx, endIdx, inputs);
            return Write(0, outRow, output, ref outBegIdx, ref outNbElement, Each(t => (x[0][t] + x[1][t] + 2 * x[2][t]) / 4, x[0].Length));
        }
    }
}
