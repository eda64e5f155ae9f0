/*
 * Runs calculations from TAPInternal.TAPCore as Excel worksheet functions over one to three input
 * ranges, and returns each result as a two-dimensional object array. Each function follows the
 * same path. It converts optional arguments with fixed defaults, reverses the inputs in place when
 * XLLModule.CalculationOrderTopToBottom is false, and takes the shared Locks.
 * Utilities.CalculateIO then sizes the output from the lookback, rows without results are filled
 * with #N/A, and after a successful TAPCore call the rows are flipped back if needed. A failed
 * argument conversion, a false CalculateIO or a false TAPCore result gives a single #VALUE! cell.
 * Once the lock is taken, it is released on every return and before any exception is rethrown.
 */
using System;
using AddinExpress.MSO;

namespace TALibProExcel {
    public partial class XLLModule : ADXXLLModule {
        internal static partial class XLLContainer {
            /// <summary>
            /// Runs TAPCore.SkipIf over two parallel ranges and returns a single output column.
            /// Both ranges are reversed together, so a row in InputRange1 stays paired with the
            /// same row in InputRange2 whichever calculation order is active.
            /// </summary>
            public static System.Object[,] TA_SKIPIF(System.Object[] InputRange1, Object[] InputRange2) {
                // The order is read once into a local. The input reversal here and the output
                // reversal after the TAPCore call therefore use the same setting within one call.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    // Array.Reverse rewrites the caller's arrays in place, so everything from here
                    // on sees the last cell at index 0. For example, {a, b, c} becomes {c, b, a}.
                    // The output rows are flipped back at the end only when the TAPCore call
                    // returns true.
                    Array.Reverse(InputRange1);
                    Array.Reverse(InputRange2);
                }
                // The lock is taken just before the try. If acquiring throws, the catch below is
                // never entered, so it never releases a lock this call did not hold.
                Locks.AcquireByUDF();
                try {
                    // The lookback goes only to CalculateIO, which sets startIdx, endIdx,
                    // outbegIdx and outnbElement through its out parameters. The lines below treat
                    // outbegIdx as the first output row that can hold a result.
                    int lookback = TAPInternal.TAPCore.SkipIfLookback();
                    // numDataRanges tells CalculateIO how many input arrays follow in its argument
                    // list. Here it is the two ranges passed at the end of the call.
                    int numDataRanges = 2;
                    // A single result column. The reversal loop further down walks every column up
                    // to this count.
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    // A false return skips all output work and falls through to the #VALUE! cell.
                    // In that case TAPCore is not called at all.
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange1, InputRange2)) {
                        // One output row per row reported by CalculateIO, so the array spilled
                        // into Excel has outnbElement rows.
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        // The rows available for computed values are those from outbegIdx to the
                        // end. For example, outnbElement = 10 and outbegIdx = 4 give
                        // actualNumElements = 6, covering rows 4 to 9.
                        int actualNumElements = outnbElement - outbegIdx;
                        // Rows before outbegIdx get #N/A, so they show as not-available cells
                        // rather than as empty or zero values.
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        // With no rows left for results, the array holds only #N/A. It is returned
                        // without calling SkipIf, and the lock is released first because this
                        // return skips the later release.
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        // These start at zero and are set by reference by SkipIf. Only
                        // notUsedNbElement1 is read afterwards, to find how many rows were
                        // actually produced.
                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // outputData is handed over whole, so SkipIf writes its results straight
                        // into the array built above, together with the startIdx/endIdx span and
                        // the outbegIdx offset.
                        bool retCode = TAPInternal.TAPCore.SkipIf(startIdx, endIdx, outbegIdx, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange1, InputRange2);
                        // If SkipIf reports fewer rows than expected, the gap at the bottom is
                        // filled with #N/A. For example, outbegIdx = 4, actualNumElements = 6 and
                        // notUsedNbElement1 = 5 give the loop range 9 to 9, so only row 9 becomes
                        // #N/A.
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // When retCode is false, the filled array is dropped and the method falls
                        // through to the #VALUE! cell below.
                        if (retCode) {
                            // The rows are flipped back only when the inputs were reversed, so row
                            // 0 of the result lines up with the first cell of the caller's range.
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    // Swaps row j with its mirror row outnbElement - j - 1 for the
                                    // first half of the rows. With 10 rows, j runs 0 to 4 and
                                    // swaps 0↔9 through 4↔5. With 5 rows, j runs 0 to 1 and the
                                    // middle row 2 stays in place.
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    // A one-cell #VALUE! array is returned when CalculateIO or the TAPCore call
                    // fails. Excel shows it as a single error, whatever size the function's output
                    // range has.
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.Sin over one range and returns one column. It has no optional
            /// arguments, so nothing is checked before the reversal and the lock.
            /// </summary>
            public static System.Object[,] TA_SIN(System.Object[] InputRange) {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    // Only one range is reversed here. The output flip later restores the caller's
                    // top-to-bottom order once the Sin call has succeeded.
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    // SinLookback takes no arguments, so the output layout depends only on the
                    // input range and this lookback value.
                    int lookback = TAPInternal.TAPCore.SinLookback();
                    int numDataRanges = 1;
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    // One input range is passed, which matches numDataRanges = 1.
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        // An all-#N/A array is a normal result here, not an error. The lock is
                        // released because this return comes before the shared release points.
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // The same startIdx, endIdx and outbegIdx from CalculateIO are passed on,
                        // so Sin fills the rows that CalculateIO sized.
                        bool retCode = TAPInternal.TAPCore.Sin(startIdx, endIdx, outbegIdx, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        // Pads any rows that Sin did not fill with #N/A, so no cell in the
                        // returned array is left null.
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // The row flip happens only on success. A false retCode returns the
                        // #VALUE! cell and discards outputData.
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.Sinh over one range with the same steps as TA_SIN, producing one column
            /// of results with #N/A at unfilled rows.
            /// </summary>
            public static System.Object[,] TA_SINH(System.Object[] InputRange) {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    // The lookback is fixed (no arguments), so CalculateIO gets the same value on
                    // every call.
                    int lookback = TAPInternal.TAPCore.SinhLookback();
                    int numDataRanges = 1;
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // Sinh writes into outputData and reports its produced row count through
                        // notUsedNbElement1, which is compared with actualNumElements next.
                        bool retCode = TAPInternal.TAPCore.Sinh(startIdx, endIdx, outbegIdx, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    // Integer division leaves the middle row of an odd row count
                                    // untouched, which is where it belongs after a reversal.
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.Sma over one range with an optional time period. The period is
            /// converted before any lock is taken, so a bad argument returns #VALUE! without
            /// touching the lock or the input order.
            /// </summary>
            public static System.Object[,] TA_SMA(System.Object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod) {
                int optInTimePeriod;
                // ConvertParamToInt falls back to 30 when TimePeriod does not supply a value. On a
                // false return, the function returns before Array.Reverse, so the input array is
                // not altered.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out optInTimePeriod)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    // This early return does not release the lock, which is correct because
                    // AcquireByUDF has not been called yet on this path.
                    return error;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    // The lookback depends on optInTimePeriod, so a longer period can raise
                    // outbegIdx and add more leading #N/A rows.
                    int lookback = TAPInternal.TAPCore.SmaLookback(optInTimePeriod);
                    int numDataRanges = 1;
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // The converted period goes to both SmaLookback and Sma. Changing one
                        // without the other would break the agreement between the #N/A rows set
                        // here and the rows Sma fills.
                        bool retCode = TAPInternal.TAPCore.Sma(startIdx, endIdx, outbegIdx, optInTimePeriod, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.Sqrt over one range and returns one column, using the same padding,
            /// reversal and lock handling as TA_SIN.
            /// </summary>
            public static System.Object[,] TA_SQRT(System.Object[] InputRange) {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    int lookback = TAPInternal.TAPCore.SqrtLookback();
                    int numDataRanges = 1;
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns early with only #N/A rows when CalculateIO leaves no room for
                        // results, releasing the lock before leaving.
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // Sqrt's boolean result decides below whether outputData is returned or
                        // replaced by #VALUE!.
                        bool retCode = TAPInternal.TAPCore.Sqrt(startIdx, endIdx, outbegIdx, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.StdDev over one range with an optional integer period and an optional
            /// double multiplier. Both are converted before the lock is taken, and either
            /// conversion failing returns #VALUE!.
            /// </summary>
            public static System.Object[,] TA_STDDEV(System.Object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod, [System.Runtime.InteropServices.Optional] object NbDev) {
                int optInTimePeriod;
                // The period defaults to 5 when TimePeriod gives no value.
                if (!Utilities.ConvertParamToInt(TimePeriod, 5, out optInTimePeriod)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                double optInNbDev;
                // NbDev is read as a double with a default of 1.0, through ConvertParamToDouble
                // rather than the integer converter.
                if (!Utilities.ConvertParamToDouble(NbDev, 1.0E+0, out optInNbDev)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    // Both converted arguments go to StdDevLookback, so the leading #N/A count
                    // follows whatever that lookback returns for this pair.
                    int lookback = TAPInternal.TAPCore.StdDevLookback(optInTimePeriod, optInNbDev);
                    int numDataRanges = 1;
                    int numDataColumns = 1;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // The same period and multiplier are passed again, keeping the computed
                        // rows consistent with the lookback used to size outputData.
                        bool retCode = TAPInternal.TAPCore.StdDev(startIdx, endIdx, outbegIdx, optInTimePeriod, optInNbDev, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.Stoch over three parallel ranges and returns two result columns. Five
            /// optional settings are converted first: three integer periods and two moving-average
            /// types read through ConvertMATypeToInt. Any one failing returns #VALUE! before the
            /// inputs are reversed or the lock is taken.
            /// </summary>
            public static System.Object[,] TA_STOCH(System.Object[] HighRange, Object[] LowRange, Object[] CloseRange, [System.Runtime.InteropServices.Optional] object FastK_Period, [System.Runtime.InteropServices.Optional] object SlowK_Period, [System.Runtime.InteropServices.Optional] object SlowK_MAType, [System.Runtime.InteropServices.Optional] object SlowD_Period, [System.Runtime.InteropServices.Optional] object SlowD_MAType) {
                int optInFastK_Period;
                // FastK_Period defaults to 5. The conversions run in argument order, and the first
                // failure stops the rest.
                if (!Utilities.ConvertParamToInt(FastK_Period, 5, out optInFastK_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInSlowK_Period;
                if (!Utilities.ConvertParamToInt(SlowK_Period, 3, out optInSlowK_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInSlowK_MAType;
                // MA types use their own converter with a default of 0. The integer is passed to
                // TAPCore unchanged.
                if (!Utilities.ConvertMATypeToInt(SlowK_MAType, 0, out optInSlowK_MAType)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInSlowD_Period;
                // SlowD_Period defaults to 3, the same as SlowK_Period.
                if (!Utilities.ConvertParamToInt(SlowD_Period, 3, out optInSlowD_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInSlowD_MAType;
                if (!Utilities.ConvertMATypeToInt(SlowD_MAType, 0, out optInSlowD_MAType)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // All three ranges are reversed together, so row i of HighRange, LowRange and
                // CloseRange still refer to the same position after the flip.
                if (!topToBottom) {
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try {
                    // All five converted settings feed StochLookback, so changing any period or
                    // type can move outbegIdx.
                    int lookback = TAPInternal.TAPCore.StochLookback(optInFastK_Period, optInSlowK_Period, optInSlowK_MAType, optInSlowD_Period, optInSlowD_MAType);
                    // Three input ranges go to CalculateIO, and the output has two columns per
                    // row.
                    int numDataRanges = 3;
                    int numDataColumns = 2;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, HighRange, LowRange, CloseRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        // The #N/A fill covers both columns of each leading row, because the inner
                        // loop runs over outputData.GetLength(1).
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // Stoch gets the span, the offset, all five settings, the two-column
                        // output array and the three ranges, in that order.
                        bool retCode = TAPInternal.TAPCore.Stoch(startIdx, endIdx, outbegIdx, optInFastK_Period, optInSlowK_Period, optInSlowK_MAType, optInSlowD_Period, optInSlowD_MAType, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, HighRange, LowRange, CloseRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            // Padding covers every column of the missing rows, so neither result
                            // column is left with null cells.
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                // Each column is reversed on its own over the same rows. With
                                // outnbElement = 4, each column swaps rows 0↔3 and 1↔2, and the
                                // two values in a row stay on the same row.
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.StochF over three parallel ranges and returns two columns. It takes two
            /// optional integer periods and one MA type, all converted before the lock is taken.
            /// </summary>
            public static System.Object[,] TA_STOCHF(System.Object[] HighRange, Object[] LowRange, Object[] CloseRange, [System.Runtime.InteropServices.Optional] object FastK_Period, [System.Runtime.InteropServices.Optional] object FastD_Period, [System.Runtime.InteropServices.Optional] object FastD_MAType) {
                int optInFastK_Period;
                // FastK_Period defaults to 5 and FastD_Period to 3. A failed conversion returns
                // #VALUE! with the inputs left unreversed.
                if (!Utilities.ConvertParamToInt(FastK_Period, 5, out optInFastK_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInFastD_Period;
                if (!Utilities.ConvertParamToInt(FastD_Period, 3, out optInFastD_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInFastD_MAType;
                // ConvertMATypeToInt defaults FastD_MAType to 0, and a false result ends the call
                // with #VALUE!.
                if (!Utilities.ConvertMATypeToInt(FastD_MAType, 0, out optInFastD_MAType)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try {
                    // The lookback uses the three converted settings, and the call below repeats
                    // them.
                    int lookback = TAPInternal.TAPCore.StochFLookback(optInFastK_Period, optInFastD_Period, optInFastD_MAType);
                    int numDataRanges = 3;
                    int numDataColumns = 2;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, HighRange, LowRange, CloseRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        // An output with no room for results comes back as #N/A in both columns
                        // rather than as an error.
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // StochF fills both columns of outputData directly, and notUsedNbElement1
                        // reports how many rows it produced.
                        bool retCode = TAPInternal.TAPCore.StochF(startIdx, endIdx, outbegIdx, optInFastK_Period, optInFastD_Period, optInFastD_MAType, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, HighRange, LowRange, CloseRange);
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                // Both columns are flipped when the inputs were reversed, so every
                                // row keeps its values aligned with the caller's input row.
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Runs TAPCore.StochRsi over one range and returns two columns. It takes three
            /// optional integer settings and one MA type, all converted before the input is
            /// reversed or the lock is taken.
            /// </summary>
            public static System.Object[,] TA_STOCHRSI(System.Object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod, [System.Runtime.InteropServices.Optional] object FastK_Period, [System.Runtime.InteropServices.Optional] object FastD_Period, [System.Runtime.InteropServices.Optional] object FastD_MAType) {
                int optInTimePeriod;
                // TimePeriod defaults to 14, FastK_Period to 5 and FastD_Period to 3. Each failed
                // conversion returns a single #VALUE! cell.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out optInTimePeriod)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInFastK_Period;
                if (!Utilities.ConvertParamToInt(FastK_Period, 5, out optInFastK_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInFastD_Period;
                if (!Utilities.ConvertParamToInt(FastD_Period, 3, out optInFastD_Period)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                int optInFastD_MAType;
                // FastD_MAType defaults to 0 through the MA-type converter.
                if (!Utilities.ConvertMATypeToInt(FastD_MAType, 0, out optInFastD_MAType)) {
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    return error;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom) {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try {
                    // All four settings go into the lookback, and together they decide how many
                    // leading rows stay #N/A.
                    int lookback = TAPInternal.TAPCore.StochRsiLookback(optInTimePeriod, optInFastK_Period, optInFastD_Period, optInFastD_MAType);
                    // There is one input range but two output columns, so numDataRanges and
                    // numDataColumns differ here, unlike the single-column functions above.
                    int numDataRanges = 1;
                    int numDataColumns = 2;
                    int outbegIdx;
                    int outnbElement;
                    int startIdx;
                    int endIdx;
                    if (Utilities.CalculateIO(numDataRanges, lookback, out startIdx, out outnbElement, out endIdx, out outbegIdx, InputRange)) {
                        object[,] outputData = new object[outnbElement, numDataColumns];
                        int actualNumElements = outnbElement - outbegIdx;
                        for (int j = 0; j < outbegIdx; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int j = outbegIdx + actualNumElements; j < outnbElement; j++) {
                            for (int k = 0; k < outputData.GetLength(1); k++) {
                                outputData[j, k] = ADXExcelError.xlErrNA;
                            }
                        }
                        if (actualNumElements == 0) {
                            Locks.ReleaseByUDF();
                            return outputData;
                        }

                        int notUsedBegIdx1 = 0;
                        int notUsedNbElement1 = 0;
                        // StochRsi gets the same four settings as its lookback, so the rows it
                        // fills match the rows sized by CalculateIO.
                        bool retCode = TAPInternal.TAPCore.StochRsi(startIdx, endIdx, outbegIdx, optInTimePeriod, optInFastK_Period, optInFastD_Period, optInFastD_MAType, outputData, ref notUsedBegIdx1, ref notUsedNbElement1, InputRange);
                        // Missing rows after the produced count are padded with #N/A across both
                        // columns.
                        if (notUsedNbElement1 != actualNumElements) {
                            for (int j = outbegIdx + notUsedNbElement1; j < outbegIdx + actualNumElements; j++) {
                                for (int k = 0; k < outputData.GetLength(1); k++) {
                                    outputData[j, k] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (retCode) {
                            if (!topToBottom) {
                                for (int i = 0; i < numDataColumns; i++) {
                                    for (int j = 0; j < outnbElement / 2; j++) {
                                        object swapHelper = outputData[outnbElement - j - 1, i];
                                        outputData[outnbElement - j - 1, i] = outputData[j, i];
                                        outputData[j, i] = swapHelper;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return outputData;
                        }
                    }
                    // The #VALUE! cell is returned when CalculateIO is false or StochRsi fails.
                    // The lock is released just before returning.
                    object[,] error = new object[1, 1];
                    error[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return error;
                } catch {
                    // Releasing before rethrowing keeps the shared lock from staying held after an
                    // exception in any step inside the try.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }
        }
    }
}
