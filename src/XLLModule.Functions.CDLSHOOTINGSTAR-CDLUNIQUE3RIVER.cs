using AddinExpress.MSO;
using System;
using System.Linq;
using System.Windows.Forms;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        internal static partial class XLLContainer
        {
            #region TA_CDLSHOOTINGSTAR


            /// <summary>
            /// Excel worksheet function that marks the shooting star pattern over four price
            /// columns of equal length and returns one column with a row per input row. Rows before
            /// the first computable bar, and rows the library leaves unwritten, hold #N/A. A failed
            /// range check or a failed library call gives a single #VALUE! instead. The other
            /// candle functions below follow the same steps and differ only in the lookback and
            /// pattern call they use.
            /// </summary>
            public static object[,] TA_CDLSHOOTINGSTAR(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // When the calculation order is not top to bottom, the four inputs are turned
                // around before anything else. The output is turned back further down so each
                // result lines up with its source row again.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Array.Reverse works on the passed arrays themselves, so every later use in
                    // this call sees them reversed, including the library call. All four must be
                    // reversed together, or the open, high, low and close of one bar would come
                    // from different rows.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // This is taken after the reversal and outside try, so an exception from the
                // reversal or from acquiring leaves nothing to release. Every return below, and
                // the catch, releases exactly once. Any new exit added inside must release too.
                Locks.AcquireByUDF();
                try
                {
                // Number of leading bars the pattern needs before its first value. CalculateIO
                // uses it to work out where the output begins.
                int lookback = TAPInternal.TAPCore.CdlShootingStarLookback();
                int numberInputs = 4;
                int OutputColumns = 1;

                int inBeg, inEnd, endIdx, outBeg;
                // Fills in the input span, the count of values to compute and the first output
                // row. A false result means the ranges cannot be analysed, and the call ends with
                // #VALUE!.
                bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                if (AnalysisRange)
                {
                    //now we have all the data parameters, we can call the TA library;
                    object[,] Output = new object[inEnd, OutputColumns];

                    //pad the beg missing area

                    int resultCount = inEnd - outBeg;
                    // Rows 0 to outBeg-1 lack enough history for the pattern, so they show #N/A.
                    // With inEnd = 10 and outBeg = 3, rows 0, 1 and 2 are padded, and resultCount = 7 rows
                    // are left for the library.
                    for (int i = 0; i < outBeg; i++)
                        for (int j = 0; j < Output.GetLength(1); j++)
                            Output[i, j] = ADXExcelError.xlErrNA;

                    //pad the end missing area, TAPI writes 0
                    for (int i = outBeg + resultCount; i < inEnd; i++)
                        for (int j = 0; j < Output.GetLength(1); j++)
                            Output[i, j] = ADXExcelError.xlErrNA;


                    // Here outBeg equals inEnd, so every row is already #N/A and the library is
                    // not called. No turning back is needed either, because a column of only #N/A
                    // reads the same in both orders.
                    if (resultCount == 0)  //no calculations to perform, just return the padded object
                    {
                        Locks.ReleaseByUDF();
                        return Output;
                    }
                    else
                    {
                        // The call sets these to where it started writing and how many values it
                        // actually wrote.
                        int outBegTAPI = 0;
                        int outNbTAPI = 0;
                        //call TAPI function
                        bool RetCode = TAPInternal.TAPCore.CdlShootingStar(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                        //pad any missing TAPI allocations because we might be calculating fewer values with the
                        //DLL than what we have translated
                        if (outNbTAPI != resultCount)
                        {
                            // Covers rows after the library's own output that it did not write.
                            // With outBeg = 3, resultCount = 7 and outNbTAPI = 5, rows 8 and 9 become
                            // #N/A.
                            for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                for (int j = 0; j < Output.GetLength(1); j++)
                                    Output[i, j] = ADXExcelError.xlErrNA;
                        }

                        // On failure the partly filled Output is dropped, and the call falls
                        // through to the single #VALUE!.
                        if (RetCode)
                        {
                            //revert the range if we need to updown vs downtop
                            if (!topToBottom)
                            {
                                // Swaps row i with row inEnd-1-i to undo the input reversal. Only
                                // the first inEnd/2 rows are walked, so each pair is swapped once.
                                // With inEnd = 5, rows 0 and 4 swap, rows 1 and 3 swap, and row 2
                                // stays. Walking the whole column would swap every pair twice and
                                // leave it as it was.
                                for (int j = 0; j < OutputColumns; j++)
                                {
                                    for (int i = 0; i < inEnd / 2; i++)
                                    {
                                        object temp = Output[inEnd - i - 1, j];
                                        Output[inEnd - i - 1, j] = Output[i, j];
                                        Output[i, j] = temp;
                                    }
                                }
                            }

                            // The release must come before the return, because this path does not
                            // pass through the catch.
                            Locks.ReleaseByUDF();
                            return Output;
                        }

                    }
                }

                //if all else fails, we arrive here
                object[,] errOut = new object[1, 1];
                // A one-by-one array, so the whole result is a single #VALUE!.
                errOut[0, 0] = ADXExcelError.xlErrValue;
                //do some final cleanup
                Locks.ReleaseByUDF();
                return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // The lock is released before the rethrow so a failing call does not leave it
                    // held. A bare throw keeps the original stack trace.
                    throw;
                }
            }


            #endregion



            #region TA_CDLSHORTLINE

            /// <summary>
            /// Worksheet function for the short line pattern. It uses the same order handling,
            /// padding, locking and error results as TA_CDLSHOOTINGSTAR, with the short line
            /// lookback and call.
            /// </summary>
            public static object[,] TA_CDLSHORTLINE(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place when the order is not top to bottom, and the
                // output is turned back below. All four ranges must be reversed together.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Taken after the reversal and outside try. Every exit below releases it once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlShortLineLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    // A false result here skips the calculation and returns #VALUE!.
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, every row is already #N/A, so the library is
                        // not called.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlShortLine(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows from outBeg + outNbTAPI up to inEnd that the library did
                                // not write become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Stops at inEnd/2 so each pair is swapped only once. The
                                        // middle row of an odd-length column stays where it is.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow so the lock is not left held.
                    throw;
                }
            }


            #endregion



            #region TA_CDLSPINNINGTOP

            /// <summary>
            /// Worksheet function for the spinning top pattern. It follows the same steps and
            /// results as TA_CDLSHOOTINGSTAR, with the spinning top lookback and call.
            /// </summary>
            public static object[,] TA_CDLSPINNINGTOP(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // In-place reversal of all four inputs for the non-top-to-bottom order. It is
                // undone on the output only when the call succeeds.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Every return below, and the catch, releases this once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlSpinningTopLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, there is nothing to compute and the column is
                        // all #N/A.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlSpinningTop(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Fills the unwritten tail after the library's outNbTAPI values
                                // with #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Walks half the rows so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLSTALLEDPATTERN

            /// <summary>
            /// Worksheet function for the stalled pattern. It follows the same steps and results as
            /// TA_CDLSHOOTINGSTAR, with the stalled pattern lookback and call.
            /// </summary>
            public static object[,] TA_CDLSTALLEDPATTERN(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Acquired outside try. Each exit path below releases it exactly once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlStalledPatternLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the column is already all #N/A, so the library
                        // is not called.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlStalledPattern(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A rather than stay
                                // null.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLSTICKSANDWICH

            /// <summary>
            /// Worksheet function for the stick sandwich pattern. It follows the same steps and
            /// results as TA_CDLSHOOTINGSTAR, using CdlStickSandwhichLookback and
            /// CdlStickSandwhich.
            /// </summary>
            public static object[,] TA_CDLSTICKSANDWICH(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Every return below, and the catch, releases this once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlStickSandwhichLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, all rows are #N/A and there is no library
                        // call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlStickSandwhich(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Fills rows the library did not write with #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLTAKURI

            /// <summary>
            /// Worksheet function for the takuri pattern. It follows the same steps and results as
            /// TA_CDLSHOOTINGSTAR, with the takuri lookback and call.
            /// </summary>
            public static object[,] TA_CDLTAKURI(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Acquired outside try. Every exit below releases it.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlTakuriLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the all-#N/A column is returned without a
                        // library call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlTakuri(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLTASUKIGAP

            /// <summary>
            /// Worksheet function for the tasuki gap pattern. It follows the same steps and results
            /// as TA_CDLSHOOTINGSTAR, with the tasuki gap lookback and call.
            /// </summary>
            public static object[,] TA_CDLTASUKIGAP(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Every return below, and the catch, releases this once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlTasukiGapLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the all-#N/A column is returned without a
                        // library call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlTasukiGap(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLTHRUSTING

            /// <summary>
            /// Worksheet function for the thrusting pattern. It follows the same steps and results
            /// as TA_CDLSHOOTINGSTAR, with the thrusting lookback and call.
            /// </summary>
            public static object[,] TA_CDLTHRUSTING(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Acquired outside try. Every exit below releases it.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlThrustingLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the all-#N/A column is returned without a
                        // library call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlThrusting(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLTRISTAR

            /// <summary>
            /// Worksheet function for the tristar pattern. It follows the same steps and results as
            /// TA_CDLSHOOTINGSTAR, with the tristar lookback and call.
            /// </summary>
            public static object[,] TA_CDLTRISTAR(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Every return below, and the catch, releases this once.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlTristarLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the all-#N/A column is returned without a
                        // library call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlTristar(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion



            #region TA_CDLUNIQUE3RIVER

            /// <summary>
            /// Worksheet function for the unique three river pattern. It follows the same steps and
            /// results as TA_CDLSHOOTINGSTAR, with the unique three river lookback and call.
            /// </summary>
            public static object[,] TA_CDLUNIQUE3RIVER(
                        object[] OpenRange,
                        object[] HighRange,
                        object[] LowRange,
                        object[] CloseRange
                    )
            {
                // The inputs are reversed in place together, and the output is reversed back
                // below.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

                // Acquired outside try. Every exit below releases it.
                Locks.AcquireByUDF();
                try
                {
                    int lookback = TAPInternal.TAPCore.CdlUnique3RiverLookback();
                    int numberInputs = 4;
                    int OutputColumns = 1;

                    int inBeg, inEnd, endIdx, outBeg;
                    bool AnalysisRange = Utilities.CalculateIO(numberInputs, lookback, out inBeg, out inEnd, out endIdx, out outBeg, OpenRange, HighRange, LowRange, CloseRange);

                    if (AnalysisRange)
                    {
                        //now we have all the data parameters, we can call the TA library;
                        object[,] Output = new object[inEnd, OutputColumns];

                        //pad the beg missing area

                        int resultCount = inEnd - outBeg;
                        for (int i = 0; i < outBeg; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;

                        //pad the end missing area, TAPI writes 0
                        for (int i = outBeg + resultCount; i < inEnd; i++)
                            for (int j = 0; j < Output.GetLength(1); j++)
                                Output[i, j] = ADXExcelError.xlErrNA;


                        // When outBeg equals inEnd, the all-#N/A column is returned without a
                        // library call.
                        if (resultCount == 0)  //no calculations to perform, just return the padded object
                        {
                            Locks.ReleaseByUDF();
                            return Output;
                        }
                        else
                        {
                            int outBegTAPI = 0;
                            int outNbTAPI = 0;
                            //call TAPI function
                            bool RetCode = TAPInternal.TAPCore.CdlUnique3River(inBeg, endIdx, outBeg, Output, ref outBegTAPI, ref outNbTAPI, OpenRange, HighRange, LowRange, CloseRange);

                            //pad any missing TAPI allocations because we might be calculating fewer values with the
                            //DLL than what we have translated
                            if (outNbTAPI != resultCount)
                            {
                                // Rows the library left unwritten become #N/A.
                                for (int i = outBeg + outNbTAPI; i < outBeg + resultCount; i++)
                                    for (int j = 0; j < Output.GetLength(1); j++)
                                        Output[i, j] = ADXExcelError.xlErrNA;
                            }

                            if (RetCode)
                            {
                                //revert the range if we need to updown vs downtop
                                if (!topToBottom)
                                {
                                    for (int j = 0; j < OutputColumns; j++)
                                    {
                                        // Half the rows are walked, so each pair is swapped once.
                                        for (int i = 0; i < inEnd / 2; i++)
                                        {
                                            object temp = Output[inEnd - i - 1, j];
                                            Output[inEnd - i - 1, j] = Output[i, j];
                                            Output[i, j] = temp;
                                        }
                                    }
                                }

                                Locks.ReleaseByUDF();
                                return Output;
                            }

                        }
                    }

                    //if all else fails, we arrive here
                    object[,] errOut = new object[1, 1];
                    errOut[0, 0] = ADXExcelError.xlErrValue;
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    return errOut;
                }
                catch
                {
                    //do some final cleanup
                    Locks.ReleaseByUDF();
                    // Release before the rethrow.
                    throw;
                }
            }


            #endregion
        }
    }
}
