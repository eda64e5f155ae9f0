/*
 * Wraps TAPCore pattern routines as Excel worksheet functions. Each one takes open, high, low and
 * close ranges and returns a single-column object array. Every method runs the same sequence: read
 * XLLModule.CalculationOrderTopToBottom and, when it is false, reverse the inputs; take the UDF
 * lock; get the routine's lookback; let Utilities.CalculateIO fill the start and end indexes, row
 * count and offset; pre-fill unwritten rows with #N/A; run the routine and pad a short result;
 * then flip the output back if the inputs were flipped. Each exit path releases the lock, and a
 * failure reported by CalculateIO or the routine yields a single #VALUE! cell.
 */
using System;
using AddinExpress.MSO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using TAPInternal;

namespace TALibProExcel
{
  /// <summary>
  /// Add-in Express XLL add-in module
  /// </summary>
  public partial class XLLModule : AddinExpress.MSO.ADXXLLModule
  {
    internal static partial class XLLContainer
    {
      #region Candlestick Pattern Recognition
      /// <summary>
      /// Takes one object array per price series. The four arrays go to Utilities.CalculateIO and
      /// TAPCore.CdlHomingPigeon in the same order, so the routine reads each series by its
      /// position in the array; changing that order changes which prices it sees as open, high, low
      /// or close.
      /// </summary>
      public static object[,] TA_CDLHOMINGPIGEON(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // The flag is copied to a local once. The input flip here and the output flip near the end
        // then test the same value, even if the shared setting changes during the call.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // Array.Reverse works in place, so the arrays passed in are themselves reordered. This
          // runs before the lock is taken and outside the try, so an exception here leaves no lock
          // to release.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Acquired before any TAPCore call. It is released on each exit below: the empty result,
        // the success return, the #VALUE! return and the rethrow. Any new exit path added here
        // must also call Locks.ReleaseByUDF.
        Locks.AcquireByUDF();
        try
        {
          // The lookback is handed to CalculateIO together with the ranges. It must come from the
          // same routine that is called later, because the offset CalculateIO derives from it
          // decides which row receives the first result.
          int iLookback = TAPCore.CdlHomingPigeonLookback();
          // Must equal the number of arrays in both jagged-array literals below.
          int iNumberOfInputRanges = 4;
          // Sets the output width to one column. The fill loops read this width back through
          // GetLength(1), while the reversal loop uses this variable directly, so the two must
          // agree.
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // Fills all four out values. A false return skips allocation and the pattern call and
          // falls through to the single #VALUE! result.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            // The array has iLengthFactor rows and one column, so Excel receives a vertical array.
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Only rows from iOutputOffset onward are left for the routine. Example: iLengthFactor
            // 10 and iOutputOffset 3 give iOutputCount 7, so rows 0 to 2 are set to #N/A and rows
            // 3 to 9 wait for results.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // This case occurs when iOutputOffset equals iLengthFactor. The column is then
            // entirely #N/A and is returned without calling the routine; skipping the reversal
            // does no harm, because flipping an all-#N/A column changes nothing.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            // outNBElement is overwritten by the routine with the number of rows it produced, and
            // it drives the padding step below.
            int outBegIdx = 0;
            int outNBElement = 0;
            // iOutputOffset tells the routine which row of outReal gets its first value. A new
            // jagged array wraps the same four input arrays, which are already reversed when
            // topToBottom is false.
            bool bSuccess = TAPCore.CdlHomingPigeon(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Pads the rows the routine did not write. Example: with offset 3, iOutputCount 7 and
            // outNBElement 5, rows 8 and 9 become #N/A. If outNBElement were 0, rows 3 to 9 would
            // all be #N/A instead of unset nulls.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // A false result discards outReal, including any rows already written, and control
            // falls through to the single #VALUE! cell.
            if (bSuccess)
            {
              // Swaps row i with row iLengthFactor - i - 1 up to the midpoint, which restores the
              // caller's order after the input flip. Example: with 10 rows, i runs 0 to 4 and
              // swaps 0 with 9 through 4 with 5. With 7 rows, it swaps 0 with 6, 1 with 5 and 2
              // with 4, leaving row 3 in place.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // Reached when CalculateIO returns false or the routine reports failure. Excel then
          // shows #VALUE! in one cell instead of a column.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Releases the lock taken above and rethrows the original exception unchanged, so the
          // caller still sees it.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLHOMINGPIGEON

      /// <summary>
      /// Follows the same steps as TA_CDLHOMINGPIGEON, with the lookback and the pattern call
      /// switched to the Identical3Crows pair. These two calls must stay paired, since the lookback
      /// decides the offset the routine writes from.
      /// </summary>
      public static object[,] TA_CDLIDENTICAL3CROWS(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Read once, so the flip of the inputs and the flip of the result both follow this single
        // value.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // All four series must be reversed together. Reversing only some of them would pair
          // prices from different rows when the routine reads them by index.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Held across both the lookback query and the pattern routine, and released on every
        // return as well as in the catch.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlIdentical3CrowsLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // If this returns false, no result array is allocated. The method returns the 1 by 1
          // #VALUE! array built after this block.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Worked case: iLengthFactor 5 with iOutputOffset 2 gives iOutputCount 3. Rows 0 and 1
            // become #N/A, and rows 2 to 4 are left for the routine.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // This early exit releases the lock itself, because it returns before the shared
            // release calls further down.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // The routine writes its results into outReal in place. startIdx and endIdx are passed
            // through unchanged from CalculateIO.
            bool bSuccess = TAPCore.CdlIdentical3Crows(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Example: with offset 2, iOutputCount 3 and outNBElement 1, rows 3 and 4 become #N/A,
            // so Excel never receives unset null cells at the tail.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // Example with 5 rows: integer division makes 5 / 2 equal 2, so i takes 0 and 1. Row
              // 0 swaps with row 4, row 1 swaps with row 3, and the middle row 2 stays.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // A fresh one-cell array, not outReal, so a partial result never reaches the sheet after
          // a failure.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Without this release, an exception from CalculateIO or the routine would leave the
          // lock held for later calls.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLIDENTICAL3CROWS

      /// <summary>
      /// Wrapper for TAPCore.CdlInNeck. Only the lookback call and the pattern call differ from the
      /// other functions in this class.
      /// </summary>
      public static object[,] TA_CDLINNECK(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // The ordering flag decides both whether the inputs are reversed now and whether the
        // output is reversed before returning.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // An in-place reorder: after this step the caller's four arrays stay reversed for the
          // rest of the call.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // The lock is taken after the reversal, so the reversal itself runs unlocked.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlInNeckLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // Sees the arrays after any reversal, so the indexes and offset it returns refer to the
          // reordered series.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Boundary example: iLengthFactor 1 and iOutputOffset 1 give iOutputCount 0. Row 0
            // becomes #N/A and the early return below fires.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // In that case the caller gets an all-#N/A column rather than #VALUE!, and the routine
            // is never called.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // Returns false on failure, in which case nothing written into outReal is kept.
            bool bSuccess = TAPCore.CdlInNeck(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Uses the rows after iOutputOffset + outNBElement. Rows the routine did write are
            // never overwritten by this padding.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // This flip runs only on success and only when the inputs were flipped, so the
              // output comes back in the same orientation as the input ranges.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // The shared failure result for both a false CalculateIO and a false routine return.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // The lock is released before the exception leaves the method, and the exception is
          // rethrown unchanged.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLINNECK

      /// <summary>
      /// Wrapper around TAPCore.CdlInvertedHammer and CdlInvertedHammerLookback, following the same
      /// flow as the functions above.
      /// </summary>
      public static object[,] TA_CDLINVERTEDHAMMER(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Both flips below test this local copy, not the shared property.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // Any code that reads OpenRange or the other arrays after this point sees them in
          // reversed order.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Pairs with the ReleaseByUDF calls on the three return paths and in the catch.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlInvertedHammerLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // The out values are valid only when this returns true; the #VALUE! path does not use
          // them.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Worked case: iLengthFactor 20 and iOutputOffset 0 give iOutputCount 20. No top rows
            // become #N/A, and every row waits for the routine.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // Returns the #N/A-filled array directly, with the lock released first.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // outBegIdx and outNBElement are passed by ref so the routine can report where its
            // results start and how many there are.
            bool bSuccess = TAPCore.CdlInvertedHammer(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // If outNBElement is larger than iOutputCount, the loop's start lies past its end and
            // nothing is padded. Only a short result triggers #N/A rows.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // The outer loop runs once because iParameterOptionalCounter is 1; it would visit
              // every output column if that count were raised.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // One cell holding #VALUE! replaces the whole column on any reported failure.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Every exception path goes through here, keeping each acquire matched by exactly one
          // release before the rethrow.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLINVERTEDHAMMER

      /// <summary>
      /// Worksheet wrapper for TAPCore.CdlKicking, built from the same steps as its neighbours.
      /// </summary>
      public static object[,] TA_CDLKICKING(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Captured at entry so the flag cannot differ between the input flip and the output flip.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // Reversing the input arrays here is undone only on the output side; the input arrays
          // themselves are not flipped back.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Taken before the lookback query, which therefore also runs under the lock.
        Locks.AcquireByUDF();
        try
        {
          // Must match the routine called below. Using another routine's lookback would shift the
          // offset away from the rows that routine fills.
          int iLookback = TAPCore.CdlKickingLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // The four ranges are given in the same order as in the pattern call, so both see the
          // same series in the same positions.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Example: iLengthFactor 8 and iOutputOffset 8 give iOutputCount 0. All eight rows
            // become #N/A and the method returns early.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // Skips the routine when there is nothing for it to produce, and releases the lock
            // before returning.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // Receives the offset so its first value lands at row iOutputOffset, right below the
            // #N/A rows set above.
            bool bSuccess = TAPCore.CdlKicking(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Example: offset 4, iOutputCount 6 and outNBElement 6 means the condition is false,
            // and no padding runs.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // Integer division leaves the middle row of an odd-length column untouched, which is
              // correct because that row maps to itself.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // Built only after both earlier returns were skipped, meaning CalculateIO or the routine
          // failed.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Lock release comes first, then the original exception propagates.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLKICKING

      /// <summary>
      /// Wrapper for TAPCore.CdlKickingByLength, using its matching lookback.
      /// </summary>
      public static object[,] TA_CDLKICKINGBYLENGTH(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Read once per call; the input flip and the output flip depend on this one value.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // The same four arrays later go to both CalculateIO and the routine, so each of them
          // must be reversed together here.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Every return below and the catch release this lock once.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlKickingByLengthLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // With a false return, the result is #VALUE! and the routine never runs.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Worked case: iLengthFactor 12 and iOutputOffset 5 give iOutputCount 7. Rows 0 to 4
            // become #N/A and rows 5 to 11 are left for results.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // A zero count returns the pre-filled #N/A column instead of treating it as an error.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // Results are written straight into outReal from row iOutputOffset. The jagged array
            // repeats the input order used for CalculateIO.
            bool bSuccess = TAPCore.CdlKickingByLength(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Continuing the example: if outNBElement is 4, rows 9 to 11 become #N/A.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // Row i and row iLengthFactor - i - 1 trade places. With 12 rows, i runs 0 to 5,
              // swapping 0 with 11 through 5 with 6.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // Excel gets a single #VALUE! cell on failure instead of a partly filled column.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Releases the lock, then rethrows the exception as it was caught.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLKICKINGBYLENGTH

      /// <summary>
      /// Wrapper for TAPCore.CdlLadderBottom. The four ranges keep the open, high, low, close order
      /// used throughout this class.
      /// </summary>
      public static object[,] TA_CDLLADDERBOTTOM(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // The local copy keeps input and output orientation consistent for this call.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // Reverses the caller's array in place. No copy is made, so the caller's array stays
          // reversed after this function returns.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Acquired after any reversal and before the first TAPCore call.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlLadderBottomLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // Computes startIdx, endIdx, iLengthFactor and iOutputOffset from the lookback and the
          // four ranges.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Example: iLengthFactor 3 and iOutputOffset 1 give iOutputCount 2. Row 0 becomes
            // #N/A, and rows 1 and 2 await results.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // This early exit is taken only when no row is left for the routine.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // Returns true on success. The count of rows it wrote comes back in outNBElement.
            bool bSuccess = TAPCore.CdlLadderBottom(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Example: with offset 1, iOutputCount 2 and outNBElement 1, row 2 becomes #N/A.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // With 3 rows, i takes only 0, swapping rows 0 and 2 and leaving row 1 where it is.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // The failure result ignores outReal entirely.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Keeps the lock balanced when any call inside the try throws.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLLADDERBOTTOM

      /// <summary>
      /// Wrapper for TAPCore.CdlLongLeggedDoji, with the shared pre-fill, padding and reversal
      /// steps.
      /// </summary>
      public static object[,] TA_CDLLONGLEGGEDDOJI(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // The ordering flag is shared module state. Copying it means only this read affects this
        // call.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // Reordering the inputs lets the routine and CalculateIO read the series in one fixed
          // direction.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Released on the four exits: the empty-result return, the success return, the #VALUE!
        // return and the rethrow.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlLongLeggedDojiLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // Receives the same four arrays, in the same order, as the routine below.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Example: iLengthFactor 6 and iOutputOffset 2 give iOutputCount 4, so rows 0 and 1
            // become #N/A.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // When true, the routine is skipped and the all-#N/A array goes back to Excel.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // Writes up to iOutputCount values into outReal, starting at row iOutputOffset.
            bool bSuccess = TAPCore.CdlLongLeggedDoji(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Example: with offset 2, iOutputCount 4 and outNBElement 2, rows 4 and 5 become #N/A.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // With 6 rows, i runs 0 to 2, swapping rows 0 with 5, 1 with 4 and 2 with 3.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // A routine failure or a false CalculateIO both end here.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Without this call, an exception would leave the lock acquired.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLLONGLEGGEDDOJI

      /// <summary>
      /// Wrapper for TAPCore.CdlLongLine and its lookback.
      /// </summary>
      public static object[,] TA_CDLLONGLINE(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Kept in a local so both orientation checks use the same answer.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // The reversal happens before locking, and its effect on the caller's arrays lasts
          // beyond the call.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Wraps the TAPCore work so that lookback and calculation run under one acquisition.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlLongLineLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // A false return sends control to the single-cell #VALUE! result.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Example: iLengthFactor 4 and iOutputOffset 4 give iOutputCount 0, so all four rows
            // are #N/A.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // Returns the all-#N/A column and leaves the routine uncalled.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // startIdx and endIdx bound the input indexes to process, and iOutputOffset places the
            // first result in outReal.
            bool bSuccess = TAPCore.CdlLongLine(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Fills the tail from iOutputOffset + outNBElement up to iLengthFactor - 0 rows when
            // the routine returns the full count.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // A column of 4 rows swaps 0 with 3 and 1 with 2, a full reversal with no middle
              // row.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // This one-cell array is the only result Excel sees on failure.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Rethrows after release, so the exception reaches the caller unchanged.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLLONGLINE

      /// <summary>
      /// Wrapper for TAPCore.CdlMarubozu, the last function in this group, following the same steps
      /// as the others.
      /// </summary>
      public static object[,] TA_CDLMARUBOZU(
        object[] OpenRange,
        object[] HighRange,
        object[] LowRange,
        object[] CloseRange)
      {
        // Captured once at entry for use by both flips.
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (!topToBottom)
        {
          // An in-place reversal: the caller's arrays stay reversed after the call returns.
          System.Array.Reverse(OpenRange);
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }
        // Matched by exactly one ReleaseByUDF on whichever exit the call takes.
        Locks.AcquireByUDF();
        try
        {
          int iLookback = TAPCore.CdlMarubozuLookback();
          int iNumberOfInputRanges = 4;
          int iParameterOptionalCounter = 1;
          int startIdx;
          int iLengthFactor;
          int endIdx;
          int iOutputOffset;

          // The out values it sets feed the allocation, the #N/A fills and the routine call below.
          if (Utilities.CalculateIO(iNumberOfInputRanges,
                                    iLookback,
                                    out startIdx,
                                    out iLengthFactor,
                                    out endIdx,
                                    out iOutputOffset,
                                    new object[][]{OpenRange,
                                                   HighRange,
                                                   LowRange,
                                                   CloseRange
                                                  }))
          {
            object[,] outReal = new object[iLengthFactor, iParameterOptionalCounter];
            // Example: iLengthFactor 9 and iOutputOffset 0 give iOutputCount 9. No leading #N/A
            // rows are needed, and every row is left for the routine.
            int iOutputCount = iLengthFactor - iOutputOffset;
            for (int i = 0; i < iOutputOffset; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range
            for (int i = iOutputOffset + iOutputCount; i < iLengthFactor; i++)
              for (int n = 0; n < outReal.GetLength(1); n++)
                outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            // Early return releases the lock, since the later release calls are never reached from
            // here.
            if (iOutputCount == 0)
            {
              Locks.ReleaseByUDF();
              return outReal;
            }

            int outBegIdx = 0;
            int outNBElement = 0;
            // The routine fills outReal in place and reports success and the row count back to
            // this method.
            bool bSuccess = TAPCore.CdlMarubozu(startIdx, //Index of the first value to process in the inReal[]
                                         endIdx, //Index of the last value to process in the inReal[]
                                         iOutputOffset,
                                         outReal, //array for the calculated results
                                         ref outBegIdx,
                                         ref outNBElement,
                                         new object[][] { OpenRange,
                                                          HighRange,
                                                          LowRange,
                                                          CloseRange
                                                        });
            // Example: with offset 0, iOutputCount 9 and outNBElement 7, rows 7 and 8 become #N/A.
            if (outNBElement != iOutputCount)
              for (int i = iOutputOffset + outNBElement; i < iOutputOffset + iOutputCount; i++)
                for (int n = 0; n < outReal.GetLength(1); n++)
                  outReal[i, n] = ADXExcelError.xlErrNA; // No Data From Range

            if (bSuccess)
            {
              // With 9 rows, i runs 0 to 3, swapping 0 with 8 through 3 with 5, and row 4 stays in
              // place.
              if (!topToBottom)
                for (int n = 0; n < iParameterOptionalCounter; n++)
                  for (int i = 0; i < iLengthFactor / 2; i++)
                  {
                    object temp = outReal[iLengthFactor - i - 1, n];
                    outReal[iLengthFactor - i - 1, n] = outReal[i, n];
                    outReal[i, n] = temp;
                  }

              Locks.ReleaseByUDF();
              return outReal;
            }
          }
          // Returned when CalculateIO or the routine reports failure.
          object[,] res = new object[1, 1];
          res[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return res;
        }
        catch
        {
          // Releases before the rethrow, so the lock is never left held after an exception.
          Locks.ReleaseByUDF();
          throw;
        }
      }//TA_CDLMARUBOZU
      #endregion Candlestick Pattern Recognition
    }
  }
}
