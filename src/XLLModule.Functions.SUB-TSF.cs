/*
 * Exposes worksheet array functions that each wrap one TAPCore routine, turning one to three input
 * columns and any optional numeric arguments into a single-column result array. Every function
 * follows the same sequence: convert the optional arguments, reverse the inputs when
 * CalculationOrderTopToBottom is false, and take the UDF lock. It then gets the lookback from
 * TAPCore and the index window, row count and offset from Utilities.CalculateIO, fills rows that
 * will get no value with #N/A, and lets TAPCore write values straight into the result. Finally it
 * flips the output back to the caller's order. Each exit after the lock is taken releases it,
 * including the rethrow path, and a failed step yields a 1x1 #VALUE! array instead of the column.
 */
namespace TALibProExcel
{
    using AddinExpress.MSO;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using TAPInternal;

    public partial class XLLModule : ADXXLLModule
    {
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Takes two input ranges and no scalar arguments. #VALUE! comes only from a false
            /// return by Utilities.CalculateIO or TAPCore.Sub, and an exception from either reaches
            /// the caller after the lock is released.
            /// </summary>
            public static object[,] TA_SUB(object[] InputRange1, object[] InputRange2)
            {
                // The flag is read once into a local and reused at the end, so the output is
                // flipped back with the same orientation the inputs were flipped with.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Array.Reverse works in place, so the caller's arrays stay reversed after the
                    // call. Both ranges are flipped together so that index k still refers to the
                    // same row in each.
                    Array.Reverse(InputRange1);
                    Array.Reverse(InputRange2);
                }
                // From here on, every return below calls ReleaseByUDF before leaving, and the
                // catch block releases on the exception path.
                Locks.AcquireByUDF();
                try
                {
                    // CalculateIO receives this lookback together with the input arrays and
                    // derives from them the index window and the number of leading rows (offset)
                    // that will hold #N/A.
                    int lookback = TAPCore.SubLookback();
                    // parameterCount matches the two arrays handed to CalculateIO below, and
                    // outputCount sets the column count of the result.
                    int parameterCount = 2;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    // On a false return, control skips to the 1x1 #VALUE! result below. Otherwise
                    // startIdx..endIdx is the window given to TAPCore, and offset is the first
                    // output row that can receive a value.
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange1, InputRange2 }))
                    {
                        // One row per row reported by CalculateIO, so the returned array lines up
                        // with the input column. Cells stay null until one of the loops or TAPCore
                        // writes them.
                        object[,] arrayRange = new object[rowCount, outputCount];
                        // resultCount is how many rows after the offset should receive values; for
                        // example, rowCount 10 with offset 3 leaves 7.
                        int resultCount = rowCount - offset;
                        // Rows 0..offset-1 get #N/A because no value is produced for them; with
                        // offset 3 that is rows 0, 1 and 2.
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // When the offset covers every row, each cell is already #N/A, so TAPCore
                        // is not called. Skipping the reversal changes nothing, because an
                        // all-#N/A column reads the same both ways.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        // These are ref outputs of the TAPCore call; only outNbElement is read
                        // afterwards.
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // TAPCore.Sub writes its results directly into arrayRange from row offset
                        // onward, reading the inputs over startIdx..endIdx. The inputs go in as a
                        // jagged array in the same order as for CalculateIO.
                        bool success = TAPCore.Sub(startIdx, endIdx, offset, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange1, InputRange2 });
                        // If fewer values came back than expected, the rows from
                        // offset+outNbElement up to offset+resultCount would otherwise stay null.
                        // For example, offset 3, resultCount 7 and outNbElement 5 mark rows 8 and
                        // 9 as #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // On a false return, the padded arrayRange is dropped and the single
                        // #VALUE! cell below is returned instead.
                        if (success)
                        {
                            // The values were computed on reversed inputs, so the column is
                            // flipped back to match the caller's original row order.
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // Swapping row with rowCount-row-1 for the first rowCount/2
                                    // rows reverses the column. With rowCount 5 the pairs are 0↔4
                                    // and 1↔3, and row 2 stays put.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Reached when CalculateIO or the TAPCore call returns false; one #VALUE! cell
                    // replaces the whole result.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    // Releasing before the rethrow keeps an exception from CalculateIO, TAPCore or
                    // the fill loops from leaving the lock held. The bare throw passes the
                    // original exception and stack trace on unchanged.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Same pipeline as TA_SUB, but with one input range and one integer argument,
            /// TimePeriod, that is passed both to SumLookback and to Sum.
            /// </summary>
            public static object[,] TA_SUM(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // 30 is handed to ConvertParamToInt as the default for TimePeriod. If conversion
                // fails, the function returns a 1x1 #VALUE! before the input is reversed or the
                // lock is taken, so nothing needs releasing on this path.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                // Argument conversion comes first, so a bad TimePeriod never touches the caller's
                // array; from this point on the input may be reversed in place.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The converted timePeriod goes to the lookback here and to Sum below, so the
                    // offset CalculateIO derives comes from the same setting as the values that
                    // fill the rows.
                    int lookback = TAPCore.SumLookback(timePeriod);
                    // A single input range, so parameterCount is 1 and the jagged array below
                    // holds just InputRange.
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        // Leading #N/A padding; with rowCount 40 and offset 29, rows 0 through 28
                        // are marked.
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // A zero resultCount returns the all-#N/A column without calling Sum or
                        // releasing anything twice.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // timePeriod sits between offset and arrayRange in the call. Sum fills
                        // arrayRange in place, and its bool result decides between the column and
                        // #VALUE!.
                        bool success = TAPCore.Sum(startIdx, endIdx, offset, timePeriod, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Example: rowCount 40, offset 29, resultCount 11; if Sum reports 9
                        // elements, rows 38 and 39 become #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            // Only a successful result is flipped back; a failure ends at the
                            // single #VALUE! cell, where orientation does not matter.
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Covers both a rejected layout from CalculateIO and a false return from Sum.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    // Release before rethrow, mirroring the normal exits, so the UDF lock is never
                    // left held by a thrown call.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Converts two optional arguments in turn: an integer period defaulting to 5 and a
            /// double factor defaulting to 0.7. Both feed T3Lookback and T3, and a failure to
            /// convert either one returns #VALUE! before the lock is taken.
            /// </summary>
            public static object[,] TA_T3(object[] InputRange, [Optional] object TimePeriod, [Optional] object VFactor)
            {
                int timePeriod;
                // The period is converted first; if it fails, VFactor is never examined.
                if (!Utilities.ConvertParamToInt(TimePeriod, 5, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                double vFactor;
                // The factor goes through ConvertParamToDouble, so fractional values are kept,
                // unlike the integer period; 0.7 is passed as its default.
                if (!Utilities.ConvertParamToDouble(VFactor, 0.7, out vFactor))
                {
                    object[,] invalidFactor = new object[1, 1];
                    invalidFactor[0, 0] = ADXExcelError.xlErrValue;
                    return invalidFactor;
                }
                // Both conversions have passed by here, so the input is reversed only for a call
                // that will go on to CalculateIO.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // Both settings go to the lookback as well as to T3, so the #N/A padding is
                    // computed from the same pair of values as the results.
                    int lookback = TAPCore.T3Lookback(timePeriod, vFactor);
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // An offset equal to rowCount leaves nothing to compute, so the padded
                        // column is returned as is.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // T3 takes the period and the factor in that order, then the output array
                        // and the two ref counters.
                        bool success = TAPCore.T3(startIdx, endIdx, offset, timePeriod, vFactor, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Example: rowCount 8, offset 6, resultCount 2; if T3 reports 0 elements,
                        // rows 6 and 7 are also set to #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // With an even rowCount of 6 the loop makes three swaps, 0↔5,
                                    // 1↔4 and 2↔3, so no row is left in place.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Fallback for a false CalculateIO or a false T3 result, returned after the
                    // lock is released.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input and no arguments: the lookback comes from TanLookback with no parameters,
            /// and the only #VALUE! paths are CalculateIO or Tan returning false.
            /// </summary>
            public static object[,] TA_TAN(object[] InputRange)
            {
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reversed in place before the lock is taken; the result column is flipped
                    // back only after Tan succeeds.
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPCore.TanLookback();
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    // Even without settings, the offset still comes from CalculateIO, and rows
                    // before it are padded with #N/A like in the other functions.
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // If CalculateIO leaves no rows to compute, the #N/A column is returned
                        // and Tan is never called.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Tan fills arrayRange from row offset, reading InputRange over
                        // startIdx..endIdx.
                        bool success = TAPCore.Tan(startIdx, endIdx, offset, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Example: rowCount 4, offset 0, resultCount 4; if Tan reports 3 elements,
                        // only row 3 is set to #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // rowCount 4 gives two swaps, 0↔3 and 1↔2.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // A single #VALUE! cell replaces the column whenever CalculateIO or Tan
                    // reports failure.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Same shape as TA_TAN: one input, no arguments, with the lookback from TanhLookback
            /// and the values from Tanh.
            /// </summary>
            public static object[,] TA_TANH(object[] InputRange)
            {
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Only the one input array is flipped; the output is flipped back at the end
                    // if Tanh succeeds.
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPCore.TanhLookback();
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    // A false return skips straight to the #VALUE! result without building
                    // arrayRange.
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No call to Tanh is needed when every row is covered by the offset.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Tanh writes in place into arrayRange; its success flag, not
                        // outNbElement, decides whether the column or #VALUE! is returned.
                        bool success = TAPCore.Tanh(startIdx, endIdx, offset, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Short results leave a tail between offset+outNbElement and
                        // offset+resultCount, which is marked #N/A here.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // With rowCount 1, rowCount/2 is 0, so the loop does nothing
                                    // and the single cell keeps its place.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Reached on any false result from CalculateIO or Tanh.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range and an integer TimePeriod that defaults to 30. The same value drives
            /// TemaLookback and Tema, and a bad value returns #VALUE! without reversing the input
            /// or taking the lock.
            /// </summary>
            public static object[,] TA_TEMA(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // 30 is the default passed for an omitted TimePeriod.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The converted period feeds the lookback here and Tema below.
                    int lookback = TAPCore.TemaLookback(timePeriod);
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // When the offset reaches rowCount, the all-#N/A column is returned
                        // without running Tema.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Tema receives timePeriod and fills arrayRange from row offset onward.
                        bool success = TAPCore.Tema(startIdx, endIdx, offset, timePeriod, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Any shortfall between the reported count and resultCount is turned into
                        // trailing #N/A rows rather than null cells.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            // Flip-back happens only on success and only when the inputs were
                            // reversed at the start.
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Failure from CalculateIO or Tema ends here with a 1x1 #VALUE!.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Takes three ranges, High, Low and Close, and no scalar arguments, and returns one
            /// output column from TAPCore.TrueRange.
            /// </summary>
            public static object[,] TA_TRANGE(object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // All three arrays are reversed together so that row k of High, Low and Close
                    // stays aligned.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPCore.TrueRangeLookback();
                    // parameterCount 3 matches the three arrays given to CalculateIO, in the same
                    // order as below.
                    int parameterCount = 3;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { HighRange, LowRange, CloseRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // An offset equal to rowCount means no row gets a value, so TrueRange is
                        // skipped.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // The ranges are passed in the same High, Low, Close order used for
                        // CalculateIO, so both see the same layout.
                        bool success = TAPCore.TrueRange(startIdx, endIdx, offset, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { HighRange, LowRange, CloseRange });
                        // Example: rowCount 6, offset 1, resultCount 5; if TrueRange reports 4
                        // elements, row 5 is set to #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // Only the single output column is reversed; the three input
                                    // arrays remain reversed in the caller's hands.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // A false result from CalculateIO or TrueRange returns #VALUE! after the lock
                    // is released.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range and an integer TimePeriod defaulting to 30. The value feeds
            /// TrimaLookback and Trima, and a bad value returns #VALUE! before any reversal or
            /// locking.
            /// </summary>
            public static object[,] TA_TRIMA(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // 30 is passed as the default when TimePeriod is omitted.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The same converted period goes to the lookback here and to Trima below.
                    int lookback = TAPCore.TrimaLookback(timePeriod);
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // All rows padded: return early without calling Trima.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Trima writes its values into arrayRange starting at row offset.
                        bool success = TAPCore.Trima(startIdx, endIdx, offset, timePeriod, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Rows that Trima did not fill before offset+resultCount become #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Covers a false CalculateIO result and a false Trima result alike.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range and an integer TimePeriod defaulting to 30. It feeds TrixLookback
            /// and Trix, with the same #VALUE! return on a bad argument as the other period-based
            /// functions.
            /// </summary>
            public static object[,] TA_TRIX(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // 30 is passed as the default for an omitted TimePeriod.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback and the Trix call below both use the converted timePeriod.
                    int lookback = TAPCore.TrixLookback(timePeriod);
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No values to compute when the offset fills the whole column.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Trix fills arrayRange in place; a false return turns the call into
                        // #VALUE! below.
                        bool success = TAPCore.Trix(startIdx, endIdx, offset, timePeriod, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Any shortfall in outNbElement is padded with trailing #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // The single #VALUE! cell returned when layout or computation fails.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range and an integer TimePeriod. Unlike the other period-based functions
            /// here, its default is 14; the value feeds TsfLookback and Tsf.
            /// </summary>
            public static object[,] TA_TSF(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // 14 is passed as the default when TimePeriod is omitted; a failed conversion
                // returns #VALUE! before the input is touched.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out timePeriod))
                {
                    object[,] invalidParameter = new object[1, 1];
                    invalidParameter[0, 0] = ADXExcelError.xlErrValue;
                    return invalidParameter;
                }
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The converted period drives the lookback here and the Tsf call below.
                    int lookback = TAPCore.TsfLookback(timePeriod);
                    int parameterCount = 1;
                    int outputCount = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int offset;
                    if (Utilities.CalculateIO(parameterCount, lookback, out startIdx, out rowCount, out endIdx, out offset, new object[][] { InputRange }))
                    {
                        object[,] arrayRange = new object[rowCount, outputCount];
                        int resultCount = rowCount - offset;
                        for (int i = 0; i < offset; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = offset + resultCount; i < rowCount; i++)
                        {
                            for (int j = 0; j < arrayRange.GetLength(1); j++)
                            {
                                arrayRange[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns the all-#N/A column when no row is left to compute.
                        if (resultCount == 0)
                        {
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;
                        // Tsf writes from row offset onward into arrayRange and reports how many
                        // values it produced.
                        bool success = TAPCore.Tsf(startIdx, endIdx, offset, timePeriod, arrayRange, ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Example: rowCount 20, offset 13, resultCount 7; if Tsf reports 6
                        // elements, row 19 becomes #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (int i = offset + outNbElement; i < offset + resultCount; i++)
                            {
                                for (int j = 0; j < arrayRange.GetLength(1); j++)
                                {
                                    arrayRange[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                for (int column = 0; column < outputCount; column++)
                                {
                                    // Reverses the finished column so its rows match the caller's
                                    // original order.
                                    for (int row = 0; row < rowCount / 2; row++)
                                    {
                                        object temp = arrayRange[rowCount - row - 1, column];
                                        arrayRange[rowCount - row - 1, column] = arrayRange[row, column];
                                        arrayRange[row, column] = temp;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return arrayRange;
                        }
                    }
                    // Returned after releasing the lock when CalculateIO or Tsf returns false.
                    object[,] errorResult = new object[1, 1];
                    errorResult[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return errorResult;
                }
                catch
                {
                    // Release before rethrow so a thrown Tsf or CalculateIO call cannot leave the
                    // UDF lock held.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }
        }
    }
}
