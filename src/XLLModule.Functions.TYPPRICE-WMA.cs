/*
 * Provides worksheet functions that each take one or three parallel column ranges and return one
 * result column whose height is the row count `Utilities.CalculateIO` reports. Optional numeric
 * arguments are parsed first, and a bad value returns a 1x1 #VALUE! before anything else runs.
 * When the calculation order is not top-to-bottom, the input arrays are reversed in place and the
 * result column is flipped back at the end. Each call holds a shared reader lock from `Locks`
 * while `TAPInternal.TAPCore` computes into the output array, so calls can run side by side but
 * not during a settings change. Rows without a computed value hold #N/A, and a failed setup or
 * core call returns a 1x1 #VALUE!.
 */
[assembly: System.Reflection.AssemblyVersionAttribute("2.5.3508.39312")]

namespace TALibProExcel
{
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Windows.Forms;

    using Microsoft.VisualBasic.PowerPacks;

    using AddinExpress.MSO;

    public partial class XLLModule : ADXXLLModule
    {
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Takes three parallel ranges and no extra arguments, so no argument parsing comes
            /// before the orientation step; the result is one column that is `firstDim` rows tall.
            /// </summary>
            public static object[,] TA_TYPPRICE(object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                // The orientation is read once, so the same value decides both the input reversal
                // here and the output flip near the end; reading it twice could mix the two
                // orders.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // `Array.Reverse` works in place on the arrays the caller passed. All three
                    // are reversed together so that a given index still refers to the same row in
                    // each range. This happens before the lock is taken.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // From here on, every way out must release this reader lock exactly once: the
                // empty-result shortcut, the success return, the #VALUE! return and the catch
                // block each call `ReleaseByUDF` themselves.
                Locks.AcquireByUDF();

                try
                {
                    // The lookback is fetched under the lock and handed to `CalculateIO`.
                    // `CalculateIO` turns it, together with the ranges, into the first and end
                    // indexes the core reads and the output height `firstDim`. It also yields
                    // `firstDimOffset`, the number of leading rows that get no value.
                    int TypLookBack = TAPInternal.TAPCore.TypPriceLookback();
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The leading 3 matches the three ranges that follow. When this returns false,
                    // the whole branch is skipped and the call ends in the 1x1 #VALUE! below.
                    bool calculationSucceeded = Utilities.CalculateIO(3, TypLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, HighRange, LowRange, CloseRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // Number of rows left after the leading padding. For example, with
                        // firstDim = 10 and firstDimOffset = 3, resultCount is 7, and rows 0 to 2
                        // hold #N/A.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            // `_out` has a single column, so this inner loop runs exactly once for
                            // each padded row.
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // Here `firstDim` equals `firstDimOffset`, so every row is already
                            // #N/A and the core is never called. No flip is needed, because an
                            // all-#N/A column reads the same in either order.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        // The core sets both counters by reference. Only `outNbElement` is read
                        // afterwards, to decide how much tail padding is needed.
                        int outBegIdx = 0, outNbElement = 0;

                        //Call Typical Price
                        bool success = TAPInternal.TAPCore.TypPrice(firstIdx, endIdx, firstDimOffset, _out, ref outBegIdx, ref outNbElement, HighRange, LowRange, CloseRange);

                        // When the core fills fewer rows than expected, the unfilled tail is
                        // padded with #N/A so that no cell is returned as null. For example, with
                        // firstDimOffset = 3, resultCount = 7 and outNbElement = 5, rows 8 and 9
                        // become #N/A.
                        if (outNbElement != resultCount)
                        {
                            // When `outNbElement` equals or exceeds `resultCount`, the enclosing
                            // test or the loop bound keeps this from running, so only an actual
                            // shortfall is padded.
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // When the core reports failure, the partly filled `_out` is discarded and
                        // control drops through to the 1x1 #VALUE! return.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                // This loop runs once because the output has one column.
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    // Rows are swapped from both ends toward the middle. For
                                    // example, with `firstDim` = 5, the pairs (0,4) and (1,3) are
                                    // swapped and row 2 stays put. The leading #N/A rows therefore
                                    // end up at the bottom, in the caller's original row order.
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // The lock is released before the return, because a normal return does
                            // not pass through the catch block.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // Reached when `CalculateIO` fails or the core returns false; in both cases
                    // the whole result collapses to one #VALUE! cell.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The lock is released before the bare `throw`, which rethrows the original
                    // exception unchanged. Without this release, a failing call would leave a
                    // reader hold that blocks `AcquireForSettingChanges` indefinitely.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Three ranges plus three optional periods, with 7, 14 and 28 passed as their
            /// fallbacks. All three periods are validated before the inputs are touched.
            /// </summary>
            public static object[,] TA_ULTOSC(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod1, [Optional] object TimePeriod2, [Optional] object TimePeriod3)
            {
                int timePeriod1;
                // An unconvertible value returns #VALUE! at once. Because this happens before the
                // reversal and the lock, nothing has to be undone or released.
                if (!Utilities.ConvertParamToInt(TimePeriod1, 7, out timePeriod1))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }
                int timePeriod2;
                if (!Utilities.ConvertParamToInt(TimePeriod2, 14, out timePeriod2))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }
                int timePeriod3;
                if (!Utilities.ConvertParamToInt(TimePeriod3, 28, out timePeriod3))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }

                // As in `TA_TYPPRICE`, the orientation is read once and drives both the input
                // reversal and the later output flip.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The arrays are reversed in place and together, before the lock is taken.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                Locks.AcquireByUDF();

                try
                {
                    // The lookback depends on all three periods, so changing any of them can
                    // change `firstDimOffset` and the number of leading #N/A rows.
                    int UltOscLookBack = TAPInternal.TAPCore.UltOscLookback(timePeriod1, timePeriod2, timePeriod3);
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The three ranges are passed in the same order the core call uses below.
                    bool calculationSucceeded = Utilities.CalculateIO(3, UltOscLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, HighRange, LowRange, CloseRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // Same layout as above: resultCount is the number of rows following the
                        // leading padding.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // All rows are #N/A at this point, so the lock is released and the
                            // array is returned unflipped.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        int outBegIdx = 0, outNbElement = 0;

                        //Call Ultimate Oscillator
                        bool success = TAPInternal.TAPCore.UltOsc(firstIdx, endIdx, firstDimOffset, timePeriod1, timePeriod2, timePeriod3, _out, ref outBegIdx, ref outNbElement, HighRange, LowRange, CloseRange);

                        // As in `TA_TYPPRICE`, rows between `firstDimOffset + outNbElement` and
                        // the end of the result block are set to #N/A when the core produced fewer
                        // values than expected.
                        if (outNbElement != resultCount)
                        {
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // Failure drops through to the single-cell #VALUE! result, and the partial
                        // `_out` is discarded.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    // This is the same end-to-end swap as before, so the flipped
                                    // output follows the caller's original row order.
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // This is the normal exit, and it releases the reader hold taken
                            // above.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // Reached when the setup or the core call fails.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The lock is released before rethrowing, so a failed call does not block
                    // setting changes.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range, with an integer period (fallback 5) and a floating-point multiplier
            /// (fallback 1).
            /// </summary>
            public static object[,] TA_VAR(object[] InputRange, [Optional] object TimePeriod, [Optional] object NbDev)
            {
                int timePeriod;
                // A failed period conversion returns #VALUE! before the lock or the reversal.
                if (!Utilities.ConvertParamToInt(TimePeriod, 5, out timePeriod))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }
                double nbDev;
                // Unlike the period, `NbDev` is converted to a double, so fractional values can be
                // passed through. A failed conversion still ends the call with #VALUE! before any
                // locking.
                if (!Utilities.ConvertParamToDouble(NbDev, 1, out nbDev))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Only the single input array is reversed here, in place.
                    Array.Reverse(InputRange);
                }

                Locks.AcquireByUDF();

                try
                {
                    // The lookback call receives `nbDev` as well as the period, and the result
                    // shapes the leading #N/A count through `CalculateIO`.
                    int VarLookBack = TAPInternal.TAPCore.VarianceLookback(timePeriod, nbDev);
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The leading 1 matches the single range that follows.
                    bool calculationSucceeded = Utilities.CalculateIO(1, VarLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, InputRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // resultCount is the number of rows following the leading padding.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // The shortcut returns an all-#N/A column without calling the core.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        int outBegIdx = 0, outNbElement = 0;

                        //Call Variance
                        bool success = TAPInternal.TAPCore.Variance(firstIdx, endIdx, firstDimOffset, timePeriod, nbDev, _out, ref outBegIdx, ref outNbElement, InputRange);

                        // Any shortfall in `outNbElement` is padded with #N/A, as in the earlier
                        // functions.
                        if (outNbElement != resultCount)
                        {
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // Only a successful core call keeps `_out`; otherwise the call returns
                        // #VALUE!.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        // Row `mid` is swapped with its mirror row `firstDim - mid
                                        // - 1`, and a middle row in an odd-height column stays
                                        // where it is.
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // The reader hold is released on the success path.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // This 1x1 #VALUE! covers both a failed `CalculateIO` and a failed core call.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The lock is released, then the original exception is rethrown unchanged.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// This has the same shape as `TA_TYPPRICE`: three parallel ranges, no optional
            /// arguments, and a one-column result.
            /// </summary>
            public static object[,] TA_WCLPRICE(object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The three arrays are reversed together in place so that their indexes stay
                    // aligned.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                Locks.AcquireByUDF();

                try
                {
                    // The lookback takes no arguments and is read under the lock before
                    // `CalculateIO` sizes the output.
                    int WclLookBack = TAPInternal.TAPCore.WclPriceLookback();
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The leading 3 matches the three ranges passed.
                    bool calculationSucceeded = Utilities.CalculateIO(3, WclLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, HighRange, LowRange, CloseRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // resultCount is the number of rows following the leading padding.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // All rows are #N/A here, so the array is returned without calling the
                            // core or flipping.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        int outBegIdx = 0, outNbElement = 0;

                        //Call Weighted Close Price
                        bool success = TAPInternal.TAPCore.WclPrice(firstIdx, endIdx, firstDimOffset, _out, ref outBegIdx, ref outNbElement, HighRange, LowRange, CloseRange);

                        // Rows the core left unfilled are set to #N/A so that no returned cell is
                        // null.
                        if (outNbElement != resultCount)
                        {
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // A false result from the core discards `_out` and falls through to
                        // #VALUE!.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        // Rows are swapped from both ends inward to restore the
                                        // caller's row order.
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // The reader hold is released on the normal return.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // Reached when the setup or the core call fails.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The reader hold is released before rethrowing the caught exception.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Three ranges plus one optional period, with 14 passed as its fallback.
            /// </summary>
            public static object[,] TA_WILLR(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // A bad period returns #VALUE! before the inputs are reversed or the lock is
                // taken.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out timePeriod))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // In-place reversal of all three arrays keeps their rows aligned for the core.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                Locks.AcquireByUDF();

                try
                {
                    // The period sets the lookback, and with it how many leading rows become #N/A.
                    int WillRLookBack = TAPInternal.TAPCore.WillRLookback(timePeriod);
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The leading 3 matches the three ranges that follow.
                    bool calculationSucceeded = Utilities.CalculateIO(3, WillRLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, HighRange, LowRange, CloseRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // resultCount is the number of rows following the leading padding.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // When no rows remain after the leading padding, the all-#N/A column
                            // is returned and the lock released.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        int outBegIdx = 0, outNbElement = 0;

                        //Call Williams' %R
                        bool success = TAPInternal.TAPCore.WillR(firstIdx, endIdx, firstDimOffset, timePeriod, _out, ref outBegIdx, ref outNbElement, HighRange, LowRange, CloseRange);

                        // A shortfall between `outNbElement` and `resultCount` is padded with
                        // #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // Only a successful core call returns `_out`.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                // The single-column flip restores the caller's order when the
                                // input was reversed.
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // The reader hold is released on success.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // A failed setup or core call collapses the result to one #VALUE! cell.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The lock is released and the exception rethrown, so a failure leaves no
                    // reader hold behind.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input range and one optional period, with 30 passed as its fallback.
            /// </summary>
            public static object[,] TA_WMA(object[] InputRange, [Optional] object TimePeriod)
            {
                int timePeriod;
                // An unconvertible period returns #VALUE! before the input is touched or the lock
                // taken.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
                {
                    object[,] _paramErr = new object[1, 1];
                    _paramErr[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    return _paramErr;
                }

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The single input array is reversed in place when the order is bottom-to-top.
                    Array.Reverse(InputRange);
                }

                Locks.AcquireByUDF();

                try
                {
                    // The lookback depends on the period, so a longer period yields more leading
                    // #N/A rows.
                    int WmaLookBack = TAPInternal.TAPCore.WmaLookback(timePeriod);
                    int firstDim, firstIdx, rowIdx, secondIdx, endIdx, firstDimOffset;
                    // The leading 1 matches the single range passed.
                    bool calculationSucceeded = Utilities.CalculateIO(1, WmaLookBack, out firstIdx, out firstDim, out endIdx, out firstDimOffset, InputRange);

                    if (calculationSucceeded)
                    {
                        //Create the _out Array that will be return for the vectorized UDF call.
                        object[,] _out = new object[firstDim, 1];
                        // resultCount is the number of rows following the leading padding.
                        int resultCount = firstDim - firstDimOffset;

                        //Fill the not reached element with #N/A
                        for (rowIdx = 0; rowIdx < firstDimOffset; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Fill the not reached element with #N/A
                        for (rowIdx = firstDimOffset + resultCount; rowIdx < firstDim; rowIdx++)
                        {
                            for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                            {
                                _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                            }
                        }

                        //Shortcut calculation if there is no value..
                        if (resultCount == 0)
                        {
                            // When `resultCount` is 0, every row is #N/A, and the core is skipped.
                            Locks.ReleaseByUDF();
                            return _out;
                        }

                        int outBegIdx = 0, outNbElement = 0;

                        //Call Weighted Moving Average
                        bool success = TAPInternal.TAPCore.Wma(firstIdx, endIdx, firstDimOffset, timePeriod, _out, ref outBegIdx, ref outNbElement, InputRange);

                        // Unfilled rows after the core's output are padded with #N/A.
                        if (outNbElement != resultCount)
                        {
                            for (rowIdx = firstDimOffset + outNbElement; rowIdx < firstDimOffset + resultCount; rowIdx++)
                            {
                                for (secondIdx = 0; secondIdx < _out.GetLength(1); secondIdx++)
                                {
                                    _out[rowIdx, secondIdx] = AddinExpress.MSO.ADXExcelError.xlErrNA;
                                }
                            }
                        }

                        // A false result from the core falls through to the #VALUE! return.
                        if (success)
                        {
                            //Revert first dimension.
                            if (!topToBottom)
                            {
                                for (secondIdx = 0; secondIdx < 1; secondIdx++)
                                {
                                    for (int mid = 0; mid < firstDim / 2; mid++)
                                    {
                                        // For example, with `firstDim` = 4, the swaps are (0,3)
                                        // and (1,2), which fully reverses the column.
                                        object tmp = _out[firstDim - mid - 1, secondIdx];
                                        _out[firstDim - mid - 1, secondIdx] = _out[mid, secondIdx];
                                        _out[mid, secondIdx] = tmp;
                                    }
                                }
                            }

                            // The lock is released before the successful return.
                            Locks.ReleaseByUDF();
                            return _out;
                        }
                    }

                    // This single-cell #VALUE! covers both a failed `CalculateIO` and a failed
                    // core call.
                    object[,] _err = new object[1, 1];
                    _err[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return _err;
                }
                catch
                {
                    // The lock is released before the original exception is rethrown.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Wraps one process-wide reader/writer lock. Worksheet function calls take the shared reader
    /// side, and settings changes take the exclusive writer side, so a settings change never
    /// overlaps a running calculation.
    /// </summary>
    internal static class Locks
    {
        /// <summary>
        /// The timeout of -1 waits indefinitely. Many function calls can hold reader locks at the
        /// same time, but none can start while a writer holds the lock.
        /// </summary>
        internal static void AcquireByUDF()
        {
            mReaderWriterLock.AcquireReaderLock(-1);
        }

        internal static void ReleaseByUDF()
        {
            // `ReaderWriterLock` tracks holds per thread, so this must run on the thread that
            // called `AcquireByUDF`, once for each acquire.
            mReaderWriterLock.ReleaseReaderLock();
        }

        internal static void AcquireForSettingChanges()
        {
            // This waits, with no timeout, until every outstanding reader hold is released, and
            // then blocks new function calls until `ReleaseForSettingChanges` runs.
            mReaderWriterLock.AcquireWriterLock(-1);
        }

        internal static void ReleaseForSettingChanges()
        {
            // This must be called on the thread that took the writer lock, and it lets waiting
            // function calls proceed.
            mReaderWriterLock.ReleaseWriterLock();
        }

        /// <summary>
        /// One static instance is shared by all four methods, so every function call and every
        /// settings change coordinates through the same lock.
        /// </summary>
        private static System.Threading.ReaderWriterLock mReaderWriterLock = new System.Threading.ReaderWriterLock();
    }
}
