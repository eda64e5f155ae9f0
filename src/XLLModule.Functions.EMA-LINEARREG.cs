/*
 * Worksheet functions for an Add-in Express XLL module, each running one TAPCore calculation over
 * a single input column and giving Excel a two-dimensional result array. Every function follows
 * the same path. It converts any optional period argument, reverses the input in place when the
 * static CalculationOrderTopToBottom flag is false, and takes the shared UDF lock. It then gets
 * the lookback from TAPCore, lets Utilities.CalculateIO size the output and prefills #N/A rows.
 * Next it runs the calculation straight into the array, pads short results with #N/A and reverses
 * the rows back. Each exit after AcquireByUDF calls ReleaseByUDF once, the rethrowing catch
 * included, and a period that fails conversion, a false CalculateIO or a failed calculation all
 * come back as one #VALUE! cell.
 */
using System;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace TALibProExcel
{

    #region ADX ADDIN MODULE

    /// <summary>
    ///   Represents the entry point for the Excel add-in which
    ///   contains Automation functions.
    /// </summary>
    public partial class XLLModule: AddinExpress.MSO.ADXXLLModule
    {
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Returns one column of TAPCore.Ema results lined up with InputRange, with #N/A where
            /// no value is produced and a single #VALUE! cell on a bad period or a failure. When
            /// the order flag is false the caller's InputRange array is reversed in place.
            /// </summary>
            public static object[,] TA_EMA(
                object[] InputRange,
                [System.Runtime.InteropServices.Optional]
                object TimePeriod
                )
            {
                // Holds the converted period, which goes to both EmaLookback and Ema, so the
                // sizing and the calculation see the same value.
                int n_TimePeriod;
                // The raw optional argument and the literal 30 go to ConvertParamToInt. A false
                // return ends the call with #VALUE! before the input is reversed or the lock is
                // taken, so this path needs no release.
                if (!TALibProExcel.Utilities.ConvertParamToInt(TimePeriod, 30, out n_TimePeriod))
                {
                    object[,] res = new object[1, 1];
                    res[0, 0] = ADXExcelError.xlErrValue;
                    return res;
                }
                // The flag is copied into a local once, so the input reversal here and the output
                // reversal near the end use the same value even if the static changes during the
                // call.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reverses the caller's array in place so the calculation works on the series
                    // in one direction. A null InputRange makes Array.Reverse throw
                    // ArgumentNullException here, outside the try, while no lock is held.
                    System.Array.Reverse(InputRange);
                }
                // From here on every return and the catch call ReleaseByUDF exactly once. There is
                // no finally block, so any new exit added inside the try must release the lock
                // itself.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The lookback for this period is passed to CalculateIO, whose outputs decide
                    // how many leading rows become #N/A.
                    int lookback = TAPInternal.TAPCore.EmaLookback(n_TimePeriod);
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    // One output column. The fill, padding and swap loops read the column count
                    // from retVal, so this is the only value that changes for multi-column
                    // results.
                    int outCols = 1;
                    // CalculateIO fills the offsets and row counts from the input. A false return
                    // skips the whole block and falls through to the #VALUE! result below.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        // Sized outRows by outCols. Rows from outRangeLength onward are left for
                        // TAPCore.Ema to write directly into this array.
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // For example, outRows = 10 and outRangeLength = 3 give nRealOutRowsCount
                        // = 7, so rows 0, 1 and 2 get #N/A here and rows 3 to 9 are reserved for
                        // results.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // With no rows left for results the array is entirely #N/A, so it is
                        // returned without calling Ema and without the row swap, which could
                        // change nothing.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        // Both are passed by reference to Ema. Only outNBElement is read
                        // afterwards, as the count of result rows written.
                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // Ema receives the offsets from CalculateIO, the period and retVal, and
                        // writes its values in place. Its bool result is kept until after the
                        // padding below.
                        bool success = TAPInternal.TAPCore.Ema(outRangeStartOffset, outRangeEndOffset, outRangeLength, n_TimePeriod, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // When Ema delivers fewer values than the rows reserved, the tail is
                        // padded with #N/A. With nRealOutRowsCount = 7 and outNBElement = 5 the
                        // loop covers rows 8 and 9; an outNBElement at or above 7 leaves it empty.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A false result discards retVal, padding included, and falls through to
                        // the #VALUE! return.
                        if (success)
                        {
                            // Undoes the input reversal so output rows follow the caller's order.
                            // The #N/A block built at the top ends up in the last outRangeLength
                            // rows.
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Swaps row r with its mirror outRows - r - 1. With outRows =
                                    // 5 the pairs (0,4) and (1,3) swap and row 2 stays; stopping
                                    // at outRows / 2 keeps any pair from being swapped back.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            // Releases the lock before the finished array goes back to Excel.
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Reached when CalculateIO returned false or Ema reported failure. The lock is
                    // still held at this point and is released just before the single #VALUE! cell
                    // is returned.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases the lock taken above, then the bare throw passes the exception on
                    // with its original stack trace.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Same pipeline as TA_EMA but with no period argument, so there is no conversion step
            /// and no early #VALUE! exit before the lock is taken.
            /// </summary>
            public static object[,] TA_EXP(
                object[] InputRange
                )
            {
                // Read once so the input flip here and the output flip at the end agree.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // In-place reversal of the caller's array, done before the lock is taken, so
                    // an exception here needs no release.
                    System.Array.Reverse(InputRange);
                }
                // Every exit from the try below releases the lock once. There is no finally to do
                // it.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // ExpLookback is called with no arguments, so nothing this method receives
                    // affects the lookback.
                    int lookback = TAPInternal.TAPCore.ExpLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // A false return means retVal is never allocated, and control drops straight
                    // to the #VALUE! cell.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Leading rows up to outRangeLength get #N/A. If outRangeLength equals
                        // outRows, the check below returns this array as it stands.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Skips the Exp call when no row is left for results.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // Exp writes into retVal at the positions set by the CalculateIO offsets
                        // and reports how many values it wrote in outNBElement.
                        bool success = TAPInternal.TAPCore.Exp(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Pads rows outRangeLength + outNBElement up to outRangeLength +
                        // nRealOutRowsCount - 1 with #N/A, so rows Exp did not fill hold #N/A
                        // instead of their default null.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only a successful array is reordered and returned. Otherwise the padded
                        // array is dropped for #VALUE!.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Mirror swap over half the rows. With outRows = 4, rows (0,3)
                                    // and (1,2) trade places.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Single failure result shared by a false CalculateIO and a failed Exp.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases before rethrowing so the lock is not left held by a failed call.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.Floor over InputRange and returns one column, with the lookback rows
            /// and unfilled rows as #N/A and failures as one #VALUE! cell.
            /// </summary>
            public static object[,] TA_FLOOR(
                object[] InputRange
                )
            {
                // The same local value controls both the input reversal and the final row swap.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The reversal changes the caller's array. It happens before AcquireByUDF, so
                    // this step runs without the lock.
                    System.Array.Reverse(InputRange);
                }
                // Paired with exactly one ReleaseByUDF on each of the four exits that follow.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The parameterless FloorLookback feeds CalculateIO below.
                    int lookback = TAPInternal.TAPCore.FloorLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // On success the out values describe the output shape; on a false return the
                    // block is skipped.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // The #N/A prefill covers every column of each lookback row because the
                        // inner loop bound comes from retVal.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // All rows are lookback rows, so the array is already complete and its
                        // order does not matter.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // The result array is passed in and filled in place; outBegIdx is passed
                        // but not read afterwards.
                        bool success = TAPInternal.TAPCore.Floor(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Covers a short write. With outRangeLength = 2, nRealOutRowsCount = 4 and
                        // outNBElement = 3, only row 5 is padded.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Padding has already run either way; only success reaches the reorder and
                        // return.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Reverses each column top to bottom, so the first result row
                                    // ends up matching the first caller row again.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Built fresh for the failure paths; retVal, if allocated, is dropped.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases the lock and lets the exception reach the caller.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtDcPeriod over InputRange and returns one result column in the
            /// caller's row order, or a single #VALUE! cell.
            /// </summary>
            public static object[,] TA_HT_DCPERIOD(
                object[] InputRange
                )
            {
                // Copied once so both reversals follow one setting.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Input reversal in place, ahead of the lock, so an exception here never
                    // leaves the lock held.
                    System.Array.Reverse(InputRange);
                }
                // Acquired only after the input is ready; released on every exit below.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // HtDcPeriodLookback takes no period, so the method has no argument conversion
                    // step.
                    int lookback = TAPInternal.TAPCore.HtDcPeriodLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // The first argument is the literal 1 in every function here; the six other
                    // values come from the lookback and the input.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Rows 0 to outRangeLength - 1 are the lookback rows set to #N/A.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No room for results, so the call returns early with the lock released.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // HtDcPeriod writes into retVal at the positions set by the CalculateIO
                        // offsets, and its write count comes back in outNBElement.
                        bool success = TAPInternal.TAPCore.HtDcPeriod(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Any reserved row past the written count gets #N/A, keeping the output
                        // free of empty cells.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // On failure, control falls to the #VALUE! block and this array is
                        // discarded.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Swaps row pairs from both ends toward the middle. An odd row
                                    // count leaves the centre row where it is.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Covers both a false CalculateIO and a false HtDcPeriod.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Matches the AcquireByUDF above for the exception path.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtDcPhase over InputRange and returns one column aligned with the
            /// caller's rows, with #N/A for rows without a value.
            /// </summary>
            public static object[,] TA_HT_DCPHASE(
                object[] InputRange
                )
            {
                // One read of the flag keeps the input and output orders consistent within the
                // call.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Flips the caller's array in place before any locking.
                    System.Array.Reverse(InputRange);
                }
                // The lock covers the lookback, CalculateIO and the calculation. Each return
                // inside releases it first.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The parameterless HtDcPhaseLookback result drives the number of leading #N/A
                    // rows through CalculateIO.
                    int lookback = TAPInternal.TAPCore.HtDcPhaseLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // Any false return here yields #VALUE! regardless of the input contents.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // For example, outRows = 6 and outRangeLength = 6 give nRealOutRowsCount =
                        // 0, so all six rows become #N/A and the early return below fires.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns the all-#N/A array without running HtDcPhase.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // Fills retVal in place from the prepared input and offsets.
                        bool success = TAPInternal.TAPCore.HtDcPhase(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Covers the case where HtDcPhase wrote fewer rows than reserved. The loop
                        // starts right after the last written row.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only here does the row order get restored.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // The swap loop runs per column, although this function has
                                    // only one.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Error cell returned when sizing or the calculation fails.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Exception path: release, then rethrow unchanged.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtPhasor and returns two result columns per row, with the same #N/A and
            /// #VALUE! handling as the one-column functions.
            /// </summary>
            public static object[,] TA_HT_PHASOR(
                object[] InputRange
                )
            {
                // Governs both the input flip and the flip of both output columns.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reverses the single input column in place before locking.
                    System.Array.Reverse(InputRange);
                }
                // Each of the following exits releases exactly once.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // HtPhasorLookback takes no arguments.
                    int lookback = TAPInternal.TAPCore.HtPhasorLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    // Two output columns. The #N/A loops and the row swap all use
                    // retVal.GetLength(1), so both columns get the same treatment and each row
                    // keeps its pair when rows are reversed.
                    int outCols = 2;
                    // CalculateIO sizes rows only; the column count comes from outCols above.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Both columns of each lookback row are set to #N/A.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No result rows, so the two-column #N/A array goes back unchanged.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // HtPhasor writes both columns of retVal in place; outNBElement counts
                        // rows, not cells.
                        bool success = TAPInternal.TAPCore.HtPhasor(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Padding fills both columns of each unwritten row, so a short write
                        // cannot leave one column filled and the other null.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // The swap below runs only for a successful calculation.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Each column is reversed separately with the same row pairs,
                                    // so the two values of a row move together.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Failure still returns a 1 x 1 array, not a two-column one.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases the lock and rethrows.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtSine and returns two columns per input row, ordered like the caller's
            /// input.
            /// </summary>
            public static object[,] TA_HT_SINE(
                object[] InputRange
                )
            {
                // One flag read for the whole call.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The caller's array is reordered in place here.
                    System.Array.Reverse(InputRange);
                }
                // Lock held from this point until one of the releases below.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // HtSineLookback takes no arguments.
                    int lookback = TAPInternal.TAPCore.HtSineLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    // Two result columns. Every loop below bounds its inner index with
                    // retVal.GetLength(1) and so covers both.
                    int outCols = 2;
                    // A false return skips to the #VALUE! result at the end.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Both columns of the lookback rows get #N/A.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Early return when no results fit; the array needs no reordering.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // HtSine writes both columns into retVal in place and reports its row
                        // count in outNBElement.
                        bool success = TAPInternal.TAPCore.HtSine(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // With nRealOutRowsCount = 3 and outNBElement = 1, rows outRangeLength + 1
                        // and outRangeLength + 2 are padded in both columns.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A failed HtSine never reaches the swap.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // The same row pairs are swapped in both columns, keeping each
                                    // row's two values side by side.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Single-cell #VALUE! for every failure path inside the lock.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Release, then rethrow the caught exception unchanged.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtTrendline over InputRange and returns one column, #N/A-filled where
            /// no value exists.
            /// </summary>
            public static object[,] TA_HT_TRENDLINE(
                object[] InputRange
                )
            {
                // Keeps input reversal and output reversal on the same setting.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // In-place reversal before the lock, so this step needs no release if it
                    // throws.
                    System.Array.Reverse(InputRange);
                }
                // Balanced by the ReleaseByUDF calls on each exit below.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The parameterless HtTrendlineLookback result goes to CalculateIO.
                    int lookback = TAPInternal.TAPCore.HtTrendlineLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // Supplies the offsets and row counts used by all the steps below.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Marks the lookback rows before any results are written.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Avoids calling HtTrendline when no result row exists.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // Results go into retVal in place; the returned bool decides between this
                        // array and #VALUE!.
                        bool success = TAPInternal.TAPCore.HtTrendline(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Pads the gap between the last written row and the end of the reserved
                        // rows.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only a successful run is reordered and returned.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Half-range mirror swap. With outRows = 7 rows 0 to 2 swap
                                    // with 6 to 4 and row 3 stays.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Failure result for a false CalculateIO or a failed HtTrendline.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Release on the exception path, then rethrow.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.HtTrendMode over InputRange and returns one column aligned with the
            /// caller's rows.
            /// </summary>
            public static object[,] TA_HT_TRENDMODE(
                object[] InputRange
                )
            {
                // One read of the flag governs both reversals.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Changes the caller's array in place before locking.
                    System.Array.Reverse(InputRange);
                }
                // Every exit below releases the lock once.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // HtTrendModeLookback takes no arguments.
                    int lookback = TAPInternal.TAPCore.HtTrendModeLookback();
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // CalculateIO decides the output shape; false leads to #VALUE!.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Fills lookback rows with #N/A in every column.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // All rows are lookback rows, so the call returns without computing
                        // anything.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // HtTrendMode writes into retVal in place and reports its count in
                        // outNBElement.
                        bool success = TAPInternal.TAPCore.HtTrendMode(outRangeStartOffset, outRangeEndOffset, outRangeLength, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Fills reserved rows that HtTrendMode left unwritten with #N/A.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Failure skips both the reorder and this return.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Restores the caller's row order by mirroring rows around the
                                    // middle.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // One #VALUE! cell covers every non-exception failure inside the lock.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases before the exception leaves the method.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.Kama with a converted period over InputRange and returns one column, or
            /// one #VALUE! cell on a bad period or failure.
            /// </summary>
            public static object[,] TA_KAMA(
                object[] InputRange,
                [System.Runtime.InteropServices.Optional]
                object TimePeriod
                )
            {
                // The converted period is shared by KamaLookback and Kama so sizing and
                // calculation agree.
                int n_TimePeriod;
                // The literal 30 goes to ConvertParamToInt with the raw argument. Failure returns
                // before the input is changed or the lock is taken.
                if (!TALibProExcel.Utilities.ConvertParamToInt(TimePeriod, 30, out n_TimePeriod))
                {
                    object[,] res = new object[1, 1];
                    res[0, 0] = ADXExcelError.xlErrValue;
                    return res;
                }
                // Copied locally so a change to the static mid-call cannot leave the output in the
                // wrong order.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // In-place reversal of the caller's array, outside the lock.
                    System.Array.Reverse(InputRange);
                }
                // From here every exit must call ReleaseByUDF, as each one below does.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The lookback depends on the period, so a larger period can push more leading
                    // rows into the #N/A block.
                    int lookback = TAPInternal.TAPCore.KamaLookback(n_TimePeriod);
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // A false return falls through to #VALUE!.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // Lookback rows become #N/A before Kama runs.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No space for results, so the call returns the all-#N/A array.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // Kama gets the same period used for the lookback and writes into retVal
                        // in place.
                        bool success = TAPInternal.TAPCore.Kama(outRangeStartOffset, outRangeEndOffset, outRangeLength, n_TimePeriod, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Pads any reserved rows beyond the count Kama reported.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only success leads to the reorder and return.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Mirrors rows so results follow the caller's original order.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Returned when CalculateIO or Kama fails, after releasing the lock.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Release and rethrow on any exception inside the try.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
            /// <summary>
            /// Runs TAPCore.LinearReg with a converted period over InputRange and returns one
            /// column, or one #VALUE! cell.
            /// </summary>
            public static object[,] TA_LINEARREG(
                object[] InputRange,
                [System.Runtime.InteropServices.Optional]
                object TimePeriod
                )
            {
                // Period shared by LinearRegLookback and LinearReg.
                int n_TimePeriod;
                // Unlike the two period functions above, ConvertParamToInt gets the literal 14
                // here. A false return exits before any locking.
                if (!TALibProExcel.Utilities.ConvertParamToInt(TimePeriod, 14, out n_TimePeriod))
                {
                    object[,] res = new object[1, 1];
                    res[0, 0] = ADXExcelError.xlErrValue;
                    return res;
                }
                // Single read of the order flag for the whole call.
                bool topToBottom = TALibProExcel.XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reverses the caller's array in place; a null array throws here, before the
                    // lock.
                    System.Array.Reverse(InputRange);
                }
                // Released exactly once on each exit below, including the catch.
                TALibProExcel.Locks.AcquireByUDF();
                try
                {
                    // The lookback comes from the converted period and goes to CalculateIO.
                    int lookback = TAPInternal.TAPCore.LinearRegLookback(n_TimePeriod);
                    int outRangeStartOffset;
                    int outRows;
                    int outRangeEndOffset;
                    int outRangeLength;
                    int outCols = 1;
                    // A false return skips straight to the #VALUE! result.
                    if (Utilities.CalculateIO(1, lookback, out outRangeStartOffset, out outRows, out outRangeEndOffset, out outRangeLength, InputRange))
                    {
                        object[,] retVal = new object[outRows, outCols];
                        //We put NA() in the lookback period cells
                        int nRealOutRowsCount = outRows - outRangeLength;
                        // For example, outRows = 20 and outRangeLength = 13 give nRealOutRowsCount
                        // = 7, so rows 0 to 12 are #N/A and rows 13 to 19 are reserved.
                        for (int i = 0; i < outRangeLength; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outRangeLength + nRealOutRowsCount; i < outRows; ++i)
                        {
                            for (int j = 0; j < retVal.GetLength(1); ++j)
                            {
                                retVal[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns the all-#N/A array when no result rows exist.
                        if (nRealOutRowsCount == 0)
                        {
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }

                        int outBegIdx = 0;
                        int outNBElement = 0;
                        // LinearReg fills retVal in place and reports how many rows it wrote.
                        bool success = TAPInternal.TAPCore.LinearReg(outRangeStartOffset, outRangeEndOffset, outRangeLength, n_TimePeriod, retVal, ref outBegIdx, ref outNBElement, InputRange);
                        // Pads rows past the reported count with #N/A so reserved rows are never
                        // left null.
                        if (outNBElement != nRealOutRowsCount)
                        {
                            for (int i = outRangeLength + outNBElement; i < outRangeLength + nRealOutRowsCount; ++i)
                            {
                                for (int j = 0; j < retVal.GetLength(1); ++j)
                                {
                                    retVal[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A failed LinearReg skips the reorder and returns #VALUE! instead.
                        if (success)
                        {
                            if (!topToBottom)
                            {
                                //reverse the result columns
                                for (int c = 0; c < outCols; ++c)
                                {
                                    // Row swap that undoes the earlier input reversal.
                                    for (int r = 0; r < outRows / 2; ++r)
                                    {
                                        object temp = retVal[outRows - r - 1, c];
                                        retVal[outRows - r - 1, c] = retVal[r, c];
                                        retVal[r, c] = temp;
                                    }
                                }
                            }
                            TALibProExcel.Locks.ReleaseByUDF();
                            return retVal;
                        }
                    }
                    // Single #VALUE! cell for failures inside the lock.
                    object[,] ret = new object[1, 1];
                    ret[0, 0] = ADXExcelError.xlErrValue;
                    TALibProExcel.Locks.ReleaseByUDF();
                    return ret;

                }
                catch
                {
                    // Releases the lock, then rethrows with the original stack trace.
                    TALibProExcel.Locks.ReleaseByUDF();
                    throw;
                }
            }
        }
    }

    #endregion ADX ADDIN MODULE
}
