/*
 * Exposes nine Excel worksheet functions that each run one TAPCore pattern routine over four
 * equal-role input ranges (open, high, low, close) and return a one-column array with one row per
 * input element. Every function follows the same path. It converts an optional Penetration
 * argument where there is one. It reverses the inputs in place when
 * XLLModule.CalculationOrderTopToBottom is false, and takes the shared Locks guard. It asks
 * TAPCore for the lookback, lets Utilities.CalculateIO derive the index window, pads rows that get
 * no computed value with #N/A, and calls the core routine. On success it flips the output back
 * into the caller's order and releases the guard on every exit.
 */
using System;
using AddinExpress.MSO;
using System.Runtime.InteropServices;
using TAPInternal;
namespace TALibProExcel
{
    public partial class XLLModule: AddinExpress.MSO.ADXXLLModule
	{
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Returns one row per input element in a single column, or a single #VALUE! cell when
            /// the ranges cannot be laid out or the core routine fails; rows with no computed value
            /// hold #N/A.
            /// </summary>
            public static object[,] TA_CDLMATCHINGLOW (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                // Read once per call so the reversal of the inputs here and the reversal of the
                // output further down follow the same setting even if the global flag changes
                // meanwhile.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Array.Reverse works in place, so the caller's arrays themselves are flipped;
                    // the core routine then sees the data in the top-to-bottom order it is called
                    // with in the other mode.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Taken before the try, so every return inside the try must release it; each exit
                // path below pairs with this call.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlMatchingLowLookback();
                        // Four inputs and one output column; these counts size the index
                        // calculation and the result array.
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        // Packs the four ranges in the order open, high, low, close, the same
                        // order later handed to the core routine, so CalculateIO checks exactly
                        // the arrays that will be processed.
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // CalculateIO derives the first index to compute, the last index, the
                        // total row count and how many leading rows cannot be computed from the
                        // lookback; a false result skips straight to the #VALUE! reply after the
                        // if.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            // Sized to the full input length so the spilled array lines up row for
                            // row with the input ranges.
                            object[,] result_CDLMATCHINGLOW = new object[numberOfElements, numberOfOutputs];
                            // Rows left for real values; for example 10 elements with 3 stub rows
                            // leave 7.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            // Fills rows 0 to outStubRangesAtEnd-1 with #N/A, the rows the
                            // lookback makes uncomputable; with 3 stub rows, rows 0, 1 and 2
                            // become #N/A.
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMATCHINGLOW.GetLength(1); ww++)
                                {
                                    result_CDLMATCHINGLOW[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMATCHINGLOW.GetLength(1); ww++)
                                {
                                    result_CDLMATCHINGLOW[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // When every row is a stub row, the array already holds only #N/A, so
                            // it is returned without calling the core routine; no output reversal
                            // is needed because all rows are the same.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLMATCHINGLOW;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;
                            object temp;
                            // Passes the prepared result array for the core routine to write into,
                            // together with the window from CalculateIO; outNBElement comes back
                            // as the count of values it produced.
                            bool tapSuccess = TAPCore.CdlMatchingLow(startIndex, endIndex, outStubRangesAtEnd,result_CDLMATCHINGLOW ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // A shorter output than planned leaves the tail of the computed block
                            // unwritten, so those rows are filled with #N/A below.
                            if (outNBElement != outRangeLength)
                            {
                                // Covers rows from outStubRangesAtEnd+outNBElement up to the end
                                // of the computed block; with 10 elements, 3 stub rows and 5
                                // values returned, rows 8 and 9 become #N/A.
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLMATCHINGLOW.GetLength(1); ww++)
                                    {
                                        result_CDLMATCHINGLOW[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // On failure control falls out of both ifs to the shared #VALUE!
                            // reply, and the partly filled array is dropped.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Swaps row r with row numberOfElements-1-r for the first
                                        // half; with 10 rows, 0↔9 through 4↔5, and with an odd
                                        // count such as 11 the middle row 5 stays put.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLMATCHINGLOW[numberOfElements - row - 1, col];
                                            result_CDLMATCHINGLOW[numberOfElements - row - 1, col] = result_CDLMATCHINGLOW[row, col];
                                            result_CDLMATCHINGLOW[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               // Released only after the output reversal, so the guard covers the whole
               // computation.
               Locks.ReleaseByUDF();
                     return result_CDLMATCHINGLOW;              
                         
                            }
                         
                          
                        }
                        // Shared reply both when CalculateIO rejects the inputs and when the core
                        // routine reports failure.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // Rethrows with the original stack once the guard is released.
                throw;
            }
            
            } 
            /// <summary>
            /// Same flow as the other functions, with an extra Penetration argument that changes
            /// the lookback and the core routine's result.
            /// </summary>
            public static object[,] TA_CDLMATHOLD (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange
                , [Optional] object Penetration )
            {
                Double doublePenetration;
                // 0.5 is handed to the conversion together with the raw argument; a failed
                // conversion returns a single #VALUE! cell before the inputs are reversed or the
                // guard is taken, so nothing has to be undone.
                if (!Utilities.ConvertParamToDouble(Penetration, 0.5, out doublePenetration))
                {
                   
                    // No lock is held yet on this path, so unlike the later error reply it does
                    // not call ReleaseByUDF.
                    object[,] ResultWithErrorN_A = new object[1, 1];
                    ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                    return ResultWithErrorN_A;
                }

                // Reversal comes after the parameter check, so a bad Penetration leaves the
                // caller's arrays in their original order.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // From here every return path inside the try pairs this acquire with one
                // ReleaseByUDF.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlMatHoldLookback(doublePenetration);
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // The lookback passed here came from CdlMatHoldLookback with the converted
                        // penetration, so the number of stub rows can depend on that value.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            object[,] result_CDLMATHOLD = new object[numberOfElements, numberOfOutputs];
                            // For example 20 elements with 4 stub rows gives 16 rows that the core
                            // routine is asked to fill.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMATHOLD.GetLength(1); ww++)
                                {
                                    result_CDLMATHOLD[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMATHOLD.GetLength(1); ww++)
                                {
                                    result_CDLMATHOLD[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // All rows are stub rows here, for instance when the input is no
                            // longer than the lookback allows, so the all-#N/A array goes back as
                            // is.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLMATHOLD;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // The penetration value goes to the core routine as well as to the
                            // lookback, keeping both calls consistent.
                            bool tapSuccess = TAPCore.CdlMatHold(startIndex, endIndex, outStubRangesAtEnd, doublePenetration,result_CDLMATHOLD ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // outNBElement is compared with the planned length, not with zero, so
                            // both a partly short and an empty core output are padded.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLMATHOLD.GetLength(1); ww++)
                                    {
                                        result_CDLMATHOLD[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // Only a successful run is reversed and returned; a failed one ends in
                            // the #VALUE! reply.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Integer division halves the row count, so each pair is
                                        // swapped once and a second pass is not needed to restore
                                        // order.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLMATHOLD[numberOfElements - row - 1, col];
                                            result_CDLMATHOLD[numberOfElements - row - 1, col] = result_CDLMATHOLD[row, col];
                                            result_CDLMATHOLD[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               // The guard is released on the success path just before the array goes back to
               // Excel.
               Locks.ReleaseByUDF();
                     return result_CDLMATHOLD;              
                         
                            }
                         
                          
                        }
                        // Reached when CalculateIO returns false or the core routine reports
                        // failure; the guard is still held here and is released next.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // The guard has already been released on this path, so the exception reaches
                // Excel's caller without leaving it held.
                throw;
            }
            
            } 
            /// <summary>
            /// Takes an optional Penetration value with a fallback of 0.3 and otherwise follows the
            /// same conversion, reversal, locking and padding steps.
            /// </summary>
            public static object[,] TA_CDLMORNINGDOJISTAR (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange
                , [Optional] object Penetration )
            {
                Double doublePenetration;
                // 0.3 is the fallback handed to the conversion here; a rejected argument ends the
                // call with #VALUE! before any state is touched.
                if (!Utilities.ConvertParamToDouble(Penetration, 0.3, out doublePenetration))
                {
                   
                    object[,] ResultWithErrorN_A = new object[1, 1];
                    ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                    return ResultWithErrorN_A;
                }

                // Both reversals in this method key off this single local copy of the global order
                // flag.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Acquired only after the parameter check so the early #VALUE! return needs no
                // release.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlMorningDojiStarLookback(doublePenetration);
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // With 15 elements and a lookback that yields 2 stub rows, CalculateIO
                        // would report 15 elements and 2 stub rows, leaving 13 rows to compute.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            // Starts as all nulls; every row is later either written by the core
                            // routine or set to #N/A.
                            object[,] result_CDLMORNINGDOJISTAR = new object[numberOfElements, numberOfOutputs];
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMORNINGDOJISTAR.GetLength(1); ww++)
                                {
                                    result_CDLMORNINGDOJISTAR[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMORNINGDOJISTAR.GetLength(1); ww++)
                                {
                                    result_CDLMORNINGDOJISTAR[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Skips the core call entirely when nothing is computable.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLMORNINGDOJISTAR;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // Result array and index window go in together; the core routine
                            // writes starting after the stub rows.
                            bool tapSuccess = TAPCore.CdlMorningDojiStar(startIndex, endIndex, outStubRangesAtEnd, doublePenetration,result_CDLMORNINGDOJISTAR ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            if (outNBElement != outRangeLength)
                            {
                                // Fills the rows the core routine left unwritten at the end of the
                                // computed block.
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLMORNINGDOJISTAR.GetLength(1); ww++)
                                    {
                                        result_CDLMORNINGDOJISTAR[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // A false result from the core routine discards this array in favour
                            // of the #VALUE! reply.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Reverses each output column top to bottom so row 0 lines
                                        // up again with the caller's first input row.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLMORNINGDOJISTAR[numberOfElements - row - 1, col];
                                            result_CDLMORNINGDOJISTAR[numberOfElements - row - 1, col] = result_CDLMORNINGDOJISTAR[row, col];
                                            result_CDLMORNINGDOJISTAR[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLMORNINGDOJISTAR;              
                         
                            }
                         
                          
                        }
                        // The same single-cell #VALUE! array used for parameter errors, here
                        // returned while the guard is still held, so it is released first.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // Rethrow keeps the original exception type and stack for the host.
                throw;
            }
            
            } 
            /// <summary>
            /// Optional Penetration defaults through the conversion to 0.3, as in the doji variant,
            /// and feeds both the lookback and the core routine.
            /// </summary>
            public static object[,] TA_CDLMORNINGSTAR (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange
                , [Optional] object Penetration )
            {
                Double doublePenetration;
                // Conversion happens first, so an unusable Penetration never reaches the lookback
                // or core calls.
                if (!Utilities.ConvertParamToDouble(Penetration, 0.3, out doublePenetration))
                {
                   
                    object[,] ResultWithErrorN_A = new object[1, 1];
                    ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                    return ResultWithErrorN_A;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // Flipping the four inputs together keeps matching rows aligned across them.
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Guard taken after reversal; the reversal itself runs outside it.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlMorningStarLookback(doublePenetration);
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // Returns false when the ranges cannot be laid out, which leads to the
                        // #VALUE! reply below the if.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            object[,] result_CDLMORNINGSTAR = new object[numberOfElements, numberOfOutputs];
                            // Equals the stub-row count subtracted from the total, so stub rows
                            // plus computed rows always add up to numberOfElements.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMORNINGSTAR.GetLength(1); ww++)
                                {
                                    result_CDLMORNINGSTAR[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLMORNINGSTAR.GetLength(1); ww++)
                                {
                                    result_CDLMORNINGSTAR[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Returning here also means the output is not reversed, which does not
                            // matter since every row is #N/A.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLMORNINGSTAR;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // The penetration value is passed between the stub count and the
                            // result array, matching the lookback call's argument.
                            bool tapSuccess = TAPCore.CdlMorningStar(startIndex, endIndex, outStubRangesAtEnd, doublePenetration,result_CDLMORNINGSTAR ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            if (outNBElement != outRangeLength)
                            {
                                // For 12 elements, 2 stub rows and 7 values returned, this marks
                                // rows 9, 10 and 11 as #N/A.
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLMORNINGSTAR.GetLength(1); ww++)
                                    {
                                        result_CDLMORNINGSTAR[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            if (tapSuccess)
                            {
                                // Output is flipped only in the mode that flipped the inputs,
                                // restoring bottom-to-top order.
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // For 12 rows this swaps 0↔11, 1↔10 and so on up to 5↔6.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLMORNINGSTAR[numberOfElements - row - 1, col];
                                            result_CDLMORNINGSTAR[numberOfElements - row - 1, col] = result_CDLMORNINGSTAR[row, col];
                                            result_CDLMORNINGSTAR[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLMORNINGSTAR;              
                         
                            }
                         
                          
                        }
                        // Common error reply for a rejected layout or a failed core call.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // After releasing the guard, the exception propagates unchanged.
                throw;
            }
            
            } 
            /// <summary>
            /// Takes the four ranges with no extra parameter; the lookback comes from
            /// CdlOnNeckLookback alone.
            /// </summary>
            public static object[,] TA_CDLONNECK (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                // With no parameter to validate, this method starts directly with the order check.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Released on each of the three return paths in the try and again in the catch.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlOnNeckLookback();
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // Decides the layout of the reply; when it fails, the method returns a
                        // single #VALUE! cell instead of a full column.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            // One column, because this function produces a single output series.
                            object[,] result_CDLONNECK = new object[numberOfElements, numberOfOutputs];
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLONNECK.GetLength(1); ww++)
                                {
                                    result_CDLONNECK[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLONNECK.GetLength(1); ww++)
                                {
                                    result_CDLONNECK[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Guards the core call against an empty window when all rows are stub
                            // rows.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLONNECK;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;
                            object temp;
                            // The same four arrays checked by CalculateIO are passed, already in
                            // computation order.
                            bool tapSuccess = TAPCore.CdlOnNeck(startIndex, endIndex, outStubRangesAtEnd,result_CDLONNECK ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // Padding runs before the success check, so it also applies to an
                            // output that is later discarded.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLONNECK.GetLength(1); ww++)
                                    {
                                        result_CDLONNECK[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // Success leads to the optional reversal and the normal return;
                            // failure leads to #VALUE!.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Walks only half the rows; swapping every row would undo
                                        // the reversal.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLONNECK[numberOfElements - row - 1, col];
                                            result_CDLONNECK[numberOfElements - row - 1, col] = result_CDLONNECK[row, col];
                                            result_CDLONNECK[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLONNECK;              
                         
                            }
                         
                          
                        }
                        // Replaces the whole column with one #VALUE! cell, so the spill shrinks to
                        // a single cell on this path.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // The catch releases then rethrows, so the guard is never left held by an
                // exception raised after it was taken.
                throw;
            }
            
            } 
            /// <summary>
            /// Same four-range shape and flow as the other parameterless functions here, with the
            /// TAPCore piercing routines supplying the lookback and the values.
            /// </summary>
            public static object[,] TA_CDLPIERCING (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // In the other mode the inputs are used as they arrive and the output is returned
                // without flipping.
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Guards the shared TAPCore work for the rest of the call.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlPiercingLookback();
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // Uses the lookback read just above; a larger lookback means more leading
                        // #N/A rows.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            object[,] result_CDLPIERCING = new object[numberOfElements, numberOfOutputs];
                            // For example 8 elements with 1 stub row leave 7 rows for real values.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLPIERCING.GetLength(1); ww++)
                                {
                                    result_CDLPIERCING[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLPIERCING.GetLength(1); ww++)
                                {
                                    result_CDLPIERCING[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Reached when outStubRangesAtEnd equals numberOfElements; the padded
                            // array goes back immediately.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLPIERCING;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // Writes its values straight into the result array instead of
                            // returning a separate buffer.
                            bool tapSuccess = TAPCore.CdlPiercing(startIndex, endIndex, outStubRangesAtEnd,result_CDLPIERCING ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // No padding is needed when the core routine returned exactly the
                            // planned number of values.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLPIERCING.GetLength(1); ww++)
                                    {
                                        result_CDLPIERCING[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // The core routine's boolean decides between the filled array and the
                            // #VALUE! reply.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // With 8 rows this swaps 0↔7, 1↔6, 2↔5 and 3↔4.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLPIERCING[numberOfElements - row - 1, col];
                                            result_CDLPIERCING[numberOfElements - row - 1, col] = result_CDLPIERCING[row, col];
                                            result_CDLPIERCING[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLPIERCING;              
                         
                            }
                         
                          
                        }
                        // Only this path and the parameter-error path in the functions with
                        // Penetration produce a single-cell reply.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // Exceptions from the lookback, CalculateIO or the core call all pass through
                // here.
                throw;
            }
            
            } 
            /// <summary>
            /// Runs the TAPCore rickshaw-man routines over the four ranges using the shared layout,
            /// padding and ordering steps.
            /// </summary>
            public static object[,] TA_CDLRICKSHAWMAN (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                // Determines whether input and output both get flipped.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Acquire precedes the try; the matching releases are inside it.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlRickshawManLookback();
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // Provides startIndex and endIndex, which the core call uses for its
                        // window, and the stub count, which both the padding and the core call
                        // use.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            // Sized from CalculateIO rather than from any single input array's
                            // length.
                            object[,] result_CDLRICKSHAWMAN = new object[numberOfElements, numberOfOutputs];
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLRICKSHAWMAN.GetLength(1); ww++)
                                {
                                    result_CDLRICKSHAWMAN[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLRICKSHAWMAN.GetLength(1); ww++)
                                {
                                    result_CDLRICKSHAWMAN[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Zero computable rows: no core call, all-#N/A result.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLRICKSHAWMAN;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;
                            object temp;
                            // outNBElement starts at 0 so a routine that writes nothing leaves the
                            // whole computed block marked #N/A by the next step.
                            bool tapSuccess = TAPCore.CdlRickshawMan(startIndex, endIndex, outStubRangesAtEnd,result_CDLRICKSHAWMAN ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // Triggered by any mismatch between the planned and returned counts.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLRICKSHAWMAN.GetLength(1); ww++)
                                    {
                                        result_CDLRICKSHAWMAN[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // Only this branch returns the computed column.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // temp holds one cell while its mirror row is copied over
                                        // it.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLRICKSHAWMAN[numberOfElements - row - 1, col];
                                            result_CDLRICKSHAWMAN[numberOfElements - row - 1, col] = result_CDLRICKSHAWMAN[row, col];
                                            result_CDLRICKSHAWMAN[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLRICKSHAWMAN;              
                         
                            }
                         
                          
                        }
                        // Built fresh for each failure instead of reusing the result array.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // Release comes before the rethrow so the next function call can take the guard.
                throw;
            }
            
            } 
            /// <summary>
            /// Four-range function backed by the TAPCore rise/fall three-methods routines, with the
            /// same padding and order handling as the rest of the file.
            /// </summary>
            public static object[,] TA_CDLRISEFALL3METHODS (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // A bottom-to-top setting flips all four inputs so they reach the core routine top
                // to bottom.
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Held across the lookback, layout, core call and output reversal.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlRiseFall3MethodsLookback();
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // A false result bypasses the whole result-building block.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            object[,] result_CDLRISEFALL3METHODS = new object[numberOfElements, numberOfOutputs];
                            // If CalculateIO reports 30 elements and 5 stub rows, 25 rows remain
                            // for values.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLRISEFALL3METHODS.GetLength(1); ww++)
                                {
                                    result_CDLRISEFALL3METHODS[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLRISEFALL3METHODS.GetLength(1); ww++)
                                {
                                    result_CDLRISEFALL3METHODS[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // Avoids calling the core routine with nothing to compute.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLRISEFALL3METHODS;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // Inputs go in the fixed open, high, low, close order used throughout.
                            bool tapSuccess = TAPCore.CdlRiseFall3Methods(startIndex, endIndex, outStubRangesAtEnd,result_CDLRISEFALL3METHODS ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // Pads the tail when the core routine returned fewer values than rows
                            // reserved for them.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLRISEFALL3METHODS.GetLength(1); ww++)
                                    {
                                        result_CDLRISEFALL3METHODS[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // Failure here means the #VALUE! cell is returned instead of this
                            // array.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Each output column is reversed separately; with one
                                        // column this runs once.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLRISEFALL3METHODS[numberOfElements - row - 1, col];
                                            result_CDLRISEFALL3METHODS[numberOfElements - row - 1, col] = result_CDLRISEFALL3METHODS[row, col];
                                            result_CDLRISEFALL3METHODS[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLRISEFALL3METHODS;              
                         
                            }
                         
                          
                        }
                        // Also covers CalculateIO rejecting the ranges before any result array
                        // exists.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // The caught exception is rethrown after cleanup, not turned into a worksheet
                // error.
                throw;
            }
            
            } 
            /// <summary>
            /// Runs the TAPCore CdlSeperatingLines routines over the four ranges and shares the
            /// flow of the other functions.
            /// </summary>
            public static object[,] TA_CDLSEPARATINGLINES (object[] OpenRange
                , object[] HighRange
                , object[] LowRange
                , object[] CloseRange )
            {
                // Local snapshot used for both the input flip and the output flip.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange); //reverse ranges
                }
                // Each successful or failed return below is preceded by ReleaseByUDF.
                Locks.AcquireByUDF();
                try
                    {
                        //declare varaibles for function...they are: OUTPUT, lookback, start index, end index, stubranges at the end, 4 inputs are above 
                 

                        int lookback = TAPCore.CdlSeperatingLinesLookback();
                        int numberOfInputs = 4;
                        int numberOfOutputs = 1;
                        int startIndex;
                        int endIndex;
                        int outStubRangesAtEnd;
                        int numberOfElements;
                        object[][] inputRange = new object[4][];
                        inputRange[0] = OpenRange;
                        inputRange[1] = HighRange;
                        inputRange[2] = LowRange;
                        inputRange[3] = CloseRange;
                        // Derives the window from the lookback and the four ranges; failure leads
                        // to the #VALUE! reply.
                        if (Utilities.CalculateIO(numberOfInputs, lookback, out startIndex, out numberOfElements, out endIndex, out outStubRangesAtEnd, inputRange))
                        {
                            object[,] result_CDLSEPARATINGLINES = new object[numberOfElements, numberOfOutputs];
                            // Computed rows follow directly after the leading stub rows, so they
                            // occupy indices outStubRangesAtEnd to numberOfElements-1.
                            int outRangeLength = numberOfElements - outStubRangesAtEnd;
                            for (int qq = 0; qq < outStubRangesAtEnd; qq++)
                            {
                                for (int ww = 0; ww < result_CDLSEPARATINGLINES.GetLength(1); ww++)
                                {
                                    result_CDLSEPARATINGLINES[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }

                            for (int qq = outStubRangesAtEnd + outRangeLength; qq < numberOfElements; qq++)
                            {
                                for (int ww = 0; ww < result_CDLSEPARATINGLINES.GetLength(1); ww++)
                                {
                                    result_CDLSEPARATINGLINES[qq, ww] = ADXExcelError.xlErrNA;
                                }
                            }
                            // When no rows are computable the padded array is final.
                            if (outRangeLength == 0)
                            {
                                Locks.ReleaseByUDF();
                                return result_CDLSEPARATINGLINES;
                            }
                            int outBegIdx = 0;
                            int outNBElement = 0;

                            object temp;
                            // The core routine fills the rows after the stub rows and reports the
                            // count in outNBElement.
                            bool tapSuccess = TAPCore.CdlSeperatingLines(startIndex, endIndex, outStubRangesAtEnd,result_CDLSEPARATINGLINES ,ref outBegIdx, ref outNBElement, new object[][] { OpenRange, HighRange, LowRange, CloseRange });
                            // For 6 elements, 1 stub row and 4 values, row 5 alone is set to #N/A.
                            if (outNBElement != outRangeLength)
                            {
                                for (int qq = outStubRangesAtEnd + outNBElement; qq < outStubRangesAtEnd + outRangeLength; qq++)
                                {
                                    for (int ww = 0; ww < result_CDLSEPARATINGLINES.GetLength(1); ww++)
                                    {
                                        result_CDLSEPARATINGLINES[qq, ww] = ADXExcelError.xlErrNA;
                                    }
                                }
                            }
                            // Successful output is reordered if needed and returned; otherwise the
                            // method falls through to #VALUE!.
                            if (tapSuccess)
                            {
                                if (!topToBottom) //return global ordering of parameters
                                {
                                    for (int col = 0; col < numberOfOutputs; col++)
                                    {
                                        // Stops at numberOfElements / 2, so with 6 rows it swaps
                                        // 0↔5, 1↔4 and 2↔3.
                                        for (int row = 0; row < numberOfElements / 2; row++)
                                        {
                                            temp = result_CDLSEPARATINGLINES[numberOfElements - row - 1, col];
                                            result_CDLSEPARATINGLINES[numberOfElements - row - 1, col] = result_CDLSEPARATINGLINES[row, col];
                                            result_CDLSEPARATINGLINES[row, col] = temp;
                                        }

                                    }
                                } //end global rev_calc

    
               Locks.ReleaseByUDF();
                     return result_CDLSEPARATINGLINES;              
                         
                            }
                         
                          
                        }
                        // Reached on a rejected layout or a failed core call, and releases the
                        // guard before returning.
                        object[,] ResultWithErrorN_A = new object[1, 1];
                        ResultWithErrorN_A[0, 0] = ADXExcelError.xlErrValue;
                         Locks.ReleaseByUDF();
       return ResultWithErrorN_A;
    
           
                    }
                catch {
                    //failed to acquire lock before end of calculation
                    Locks.ReleaseByUDF();
                // Rethrows after the guard has been released, matching the other functions'
                // cleanup.
                throw;
            }
            
            } 
        }
    }
}
