/*
 * Exposes ten worksheet functions, each wrapping one TAPCore routine and returning its results as
 * a block of cells. Each follows the same path. Any optional parameters are converted first, and
 * any failure returns one #VALUE! cell. When CalculationOrderTopToBottom is false the input arrays
 * are reversed in place. Then the shared Locks gate is taken, Utilities.CalculateIO sizes the
 * output from the inputs and the lookback, and rows with no core value are filled with #N/A. The
 * core routine fills the rest, and the rows are flipped back before return. Every exit after
 * AcquireByUDF, including the rethrow, calls ReleaseByUDF once.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using TAPInternal;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Returns an lEnd-by-1 block, or a single #VALUE! cell when parameter conversion,
            /// CalculateIO or the core call fails.
            /// </summary>
            public static object[,] TA_AROONOSC(object[] HighRange,
                object[] LowRange, [Optional] object TimePeriod)
            {
                int lTimePeriod;
                // Conversion runs before any reversal or locking, so this early return needs no
                // ReleaseByUDF and leaves the caller's arrays unchanged. The raw argument is
                // passed to ConvertParamToInt together with 14.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out lTimePeriod))
                {
                    object[,] retValue1 = new object[1, 1];
                    retValue1[0, 0] = ADXExcelError.xlErrValue;
                    return retValue1;
                }
                // Read once into a local so that the input reversal here and the output reversal
                // at the end are decided by the same value.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Array.Reverse works in place, so the caller's arrays come back reversed.
                    // Both arrays are reversed together, so row k of HighRange still lines up with
                    // row k of LowRange.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                }
                // From here on, each exit path calls ReleaseByUDF exactly once, and so does the
                // catch. Any return added inside the try must release the lock before leaving.
                Locks.AcquireByUDF();
                try
                {
                    // The lookback depends on lTimePeriod, so a different period changes how
                    // CalculateIO splits the rows.
                    int lookBack = TAPCore.AroonOscLookback(lTimePeriod);
                    // Kept equal to the number of arrays in the jagged array handed to CalculateIO
                    // and to the core call.
                    int numInputs = 2;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The input arrays go here in the same order as in the core call below.
                    // CalculateIO sets lBeg, lEnd, endIdx and outEnd from them and the lookback. A
                    // false result ends in a single #VALUE! cell.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { HighRange, LowRange });
                    if (CalcOk)
                    {
                        // lEnd rows and one column, because the core call writes a single result
                        // series into this array.
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        // Rows 0 to outEnd - 1 get #N/A up front. The reset loop below counts core
                        // rows from outEnd, so these rows come before any core result. Example:
                        // lEnd 10 and outEnd 3 prefill rows 0 to 2.
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // A lenOut of 0 means outEnd equals lEnd and every row already holds #N/A.
                        // The core call is then skipped, and no reversal is needed because all
                        // cells are equal.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        // Both start at zero and go to the core call by ref; after the call only
                        // outNbElement is read.
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        bool RetCode = TAPCore.AroonOsc(lBeg, endIdx, outEnd, lTimePeriod, output,
                            ref outBegIdx, ref outNbElement, new object[][] { HighRange, LowRange });
                        // When outNbElement is smaller than lenOut, the rows from outEnd + outNbElement
                        // up to lEnd are set back to #N/A so they never come back as empty cells.
                        // Example: lEnd 20 and outEnd 14 give lenOut 6, and an outNbElement of 4
                        // resets rows 18 and 19. An outNbElement above lenOut leaves the loop empty.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // With a false RetCode this branch is skipped and control falls through to
                        // the #VALUE! block below, so a partly filled output is never returned.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Swaps row j with row lEnd - j - 1 for the first half. With
                                    // lEnd 5, rows 0 and 4 swap, rows 1 and 3 swap, and row 2
                                    // stays. This undoes the input reversal and also moves the
                                    // #N/A prefix to the bottom: outEnd 3 with lEnd 10 leaves #N/A
                                    // in rows 7 to 9.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // Reached when CalculateIO returns false or the core call returns false.
                    // Unlike the early parameter failures, this path holds the lock, so it
                    // releases before returning.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // Releases before rethrowing, so an exception from the lookback, CalculateIO
                    // or the core call does not leave the gate held. The bare throw keeps the
                    // original exception and its stack.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input and no optional parameter, so there is no early #VALUE! return: the flow
            /// starts straight at the reversal check.
            /// </summary>
            public static object[,] TA_ASIN(object[] InputRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reversed in place, so the caller's array is changed too. The output flip
                    // below restores the original row order for the result.
                    Array.Reverse(InputRange);
                }
                // Taken after the reversal and released on every exit below, including the catch.
                Locks.AcquireByUDF();
                try
                {
                    // Takes no period, so the #N/A prefix depends only on the lookback and on what
                    // CalculateIO reads from the input.
                    int lookBack = TAPCore.AsinLookback();
                    int numInputs = 1;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { InputRange });
                    if (CalcOk)
                    {
                        // A single output column, matching the one series the core call writes.
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        // Rows before outEnd get #N/A here before the core call runs.
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // When no row is left for the core (outEnd equal to lEnd), the all-#N/A
                        // block is returned without calling the core.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // outEnd, lBeg and endIdx come straight from CalculateIO, and output is
                        // filled in place.
                        bool RetCode = TAPCore.Asin(lBeg, endIdx, outEnd, output,
                            ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // Rows from outEnd + outNbElement up to lEnd are reset to #N/A when outNbElement
                        // is smaller than lenOut.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only a true RetCode returns the filled block; otherwise the code falls
                        // through to the #VALUE! cell.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Flips all lEnd rows, the #N/A prefix included. With lEnd 4
                                    // the loop runs for j 0 and 1, swapping rows 0 and 3, then
                                    // rows 1 and 2.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // The single #VALUE! cell for a failed CalculateIO or core call; the lock is
                    // released before returning.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released before the exception leaves the method.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Same single-input flow as TA_ASIN; only the lookback and core call differ.
            /// </summary>
            public static object[,] TA_ATAN(object[] InputRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Reversal happens before the lock is taken, so it touches only the caller's
                    // array and no shared state.
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback takes no arguments and feeds CalculateIO's split of the rows.
                    int lookBack = TAPCore.AtanLookback();
                    int numInputs = 1;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { InputRange });
                    if (CalcOk)
                    {
                        // One column; the row count lEnd comes from CalculateIO, not directly from
                        // the input length.
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Short-circuits with all rows #N/A when CalculateIO leaves no room for
                        // core results.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // The core writes into output in place; RetCode and outNbElement decide
                        // what happens next.
                        bool RetCode = TAPCore.Atan(lBeg, endIdx, outEnd, output,
                            ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // A count below lenOut leaves trailing rows that the core did not write;
                        // they are reset to #N/A instead of staying null. Example: lenOut 7 with
                        // outNbElement 5 resets the last two rows of the block.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                // Restores the caller's bottom-to-top order by swapping mirrored
                                // rows. With an odd lEnd the middle row is left in place.
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // Returned on a false CalculateIO or a false RetCode, after the lock is
                    // released.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released on the exception path too, then the exception is
                    // rethrown unchanged.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Three input columns and one optional period. Returns one column of results, or a
            /// single #VALUE! cell.
            /// </summary>
            public static object[,] TA_ATR(object[] HighRange,
                object[] LowRange, object[] CloseRange,
                [Optional] object TimePeriod)
            {
                int lTimePeriod;
                // A failed conversion returns before the arrays are reversed or the lock is taken,
                // so there is nothing to undo.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out lTimePeriod))
                {
                    object[,] retValue1 = new object[1, 1];
                    retValue1[0, 0] = ADXExcelError.xlErrValue;
                    return retValue1;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // All three arrays are reversed together so their rows stay aligned with each
                    // other.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback depends on lTimePeriod, so a larger period pushes outEnd
                    // further down.
                    int lookBack = TAPCore.AtrLookback(lTimePeriod);
                    // Three, matching the three arrays passed to CalculateIO and to the core call.
                    int numInputs = 3;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The arrays are passed in the same order as in the core call below.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { HighRange, LowRange, CloseRange });
                    if (CalcOk)
                    {
                        // Sized lEnd by 1, with every cell written before return: by the prefill,
                        // by the core, or by the reset.
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // An all-#N/A block comes back without calling the core when lenOut is 0.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // The period goes to the core as well as to the lookback, so the two stay
                        // consistent.
                        bool RetCode = TAPCore.Atr(lBeg, endIdx, outEnd, lTimePeriod, output,
                            ref outBegIdx, ref outNbElement, new object[][] { HighRange, LowRange, CloseRange });
                        // Rows that the core leaves beyond outNbElement are reset to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A false RetCode discards output and yields #VALUE! below.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // The mirror swap over lEnd / 2 rows. With lEnd 6, rows 0 to 2
                                    // swap with rows 5 to 3.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // Reached on a failed CalculateIO or core call, after the lock has been taken,
                    // so it releases first.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // Releases before the rethrow so the gate is not left held.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Four input columns and no optional parameters, so the flow starts at the reversal
            /// check.
            /// </summary>
            public static object[,] TA_AVGPRICE(object[] OpenRange,
                object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // All four arrays are reversed in place, keeping their rows aligned with each
                    // other.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // A parameterless lookback; it is the only lookback input CalculateIO gets
                    // here.
                    int lookBack = TAPCore.AvgPriceLookback();
                    // Equal to the four arrays handed to CalculateIO and to the core call.
                    int numInputs = 4;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The array order here matches the core call below.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                    if (CalcOk)
                    {
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        // Prefills rows before outEnd with #N/A.
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // No core rows to fill, so the prefilled block is returned directly after
                        // releasing the lock.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // The four arrays go in the same order as to CalculateIO.
                        bool RetCode = TAPCore.AvgPrice(lBeg, endIdx, outEnd, output,
                            ref outBegIdx, ref outNbElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                        // Trailing rows the core did not cover are set to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Mirror swap of all rows, undoing the earlier input reversal.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! for a failed CalculateIO or core call; the lock is released first.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released on the exception path before rethrowing.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// One input and four optional parameters; returns an lEnd-by-3 block in which each
            /// core series fills one column.
            /// </summary>
            public static object[,] TA_BBANDS(object[] InputRange,
                [Optional] object TimePeriod, [Optional] object NbDevUp,
                [Optional] object NbDevDn, [Optional] object MAType)
            {
                int lTimePeriod;
                // Each of the four conversions returns its own #VALUE! cell before any reversal or
                // locking. They run in order: period, up value, down value, then MAType, and the
                // first failure wins.
                if (!Utilities.ConvertParamToInt(TimePeriod, 5, out lTimePeriod))
                {
                    object[,] retValue1 = new object[1, 1];
                    retValue1[0, 0] = ADXExcelError.xlErrValue;
                    return retValue1;
                }
                double dNbDevUp;
                // Converted as a double, so fractional values are accepted here, unlike the
                // integer period.
                if (!Utilities.ConvertParamToDouble(NbDevUp, 2, out dNbDevUp))
                {
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    return retValue2;
                }
                double dNbDevDn;
                if (!Utilities.ConvertParamToDouble(NbDevDn, 2, out dNbDevDn))
                {
                    object[,] retValue3 = new object[1, 1];
                    retValue3[0, 0] = ADXExcelError.xlErrValue;
                    return retValue3;
                }
                int lMAType;
                // MAType has its own converter, separate from the integer one used for the period.
                if (!Utilities.ConvertMATypeToInt(MAType, 0, out lMAType))
                {
                    object[,] retValue4 = new object[1, 1];
                    retValue4[0, 0] = ADXExcelError.xlErrValue;
                    return retValue4;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // Unlike the other lookbacks in this file, this one takes all four converted
                    // parameters.
                    int lookBack = TAPCore.BbandsLookback(lTimePeriod, dNbDevUp, dNbDevDn, lMAType);
                    int numInputs = 1;
                    // Three, and this count sets both the output width and the number of columns
                    // the final flip walks.
                    int numOutputs = 3;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { InputRange });
                    if (CalcOk)
                    {
                        // Three columns, so the prefill, the reset and the flip all cover every
                        // column of each affected row.
                        object[,] output = new object[lEnd, numOutputs];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // With lenOut 0 all three columns of every row are already #N/A, so the
                        // block is returned without calling the core.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // All four converted parameters go to the core in the same order as to the
                        // lookback.
                        bool RetCode = TAPCore.Bbands(lBeg, endIdx, outEnd, lTimePeriod,
                            dNbDevUp, dNbDevDn, lMAType, output,
                            ref outBegIdx, ref outNbElement, new object[][] { InputRange });
                        // The reset spans all three columns of each trailing row, because the
                        // inner loop runs to GetLength(1).
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                // The outer loop walks each of the three columns, and each column
                                // is flipped on its own. Rows stay intact because every column
                                // gets the same swaps.
                                for (int i = 0; i < numOutputs; i++)
                                {
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! for a failed CalculateIO or core call; the lock is released before
                    // returning.
                    object[,] retValue5 = new object[1, 1];
                    retValue5[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue5;
                }
                catch
                {
                    // The lock is released before the rethrow.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Two inputs and an optional period. Input order matters, because the arrays reach the
            /// core in the order InputRange1, then InputRange2.
            /// </summary>
            public static object[,] TA_BETA(object[] InputRange1,
                object[] InputRange2, [Optional] object TimePeriod)
            {
                int lTimePeriod;
                // 5 is passed with the raw argument; a failed conversion returns #VALUE! before
                // the lock is taken.
                if (!Utilities.ConvertParamToInt(TimePeriod, 5, out lTimePeriod))
                {
                    object[,] retValue1 = new object[1, 1];
                    retValue1[0, 0] = ADXExcelError.xlErrValue;
                    return retValue1;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Both inputs are reversed together to keep row pairs aligned.
                    Array.Reverse(InputRange1);
                    Array.Reverse(InputRange2);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback depends on the period, so it moves the start of the core rows.
                    int lookBack = TAPCore.BetaLookback(lTimePeriod);
                    int numInputs = 2;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // InputRange1 comes first here as in the core call; swapping them in one place
                    // but not the other would mismatch the inputs.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { InputRange1, InputRange2 });
                    if (CalcOk)
                    {
                        // lEnd rows by one column.
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns the all-#N/A block, skipping the core, when CalculateIO leaves
                        // no rows for it.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // The period reaches both the lookback and the core, so the two agree.
                        bool RetCode = TAPCore.Beta(lBeg, endIdx, outEnd, lTimePeriod, output,
                            ref outBegIdx, ref outNbElement, new object[][] { InputRange1, InputRange2 });
                        // Any rows beyond outNbElement are reset to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // Only a true RetCode returns output; otherwise the code falls through to
                        // #VALUE!.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Mirror swap of every row so the output follows the caller's
                                    // original order.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! for a failed CalculateIO or core call; the lock is released first.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released before rethrowing.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Four inputs in the same order as TA_AVGPRICE, with no optional parameters.
            /// </summary>
            public static object[,] TA_BOP(object[] OpenRange,
                object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The four arrays are reversed in place as a group.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback takes no argument.
                    int lookBack = TAPCore.BopLookback();
                    int numInputs = 4;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The array order here must match the core call below.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                    if (CalcOk)
                    {
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        // Rows before outEnd get #N/A.
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns the prefilled block without calling the core when lenOut is 0.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // Writes into output in place, starting from the rows after the #N/A
                        // prefix.
                        bool RetCode = TAPCore.Bop(lBeg, endIdx, outEnd, output,
                            ref outBegIdx, ref outNbElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                        // Trailing rows the core did not reach are set to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Reverses the row order, #N/A rows included.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! after a failed CalculateIO or core call; the lock is released first.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released before the exception propagates.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Three inputs and an optional period; the conversion is handed 14 with the raw
            /// argument.
            /// </summary>
            public static object[,] TA_CCI(object[] HighRange,
                object[] LowRange, object[] CloseRange,
                [Optional] object TimePeriod)
            {
                int lTimePeriod;
                // An early #VALUE! that needs no release, because the lock has not been taken yet.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out lTimePeriod))
                {
                    object[,] retValue1 = new object[1, 1];
                    retValue1[0, 0] = ADXExcelError.xlErrValue;
                    return retValue1;
                }
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The three arrays are reversed together to keep rows aligned.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // The lookback depends on the period and feeds CalculateIO.
                    int lookBack = TAPCore.CciLookback(lTimePeriod);
                    int numInputs = 3;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The three arrays are passed in the same order as in the core call.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { HighRange, LowRange, CloseRange });
                    if (CalcOk)
                    {
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Returns all #N/A without calling the core when no rows remain for
                        // results.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // The period goes to the core as well as to the lookback.
                        bool RetCode = TAPCore.Cci(lBeg, endIdx, outEnd, lTimePeriod, output,
                            ref outBegIdx, ref outNbElement, new object[][] { HighRange, LowRange, CloseRange });
                        // Rows the core leaves beyond outNbElement are reset to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A false RetCode falls through to the #VALUE! block.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Mirror swap restoring the caller's row order.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! after a failed CalculateIO or core call, with the lock released.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released before rethrowing.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }

            /// <summary>
            /// Four inputs and no parameters. The result is a single column written by the core
            /// call into an object array.
            /// </summary>
            public static object[,] TA_CDL2CROWS(object[] OpenRange,
                object[] HighRange, object[] LowRange, object[] CloseRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // All four arrays are reversed in place together.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }
                Locks.AcquireByUDF();
                try
                {
                    // A parameterless lookback, so the #N/A prefix depends only on it and on the
                    // inputs.
                    int lookBack = TAPCore.Cdl2CrowsLookback();
                    int numInputs = 4;
                    int oneOutput = 1;
                    int lBeg;
                    int lEnd;
                    int endIdx;
                    int outEnd;
                    // The four arrays are passed in the same order as to the core call.
                    bool CalcOk = Utilities.CalculateIO(numInputs, lookBack, out lBeg, out lEnd, out endIdx, out outEnd, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                    if (CalcOk)
                    {
                        object[,] output = new object[lEnd, oneOutput];
                        int lenOut = lEnd - outEnd;
                        for (int i = 0; i < outEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        for (int i = outEnd + lenOut; i < lEnd; i++)
                        {
                            for (int j = 0; j < output.GetLength(1); j++)
                            {
                                output[i, j] = ADXExcelError.xlErrNA;
                            }
                        }
                        // Skips the core and returns the all-#N/A block when lenOut is 0.
                        if (lenOut == 0)
                        {
                            Locks.ReleaseByUDF();
                            return output;
                        }
                        int outBegIdx = 0;
                        int outNbElement = 0;                        
                        // Fills output in place; only outNbElement is read back.
                        bool RetCode = TAPCore.Cdl2Crows(lBeg, endIdx, outEnd, output,
                            ref outBegIdx, ref outNbElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                        // Rows from outEnd + outNbElement up to lEnd are reset to #N/A.
                        if (outNbElement != lenOut)
                        {
                            for (int i = outEnd + outNbElement; i < outEnd + lenOut; i++)
                            {
                                for (int j = 0; j < output.GetLength(1); j++)
                                {
                                    output[i, j] = ADXExcelError.xlErrNA;
                                }
                            }
                        }
                        // A false RetCode leads to the #VALUE! cell below.
                        if (RetCode == true)
                        {
                            if (!topToBottom)
                            {
                                for (int i = 0; i < oneOutput; i++)
                                {
                                    // Flips the rows back to the caller's order.
                                    for (int j = 0; j < lEnd / 2; j++)
                                    {
                                        object tempvalue = output[lEnd - j - 1, i];
                                        output[lEnd - j - 1, i] = output[j, i];
                                        output[j, i] = tempvalue;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF();
                            return output;
                        }
                    }
                    // #VALUE! for a failed CalculateIO or core call, after releasing the lock.
                    object[,] retValue2 = new object[1, 1];
                    retValue2[0, 0] = ADXExcelError.xlErrValue;
                    Locks.ReleaseByUDF();
                    return retValue2;
                }
                catch
                {
                    // The lock is released before the exception is rethrown.
                    Locks.ReleaseByUDF();
                    throw;
                }
            }
        }
    }
}
