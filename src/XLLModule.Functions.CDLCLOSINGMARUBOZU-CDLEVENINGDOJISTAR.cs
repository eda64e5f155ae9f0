/*
 * Exposes nine candlestick-pattern worksheet functions that all wrap TAPInternal.TAPCore in the
 * same sequence of steps. When CalculationOrderTopToBottom is false, each call first reverses the
 * four price ranges in place. It then takes the shared UDF lock through Locks, asks TAPCore for
 * the pattern's lookback, and lets Utilities.CalculateIO derive the index window and the size of a
 * one-column result. The leading rows are preset to #N/A, the core writes the remaining rows, and
 * the rows are flipped back if the inputs were reversed. Every return after AcquireByUDF is
 * preceded by ReleaseByUDF, and the catch block releases the lock before rethrowing. A rejected
 * window or a failed core call yields a single #VALUE! cell.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;

namespace TALibProExcel {
  public partial class XLLModule : AddinExpress.MSO.ADXXLLModule {
    internal static partial class XLLContainer {
      /// <summary>
      /// Worksheet entry point for the closing marubozu scan. It takes four price ranges indexed
      /// alike and returns a one-column array of numElements rows, with #N/A in every row that has
      /// no computed value.
      /// </summary>
      public static object[,] TA_CDLCLOSINGMARUBOZU(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        // The setting is read once into a local, so the output flip at the end always matches the
        // input flip made here.
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          // Array.Reverse works in place, so the arrays passed in are themselves reordered. The
          // core receives the rows in the opposite of sheet order, and only the output is reversed
          // back later.
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        // The lock is taken after the reversal and held until one of the ReleaseByUDF calls below.
        // Each exit from the try block, including the catch, releases it exactly once.
        Locks.AcquireByUDF();
        try {
          // The lookback has no parameters here and is handed to CalculateIO together with
          // minSize.
          int lookback = TAPInternal.TAPCore.CdlClosingMarubozuLookback();
          // outCols is 1, so every GetLength(1) loop below visits only column 0.
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          // CalculateIO sets the four index values from the ranges. A false return skips straight
          // to the #VALUE! result at the end.
          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // outNBElement is the count of leading rows preset to #N/A, and outRangeEnd is the
            // count left for the core. For example, numElements 10 and outNBElement 3 give
            // outRangeEnd 7, which is rows 3 to 9.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // When the #N/A prefix covers every row, there is nothing for the core to compute. The
            // all-#N/A array is returned without calling it.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            // Both values start at zero, so if the core leaves them untouched, the fill below
            // treats every row after the prefix as unwritten.
            int outBegIdxOut = 0, outNBElementOut = 0;
            // outValue and outNBElement go in together. The tail fill below treats outNBElementOut
            // as the number of rows written directly after the #N/A prefix.
            bool success = TAPInternal.TAPCore.CdlClosingMarubozu(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // If the core returned fewer rows than outRangeEnd, the rest are set to #N/A. With
            // numElements 10, outNBElement 3 and outNBElementOut 5, rows 8 and 9 are filled.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // On a false result the partly filled outValue is dropped, and execution falls through
            // to the #VALUE! cell.
            if (success){ 
              // This flips the rows back so each value lines up with the sheet row of its inputs.
              // numElements / 2 swaps leave the middle row of an odd count in place: 5 rows swap 0
              // with 4 and 1 with 3, and row 2 stays put.
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // This is reached when CalculateIO rejects the inputs or the core reports failure. The
          // lock is released before the single-cell #VALUE! array is returned.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// Follows the same sequence as TA_CDLCLOSINGMARUBOZU, with CdlConcealBabysWallLookback and
      /// CdlConcealBabysWall as the core pair. It has no extra parameters.
      /// </summary>
      public static object[,] TA_CDLCONCEALBABYSWALL(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        // The flag chosen here governs both the input reversal and the output reversal.
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        // The lock is acquired only after the input arrays have been reordered, so the reversal
        // itself runs unlocked.
        Locks.AcquireByUDF();
        try {
          int lookback = TAPInternal.TAPCore.CdlConcealBabysWallLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          // Only a true return leads to an allocated result. Otherwise the method returns the
          // #VALUE! cell.
          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // outRangeEnd plus outNBElement always equals numElements, which the two fills and the
            // early return rely on.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // An early return that still releases the lock, so an all-#N/A answer never leaves it
            // held.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            bool success = TAPInternal.TAPCore.CdlConcealBabysWall(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // This covers a short result from the core, so no row of the returned array is left
            // null.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // The flip runs only on success, because the failure path discards outValue anyway.
            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // This is the common fallback for a rejected window or a failed core call.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the counterattack wrapper. Its sizing, #N/A prefix, tail fill and flip-back work
      /// exactly as in TA_CDLCLOSINGMARUBOZU.
      /// </summary>
      public static object[,] TA_CDLCOUNTERATTACK(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        bool topToBottom = CalculationOrderTopToBottom;
        // When the order is bottom to top, all four ranges are reversed together so their rows
        // stay aligned with one another.
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        Locks.AcquireByUDF();
        try {
          // The lookback comes from CdlCounterAttackLookback, with no arguments.
          int lookback = TAPInternal.TAPCore.CdlCounterAttackLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // Example: numElements 6 and outNBElement 6 give outRangeEnd 0, which triggers the
            // early all-#N/A return below.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            // startIdx and endIdx from CalculateIO bound the rows the core reads, and outNBElement
            // places its writes after the prefix.
            bool success = TAPInternal.TAPCore.CdlCounterAttack(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // Rows from outNBElement + outNBElementOut up to numElements are reset to #N/A.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            if (success){ 
              // This undoes the input reversal on the output rows, so row 0 again corresponds to
              // the first sheet row.
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // The #VALUE! array is always 1 by 1, whatever size the inputs had.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the dark cloud cover wrapper. Unlike the parameterless patterns, it first converts
      /// the optional Penetration argument and passes the result to both the lookback and the core
      /// call.
      /// </summary>
      public static object[,] TA_CDLDARKCLOUDCOVER(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange, [Optional]object Penetration) {
				double penetration;
				// Validation runs before any reversal or locking. An unusable Penetration
				// therefore returns #VALUE! without reordering the price ranges and with no lock
				// to release. The value 0.5 is passed as ConvertParamToDouble's second argument.
				if (!Utilities.ConvertParamToDouble(Penetration, 0.5, out penetration)) {
					// Invalid input parameter
					var _resultp = new object[1, 1];
					_resultp[0, 0] = ADXExcelError.xlErrValue;
					return _resultp;
				}
        // This is reached only with a valid penetration.
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        // The lock is held from here until one of the release calls in the try block or the catch.
        Locks.AcquireByUDF();
        try {
          // The lookback is asked for with the parsed penetration, so the sizing done by
          // CalculateIO reflects the same setting the core will use.
          int lookback = TAPInternal.TAPCore.CdlDarkCloudCoverLookback(penetration);
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // outRangeEnd is the number of rows the core is expected to fill.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // With no rows left for the core, the prefilled array is the whole answer.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            // penetration sits between outNBElement and outValue in this call, and it is the same
            // double used for the lookback above.
            bool success = TAPInternal.TAPCore.CdlDarkCloudCover(startIdx, endIdx, outNBElement, penetration, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // This keeps the returned array free of null cells when the core writes fewer rows
            // than outRangeEnd.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // A false success discards everything computed and returns #VALUE!.
            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // This covers both a rejected window and a failed core call. Note that the penetration
          // failure returned earlier, before the lock was taken.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          // The release comes before the rethrow so that an exception never leaves the lock held.
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the doji wrapper, which follows the parameterless sequence of
      /// TA_CDLCLOSINGMARUBOZU with CdlDojiLookback and CdlDoji.
      /// </summary>
      public static object[,] TA_CDLDOJI(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        // Taken after any input reversal. Each path below releases it exactly once.
        Locks.AcquireByUDF();
        try {
          int lookback = TAPInternal.TAPCore.CdlDojiLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          // numElements from CalculateIO fixes the row count of outValue.
          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // This skips the core call entirely when no row is left for it.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            // The core fills rows after the #N/A prefix and reports its count in outNBElementOut.
            bool success = TAPInternal.TAPCore.CdlDoji(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // The flip-back happens only for bottom-to-top order and only on success.
            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // This is the single #VALUE! cell used for every non-exception failure.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the doji star wrapper. Only the core pair, CdlDojiStarLookback and CdlDojiStar,
      /// differs from the other parameterless patterns.
      /// </summary>
      public static object[,] TA_CDLDOJISTAR(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        Locks.AcquireByUDF();
        try {
          // The lookback is handed to CalculateIO along with minSize 4.
          int lookback = TAPInternal.TAPCore.CdlDojiStarLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // The #N/A prefix is filled here across rows 0 to outNBElement - 1 of the single
            // column.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // With outRangeEnd 0, the loop above has already set every row to #N/A.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            bool success = TAPInternal.TAPCore.CdlDojiStar(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // Compares the rows actually written with the rows expected, and resets any shortfall
            // to #N/A.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            if (success){ 
              // The same local flag that drove the input reversal decides the output reversal.
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          // Releases the lock and rethrows with the original exception.
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the dragonfly doji wrapper. It uses CdlDragonflyDojiLookback and CdlDragonflyDoji,
      /// with the shared wrapper sequence around them.
      /// </summary>
      public static object[,] TA_CDLDRAGONFLYDOJI(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        // Reverses the inputs in place when the calculation order is bottom to top.
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        Locks.AcquireByUDF();
        try {
          int lookback = TAPInternal.TAPCore.CdlDragonflyDojiLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          // The inputs are rejected if CalculateIO returns false. The method then ends with
          // #VALUE! after releasing the lock.
          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // The lock is released here because this return leaves the try block early.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            bool success = TAPInternal.TAPCore.CdlDragonflyDoji(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // Fills the gap between the core's written rows and the end of the array with #N/A.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  // For each column, this swaps row i with row numElements - i - 1. For example, 4
                  // rows swap 0 with 3 and 1 with 2.
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // The fallback result after a rejected window or a failed core call.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the engulfing wrapper, which runs the parameterless sequence with
      /// CdlEngulfingLookback and CdlEngulfing.
      /// </summary>
      public static object[,] TA_CDLENGULFING(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange) {
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        // The shared UDF lock serialises this section, from the lookback through to the output
        // flip.
        Locks.AcquireByUDF();
        try {
          int lookback = TAPInternal.TAPCore.CdlEngulfingLookback();
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // Example: numElements 8 and outNBElement 2 leave outRangeEnd 6 rows, rows 2 to 7, for
            // the core.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            // outBegIdxOut is passed by reference, but nothing here reads it. Only outNBElementOut
            // drives the tail fill.
            bool success = TAPInternal.TAPCore.CdlEngulfing(startIdx, endIdx, outNBElement, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // The output is returned flipped back if the inputs were reversed. Otherwise it is
            // returned as the core left it.
            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // A 1 by 1 #VALUE! result is returned for every failure except an exception.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          Locks.ReleaseByUDF();
          throw;
        }
      }

      /// <summary>
      /// This is the evening doji star wrapper. Like TA_CDLDARKCLOUDCOVER, it parses Penetration
      /// first and threads the value through both the lookback and the core call.
      /// </summary>
      public static object[,] TA_CDLEVENINGDOJISTAR(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange, [Optional]object Penetration) {
				double penetration;
				// An invalid Penetration returns #VALUE! before the ranges are reversed or the
				// lock is taken. The value 0.3 is passed as ConvertParamToDouble's second
				// argument.
				if (!Utilities.ConvertParamToDouble(Penetration, 0.3, out penetration)) {
					// Invalid input parameter
					var _resultp = new object[1, 1];
					_resultp[0, 0] = ADXExcelError.xlErrValue;
					return _resultp;
				}
        // This is read only after the parameter check, so a rejected argument leaves the inputs
        // untouched.
        bool topToBottom = CalculationOrderTopToBottom;
        if (!topToBottom) {
          Array.Reverse(OpenRange);
          Array.Reverse(HighRange);
          Array.Reverse(LowRange);
          Array.Reverse(CloseRange);
        }
        Locks.AcquireByUDF();
        try {
          // The lookback depends on penetration here, so the window CalculateIO derives can vary
          // with the argument.
          int lookback = TAPInternal.TAPCore.CdlEveningDojiStarLookback(penetration);
          int minSize = 4, outCols = 1;
          int startIdx, numElements, endIdx, outNBElement;

          if (Utilities.CalculateIO(minSize, lookback, out startIdx, out numElements, out endIdx, out outNBElement, OpenRange, HighRange, LowRange, CloseRange)) {
            object[,] outValue = new object[numElements, outCols];  

            // outRangeEnd counts the rows after the #N/A prefix that the core should fill.
            int outRangeEnd = numElements - outNBElement;  
            for (int i = 0; i < outNBElement; i++) {  
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
            for (int i = outNBElement + outRangeEnd; i < numElements; i++){
              for (int j = 0; j < outValue.GetLength(1); j++){
                outValue[i, j] = ADXExcelError.xlErrNA;
              }
            }
              
            // This early return covers the case where the whole array is prefix, and it still
            // releases the lock.
            if (outRangeEnd == 0) {
              Locks.ReleaseByUDF();
              return outValue;
            }

            int outBegIdxOut = 0, outNBElementOut = 0;
            // The same penetration value reaches the core as reached the lookback, keeping the
            // window and the calculation consistent.
            bool success = TAPInternal.TAPCore.CdlEveningDojiStar(startIdx, endIdx, outNBElement, penetration, outValue, ref outBegIdxOut, ref outNBElementOut,
              OpenRange, HighRange, LowRange, CloseRange);

            // A shortfall from the core is padded with #N/A through the last row.
            if (outNBElementOut != outRangeEnd){
              for (int i = outNBElement + outNBElementOut; i < outNBElement + outRangeEnd; i++){
                for (int j = 0; j < outValue.GetLength(1); j++) {
                  outValue[i, j] = ADXExcelError.xlErrNA;
                }
              }
            }

            // On success the rows are flipped back for bottom-to-top order and returned. Otherwise
            // the method falls through to #VALUE!.
            if (success){ 
              if (!topToBottom) {
                for (int j = 0; j < outCols; j++) {
                  for (int i = 0; i < numElements / 2; i++){
                    object swap = outValue[numElements - i - 1, j];
                    outValue[numElements - i - 1, j] = outValue[i, j];
                    outValue[i, j] = swap;
                  }
                }
              }
              Locks.ReleaseByUDF();
              return outValue;
            } 
          } 
          // Reached when CalculateIO fails or the core reports failure.
          object[,] result = new object[1, 1];
          result[0, 0] = ADXExcelError.xlErrValue;
          Locks.ReleaseByUDF();
          return result;
        } catch {
          // Releases the lock on any exception and rethrows it.
          Locks.ReleaseByUDF();
          throw;
        }
      }
    }
  }
}
