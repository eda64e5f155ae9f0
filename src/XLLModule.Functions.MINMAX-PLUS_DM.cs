/*
 * Exposes ten Excel worksheet functions that each pass one, two or three input ranges to a TAPCore
 * routine and return its results as a spilled object[,] block. Every function runs the same
 * pipeline: convert the optional TimePeriod where there is one, read CalculationOrderTopToBottom
 * once, reverse the inputs when it is false, and take the UDF lock. Under the lock it gets a
 * lookback, asks Utilities.CalculateIO for the index bounds and row counts, pre-fills leading #N/A
 * rows and lets the core write into the same array. It then pads any rows the core left unwritten,
 * reverses the rows back when needed and releases the lock. Each function returns #VALUE! in a
 * single cell when the parameter, the sizing or the core fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using System.Runtime.InteropServices;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        #region XLL Container Class
        internal static partial class XLLContainer
        {
            /// <summary>
            /// Produces a rowCount-by-2 block from TAPCore.MinMax over one input range with an
            /// integer TimePeriod. A rejected argument or a failed step gives a 1x1 #VALUE! array
            /// instead.
            /// </summary>
            public static object[,] TA_MINMAX(object[] InputRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                // The conversion runs before any lock is taken, so a rejected TimePeriod returns
                // #VALUE! without touching Locks. The literal 30 is handed to ConvertParamToInt
                // together with the optional argument.
                if(!Utilities.ConvertParamToInt(TimePeriod, 30, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                // The flag is copied into a local so that the input reversal here and the output
                // reversal later always use the same setting within one call.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // Array.Reverse works in place, so the caller's InputRange array itself is
                // reordered before the core reads it. For cells a, b, c the core sees c, b, a.
                if(!topToBottom) Array.Reverse(InputRange);
                // From here on, every exit has to call Locks.ReleaseByUDF. The three returns
                // inside try do so explicitly, and the catch does so before rethrowing.
                Locks.AcquireByUDF(); 
                try
                {                                
                    // The lookback depends on local_TimePeriod and is used only as an argument to
                    // CalculateIO, which turns it into index bounds and the count of leading #N/A
                    // rows.
                    int lookback = TAPInternal.TAPCore.MinMaxLookback(local_TimePeriod);
                    // inputs tells CalculateIO how many ranges follow in its argument list.
                    // outputs sets the column count of retvals and the column count of the
                    // reversal loop.
                    int inputs = 1;
                    int outputs = 2;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // When CalculateIO returns false, the whole block is skipped and control
                    // reaches the #VALUE! return after the lock is released.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, InputRange))
                    {
                        // rowCount is the number of output rows, so the spilled result has the same
                        // height as the input rows CalculateIO accepted. The outputs value gives
                        // the number of columns.
                        object[,] retvals = new object[rowCount,outputs];
                        // firstOutRow counts the leading #N/A rows and effOutputs counts the rows
                        // left for the core to fill. For example, rowCount 20 and firstOutRow 9
                        // give effOutputs 11, filled at rows 9 to 19.
                        int effOutputs = rowCount - firstOutRow;
                        // The leading rows are set to #N/A before the core call. Only the rows
                        // from firstOutRow onward are written by the core.
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // When no rows are left for the core, for example rowCount 8 and
                        // firstOutRow 8, the block is returned all #N/A and MinMax is never
                        // called.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        // Both counters start at zero and the core sets them through ref. If the
                        // core leaves outNbElement2 at zero, the padding below turns every row
                        // from firstOutRow onward into #N/A.
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // The core receives endIdx and firstOutRow to locate its write
                        // position in retvals. It reports through outNbElement2 how many rows it
                        // actually wrote.
                        bool success = TAPInternal.TAPCore.MinMax(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, InputRange);
                        // If the core wrote fewer rows than expected, the unwritten tail is set to
                        // #N/A so that no cell stays null. For example, effOutputs 11 with
                        // outNbElement2 10 turns row firstOutRow+10 into #N/A.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // A false success discards retvals, including any rows the core already
                        // wrote, and falls through to the #VALUE! return.
                        if(success)
                        {
                            // This undoes the input reversal on the output side. The same swap
                            // sequence runs on both columns, so the two values of each row stay
                            // together.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    // This swaps rows from both ends toward the middle, column by
                                    // column, to restore bottom-to-top order. With rowCount 5, i
                                    // runs over 0 and 1, and the middle row 2 stays in place.
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        // The temporary holds the bottom cell while the top cell
                                        // is copied down. With rowCount 4 and i equal to 1, rows 1
                                        // and 2 trade places.
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            // The lock is released before the block is returned. A successful
                            // result always has rowCount rows and two columns, whatever count the
                            // core reported.
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                    }
                    // This is reached when CalculateIO rejects the ranges or the core reports
                    // failure. Either way the caller gets a single #VALUE! cell, not a partial
                    // block.
                    Locks.ReleaseByUDF(); 
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		// The catch has no filter, so any exception releases the lock first. The bare
            		// throw then rethrows it with its original stack trace.
            		Locks.ReleaseByUDF(); 
            		throw;
        		}                        
            }
            /// <summary>
            /// Follows the same flow as TA_MINMAX, but sizes the output with MinMaxIndexLookback
            /// and fills it with TAPCore.MinMaxIndex. It also yields two columns per row.
            /// </summary>
            public static object[,] TA_MINMAXINDEX(object[] InputRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                // A rejected TimePeriod returns #VALUE! before the range is reversed or the lock
                // is taken, so InputRange is left in its original order.
                if(!Utilities.ConvertParamToInt(TimePeriod, 30, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if(!topToBottom) Array.Reverse(InputRange);
                // The acquire comes after the reversal. Reordering InputRange therefore happens
                // outside the locked section.
                Locks.AcquireByUDF(); 
                try
                {                                
                    // The #N/A prefix here comes from MinMaxIndexLookback, not from the lookback
                    // function TA_MINMAX uses.
                    int lookback = TAPInternal.TAPCore.MinMaxIndexLookback(local_TimePeriod);
                    int inputs = 1;
                    int outputs = 2;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // The single InputRange is the only array passed after the out parameters,
                    // which matches inputs 1.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, InputRange))
                    {
                        // Elements of a new object array start as null. The #N/A fills and the
                        // core call are the only writes into retvals before it is returned.
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // With effOutputs at zero, the early return skips the core call, and
                        // retvals already holds #N/A in every cell from the loop above.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // startIdx and endIdx come straight from CalculateIO, and InputRange is
                        // the array as reordered above.
                        bool success = TAPInternal.TAPCore.MinMaxIndex(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, InputRange);
                        // If outNbElement2 is 0 and effOutputs is 6, rows firstOutRow through
                        // firstOutRow+5 all become #N/A in both columns.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The back-reversal runs only on success, because the failure path
                            // returns #VALUE! and never uses retvals.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    // This runs for rowCount / 2 swaps per column. With an odd row
                                    // count, the middle row keeps its position.
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            // On success the lock is released once here, and control does not
                            // reach the release at the end of the try.
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // After a failed sizing or core call, the lock is released here and one
                    // #VALUE! cell is returned.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		// Releasing here covers exceptions from CalculateIO, the core call or array
            		// indexing, each of which happens while the lock is held.
            		Locks.ReleaseByUDF(); 
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes three parallel ranges and returns one column from TAPCore.MinusDI. The literal
            /// 14 is passed for the optional TimePeriod.
            /// </summary>
            public static object[,] TA_MINUS_DI(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                // With three ranges, the parameter check still comes first, and none of the arrays
                // is touched when it fails.
                if(!Utilities.ConvertParamToInt(TimePeriod, 14, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // All three ranges are reversed together, so a given index still points at High,
                // Low and Close values from the same original row.
                if(!topToBottom) { Array.Reverse(HighRange); Array.Reverse(LowRange); Array.Reverse(CloseRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // MinusDILookback takes the converted period, and its result goes only into
                    // CalculateIO.
                    int lookback = TAPInternal.TAPCore.MinusDILookback(local_TimePeriod);
                    int inputs = 3;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 3 to match the three arrays listed after the out parameters. They
                    // appear in the same High, Low, Close order used in the core call.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, HighRange, LowRange, CloseRange))
                    {
                        // There is a single output column, so every j loop below runs once per
                        // row.
                        object[,] retvals = new object[rowCount,outputs];
                        // For example, rowCount 30 and firstOutRow 14 give effOutputs 16 computed
                        // rows after 14 #N/A rows.
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // An all-#N/A result, such as rowCount 5 with firstOutRow 5, is returned
                        // without calling MinusDI.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // The three ranges are passed in the same order CalculateIO received them,
                        // and retvals is filled in place.
                        bool success = TAPInternal.TAPCore.MinusDI(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, HighRange, LowRange, CloseRange);
                        // The tail padding keeps the output height equal to rowCount even when the
                        // core returns fewer rows.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // With outputs at 1, the outer loop runs once. For rowCount 7 it swaps
                            // rows 0 and 6, 1 and 5, 2 and 4, and leaves row 3.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            // The lock is released before the single-column block goes back to
                            // Excel.
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // This is the shared failure exit for a rejected range layout or a false
                    // return from MinusDI.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		// The lock is released and the exception is rethrown unchanged.
            		Locks.ReleaseByUDF(); 
            		throw;
        		}                        
            }
            /// <summary>
            /// Works on High and Low ranges only and returns one column from TAPCore.MinusDM, with
            /// 14 passed for the optional TimePeriod.
            /// </summary>
            public static object[,] TA_MINUS_DM(object[] HighRange, object[] LowRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                if(!Utilities.ConvertParamToInt(TimePeriod, 14, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // Both arrays are reversed in place so that their rows stay paired. Reversing only
                // one of them would mismatch every row except possibly the middle one.
                if(!topToBottom) { Array.Reverse(HighRange); Array.Reverse(LowRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // MinusDMLookback receives the converted period, so a different TimePeriod can
                    // change only the sizing values CalculateIO returns.
                    int lookback = TAPInternal.TAPCore.MinusDMLookback(local_TimePeriod);
                    int inputs = 2;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 2 here, matching the HighRange and LowRange arguments that follow.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, HighRange, LowRange))
                    {
                        // There is one column, so the #N/A loops and the reversal loop each visit
                        // a single cell per row.
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // When firstOutRow equals rowCount, the returned column is entirely #N/A
                        // and MinusDM is skipped.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // MinusDM writes into retvals starting at firstOutRow and reports its
                        // written count through outNbElement2.
                        bool success = TAPInternal.TAPCore.MinusDM(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, HighRange, LowRange);
                        // For effOutputs 10 and outNbElement2 7, rows firstOutRow+7 to
                        // firstOutRow+9 are set to #N/A.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // Restores the caller's row order only when the inputs were reversed
                            // at entry.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            // On success the lock is released here before the column is returned.
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // A single #VALUE! cell is returned here instead of the rowCount-row block.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		// The release before the rethrow keeps the lock from staying held after a
            		// failed call.
            		Locks.ReleaseByUDF(); 
            		throw;
        		}                        
            }
            /// <summary>
            /// Returns one column from TAPCore.Mom for a single input range. The literal 10 is
            /// handed to ConvertParamToInt with the optional period.
            /// </summary>
            public static object[,] TA_MOM(object[] InputRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                // A failed conversion exits with #VALUE! before the reversal and before the lock
                // is acquired.
                if(!Utilities.ConvertParamToInt(TimePeriod, 10, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if(!topToBottom) Array.Reverse(InputRange);
                Locks.AcquireByUDF(); 
                try
                {                                
                    // MomLookback is computed under the lock, and its only use is as the lookback
                    // argument to CalculateIO.
                    int lookback = TAPInternal.TAPCore.MomLookback(local_TimePeriod);
                    int inputs = 1;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 1 and only InputRange is listed, so the sizing is based on that
                    // one array.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, InputRange))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // For rowCount 3 and firstOutRow 3, all three rows are #N/A and Mom is
                        // never called.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // Mom takes the converted period along with the index bounds, then
                        // retvals, the two ref counters and the range.
                        bool success = TAPInternal.TAPCore.Mom(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, InputRange);
                        // The shortfall loop covers only the rows between what Mom wrote and
                        // firstOutRow+effOutputs, and leaves the leading #N/A rows as they are.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The rows come back in the same order as the input cells only because
                            // the input was reversed earlier and the output is reversed here.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // The returned array keeps rowCount rows, so a successful result is as
                            // tall as CalculateIO's row count.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // This failure exit is shared by a false CalculateIO and a false result from
                    // Mom.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The lock is released, and the exception propagates to the caller with its
            		// stack trace.
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes two ranges and no period, and returns one column from TAPCore.Mult. With no
            /// parameter to convert, nothing can return early before the lock is taken.
            /// </summary>
            public static object[,] TA_MULT(object[] InputRange1, object[] InputRange2)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // The two ranges are reversed in place as a pair, keeping each row of InputRange1
                // aligned with the same row of InputRange2.
                if(!topToBottom) { Array.Reverse(InputRange1); Array.Reverse(InputRange2); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // MultLookback takes no argument, so the lookback does not vary between calls;
                    // the #N/A prefix still depends on what CalculateIO returns for the given
                    // ranges.
                    int lookback = TAPInternal.TAPCore.MultLookback();
                    int inputs = 2;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 2, and both ranges are listed so that CalculateIO can size the
                    // output from them together.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, InputRange1, InputRange2))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // If firstOutRow equals rowCount, the column is entirely #N/A and Mult is
                        // not called.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // Unlike the period-based calls, no TimePeriod goes to the core. The two
                        // ranges follow retvals and the ref counters.
                        bool success = TAPInternal.TAPCore.Mult(startIdx, endIdx, firstOutRow, retvals, ref outBegIdx2, ref outNbElement2, InputRange1, InputRange2);
                        // If Mult wrote no rows, every row from firstOutRow up to rowCount becomes
                        // #N/A.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The back-reversal pairs rows from the two ends, so for rowCount 2
                            // the single swap trades rows 0 and 1.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // After the lock is released, the filled single-column block is
                            // returned.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // A single #VALUE! cell replaces the whole result whenever sizing or the core
                    // fails.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The lock is released before the exception is rethrown, as in the other
            		// functions.
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes High, Low and Close ranges and returns one column from TAPCore.Natr, with 14
            /// passed for the optional TimePeriod.
            /// </summary>
            public static object[,] TA_NATR(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                if(!Utilities.ConvertParamToInt(TimePeriod, 14, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // The three arrays are reversed together in place, so they keep their row
                // alignment when the core reads them.
                if(!topToBottom) { Array.Reverse(HighRange); Array.Reverse(LowRange); Array.Reverse(CloseRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // NatrLookback receives the converted period, and its result only feeds
                    // CalculateIO.
                    int lookback = TAPInternal.TAPCore.NatrLookback(local_TimePeriod);
                    int inputs = 3;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // The three ranges are passed in the same order as in the Natr call below,
                    // matching inputs 3.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, HighRange, LowRange, CloseRange))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // An all-#N/A column is returned without calling Natr when no rows remain
                        // after the prefix.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // Natr fills retvals in place from firstOutRow, and outNbElement2 reports
                        // how many rows it filled.
                        bool success = TAPInternal.TAPCore.Natr(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, HighRange, LowRange, CloseRange);
                        // Missing tail rows are padded with #N/A so that the returned height stays
                        // rowCount.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The output rows are reversed only when the inputs were, so both
                            // directions use the same flag value.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // This success path releases the lock before returning the full
                            // rowCount-row column.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // This return covers a rejected range layout or a false result from Natr.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The bare throw keeps the original exception after the lock is released.
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes a price range and a volume range with no period, and returns one column from
            /// TAPCore.Obv.
            /// </summary>
            public static object[,] TA_OBV(object[] InputRange1, object[] VolumeRange)
            {
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // Both arrays are reversed in place as a pair so that each price row stays matched
                // with its volume row.
                if(!topToBottom) { Array.Reverse(InputRange1); Array.Reverse(VolumeRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // ObvLookback has no arguments, so only the range sizes handled by CalculateIO
                    // can change the #N/A prefix.
                    int lookback = TAPInternal.TAPCore.ObvLookback();
                    int inputs = 2;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 2, with InputRange1 before VolumeRange, the same order used in the
                    // Obv call.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, InputRange1, VolumeRange))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // When firstOutRow equals rowCount, the column is returned all #N/A and
                        // Obv is skipped.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // Obv receives the index bounds, retvals, the ref counters and both
                        // ranges, with no period argument.
                        bool success = TAPInternal.TAPCore.Obv(startIdx, endIdx, firstOutRow, retvals, ref outBegIdx2, ref outNbElement2, InputRange1, VolumeRange);
                        // For effOutputs 4 and outNbElement2 4, this condition is false and
                        // nothing is padded.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The swap loop below restores the original row order when the inputs
                            // were reversed at entry.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // The lock is released before the column is returned, like every other
                            // successful exit.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // A single #VALUE! cell is returned when CalculateIO or Obv reports failure.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The lock is released and the exception rethrown unchanged.
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes High, Low and Close ranges and returns one column from TAPCore.PlusDI, with 14
            /// passed for the optional period.
            /// </summary>
            public static object[,] TA_PLUS_DI(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                if(!Utilities.ConvertParamToInt(TimePeriod, 14, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // All three arrays are reversed in place together, keeping their rows aligned for
                // the core.
                if(!topToBottom) { Array.Reverse(HighRange); Array.Reverse(LowRange); Array.Reverse(CloseRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // PlusDILookback takes the converted period, and its result is consumed only
                    // by CalculateIO.
                    int lookback = TAPInternal.TAPCore.PlusDILookback(local_TimePeriod);
                    int inputs = 3;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 3 and the three ranges follow in High, Low, Close order, the same
                    // order used in the PlusDI call.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, HighRange, LowRange, CloseRange))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // For rowCount 6 and firstOutRow 6, the column is all #N/A and PlusDI is
                        // not called.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // PlusDI writes into retvals starting at firstOutRow and sets
                        // outNbElement2 to the number of rows it produced.
                        bool success = TAPInternal.TAPCore.PlusDI(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, HighRange, LowRange, CloseRange);
                        // Any rows between the core's count and firstOutRow+effOutputs get #N/A,
                        // so the column has no null cells in that range.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // Reversing back only when the input was reversed keeps the result
                            // rows in the caller's original order.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // The lock is released and the full single-column block is returned.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // Failure from either sizing or PlusDI ends here with a single #VALUE! cell.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The lock is released before the exception propagates to Excel.
            		throw;
        		}                        
            }
            /// <summary>
            /// Takes High and Low ranges and returns one column from TAPCore.PlusDM, with 14 passed
            /// for the optional period.
            /// </summary>
            public static object[,] TA_PLUS_DM(object[] HighRange, object[] LowRange, [Optional] object TimePeriod)
            {
                int local_TimePeriod;
                if(!Utilities.ConvertParamToInt(TimePeriod, 14, out local_TimePeriod)) return new object[1,1]{ {ADXExcelError.xlErrValue} };           
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // The two arrays are reversed in place as a pair to keep the High and Low values
                // of each row together.
                if(!topToBottom) { Array.Reverse(HighRange); Array.Reverse(LowRange); }
                Locks.AcquireByUDF(); 
                try
                {                                
                    // PlusDMLookback receives the converted period, and CalculateIO turns the
                    // result into bounds and the #N/A prefix.
                    int lookback = TAPInternal.TAPCore.PlusDMLookback(local_TimePeriod);
                    int inputs = 2;
                    int outputs = 1;
                    int startIdx;
                    int rowCount;
                    int endIdx;
                    int firstOutRow;
                    // inputs is 2 with HighRange and LowRange listed, the same arrays later handed
                    // to PlusDM.
                    if(Utilities.CalculateIO(inputs, lookback, out startIdx, out rowCount, out endIdx, out firstOutRow, HighRange, LowRange))
                    {
                        object[,] retvals = new object[rowCount,outputs];
                        int effOutputs = rowCount - firstOutRow;
                        for(int i = 0;i < firstOutRow;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        for(int i = firstOutRow + effOutputs;i < rowCount;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        // If no rows remain after the #N/A prefix, the column is returned without
                        // calling PlusDM.
                        if(effOutputs == 0) 
                        {
                            Locks.ReleaseByUDF(); 
                            return retvals;
                        }
                        int outBegIdx2 = 0;
                        int outNbElement2 = 0;
                        // PlusDM fills retvals in place and reports its written row count through
                        // outNbElement2.
                        bool success = TAPInternal.TAPCore.PlusDM(startIdx, endIdx, firstOutRow, local_TimePeriod, retvals, ref outBegIdx2, ref outNbElement2, HighRange, LowRange);
                        // For effOutputs 5 and outNbElement2 3, rows firstOutRow+3 and
                        // firstOutRow+4 become #N/A.
                        if(outNbElement2 != effOutputs) for(int i = firstOutRow + outNbElement2;i < firstOutRow + effOutputs;i++) for(int j = 0;j < retvals.GetLength(1);j++) retvals[i,j] = ADXExcelError.xlErrNA;
                        if(success)
                        {
                            // The back-reversal runs only on success and only when the input
                            // ranges were reversed at entry.
                            if(!topToBottom)
                            {
                                for(int j = 0;j < outputs;j++)
                                {
                                    for(int i = 0;i < rowCount / 2;i++)
                                    {
                                        object tempObject = retvals[rowCount - i - 1,j];
                                        retvals[rowCount - i - 1,j] = retvals[i,j];
                                        retvals[i,j] = tempObject;
                                    }
                                }
                            }
                            Locks.ReleaseByUDF(); 
                            // The lock is released and the filled column returned, with the same
                            // height as rowCount.
                            return retvals;
                        }
                    }
                    Locks.ReleaseByUDF(); 
                    // This exit handles a false CalculateIO or a false PlusDM by returning a
                    // single #VALUE! cell.
                    return new object[1,1]{ {ADXExcelError.xlErrValue} };                                
        		} 
       		    catch 
        		{
            		Locks.ReleaseByUDF(); 
            		// The lock is released, then the exception is rethrown with its original stack
            		// trace.
            		throw;
        		}                        
            }
        }
        #endregion
    }
}
