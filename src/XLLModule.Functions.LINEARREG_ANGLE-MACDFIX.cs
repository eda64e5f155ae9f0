/*
 * Each public method here turns optional Excel cell arguments into integers, passes a
 * one-dimensional input range to a matching TAPCore lookback routine and compute routine, and
 * returns a two-dimensional array for Excel to spill. Every method follows the same sequence. It
 * checks the arguments and returns #VALUE! before any locking, reverses the input when
 * XLLModule.CalculationOrderTopToBottom is false, and takes the shared lock with
 * Locks.AcquireByUDF. It then sizes the output with Utilities.CalculateIO, pads rows that have no
 * computed value with #N/A, runs the core routine and flips the output back. After the lock is
 * taken, every exit calls Locks.ReleaseByUDF once, including the rethrow path. The three MACD
 * methods write three output columns; the others write one.
 */
using System;
using AddinExpress.MSO;
using System.Runtime.InteropServices;
using TAPInternal;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        internal static partial class XLLContainer
        {

            /// <summary>
            /// Computes a windowed regression angle with TAPCore.LinearRegAngle. The result is an
            /// outSize1-by-1 array in which rows before dataBegIdx, and rows the core does not
            /// fill, hold #N/A. A rejected range or a failed core call collapses to a single
            /// #VALUE! cell.
            /// </summary>
            public static object[,] TA_LINEARREG_ANGLE(
                object[] InputRange 
,
                [Optional]
                object TimePeriod
            )
            {

                int intTimePeriod;
                // 14 is passed to the converter along with the raw argument. A false result
                // returns at once, and because no lock is held yet, this path needs no release.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out intTimePeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                // The flag is copied to a local once, so the input reversal here and the output
                // reversal at the end always follow the same setting within one call.
                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // Array.Reverse works in place on the array Excel handed in. CalculateIO and the
                // core routine see the reversed order, and the output is flipped back at the end
                // so its rows line up with the sheet again.
                if (!topToBottom)
                    Array.Reverse(InputRange);

                // Everything after this point sits inside the try. Each return path releases the
                // lock just before returning, and the catch releases it before rethrowing, so the
                // lock is released once on any way out.
                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback depends only on the period, so it is known before the data
					// range is examined.
					lookback = TAPCore.LinearRegAngleLookback(intTimePeriod);
					int startIdx, outSize1, endIdx, dataBegIdx;
					// The 1, the lookback and the range go in. The outputs are the output height
					// (outSize1), the first row that can hold a computed value (dataBegIdx), and
					// the start and end indexes for the core call. A false result skips straight
					// to the #VALUE! return.
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						// outSize2 is the number of rows that can receive computed values.
						// Example: outSize1 = 20 and dataBegIdx = 13 give outSize2 = 7, which
						// covers rows 13 to 19.
						outSize2 = outSize1 - dataBegIdx;

						// The matrix is one row per output position and outCols wide. Its cells
						// start as null until the #N/A passes or the core routine write them.
						object[,] outputMatrix = new object[outSize1, outCols];

						// Rows before dataBegIdx have no result. In the example above these are
						// rows 0 to 12, and Excel shows them as #N/A rather than blank or zero.
						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// When outSize2 is 0, dataBegIdx equals outSize1, so the first loop has
						// already set every row to #N/A. The all-#N/A matrix is returned without
						// calling the core.
						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						// Both values are zeroed so the ref arguments are definitely assigned
						// before the call.
						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// outputMatrix is passed for the core routine to write into. InputRange is
						// the series in whatever order the reversal step left it.
						bool ret = TAPCore.LinearRegAngle(startIdx, endIdx, dataBegIdx, intTimePeriod, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						// If the core reports fewer values than outSize2, the rows it did not
						// reach become #N/A. Example: dataBegIdx = 13, outSize2 = 7 and
						// outNBElement = 5 mark rows 18 and 19.
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// When the core returns false, the filled matrix is discarded and
						// execution falls through to the single #VALUE! cell.
						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									// Swaps row i with row outSize1-i-1 in each column. With
									// outSize1 = 5 it swaps rows 0 and 4 and rows 1 and 3, and
									// leaves row 2 in place, so the leading #N/A rows move to the
									// bottom to match the original input order.
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					// Reached when CalculateIO rejects the range or the core routine returns
					// false.
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					// The lock is released before rethrowing, so an exception from CalculateIO or
					// the core reaches the caller without leaving the lock held.
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// Same flow as TA_LINEARREG_ANGLE, but the values come from
            /// TAPCore.LinearRegIntercept, with a one-column result and the same 14 passed for
            /// TimePeriod.
            /// </summary>
            public static object[,] TA_LINEARREG_INTERCEPT(
                object[] InputRange 
,
                [Optional]
                object TimePeriod
            )
            {

                int intTimePeriod;
                // A failed conversion returns #VALUE! before the lock is acquired, so nothing
                // needs releasing here.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out intTimePeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // The input is reversed in place when the order flag is false. The matching output
                // flip happens only on the success path further down.
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// This lookback feeds CalculateIO, which decides how many leading rows get
					// #N/A.
					lookback = TAPCore.LinearRegInterceptLookback(intTimePeriod);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// When the data is too short for any value, the result is a column made
						// entirely of #N/A, not #VALUE!.
						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						bool ret = TAPCore.LinearRegIntercept(startIdx, endIdx, dataBegIdx, intTimePeriod, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						// Rows from dataBegIdx + outNBElement up to dataBegIdx + outSize2 are set
						// to #N/A when the core returns fewer values than expected.
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								// The flip runs over the whole height outSize1, #N/A rows
								// included, so padding ends up at the opposite end of the column.
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// Same flow again, with values from TAPCore.LinearRegSlope. The function returns a
            /// one-column array, or a single #VALUE! cell on failure.
            /// </summary>
            public static object[,] TA_LINEARREG_SLOPE(
                object[] InputRange 
,
                [Optional]
                object TimePeriod
            )
            {

                int intTimePeriod;
                // The period is checked before anything else, so a bad argument never touches the
                // input array or the lock.
                if (!Utilities.ConvertParamToInt(TimePeriod, 14, out intTimePeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback comes from the period alone, and CalculateIO uses it to place
					// dataBegIdx.
					lookback = TAPCore.LinearRegSlopeLookback(intTimePeriod);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// An outSize2 of 0 short-circuits here with every row already set to #N/A.
						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// The core writes into outputMatrix. Its reported count, outNBElement,
						// drives the tail padding below.
						bool ret = TAPCore.LinearRegSlope(startIdx, endIdx, dataBegIdx, intTimePeriod, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// Only a successful core call reaches the output reversal and the matrix
						// return.
						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					// The catch-all releases the shared lock and rethrows the original exception
					// unchanged.
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// Takes no parameters besides the range, so there is no argument check and no early
            /// #VALUE! before the reversal. The values come from TAPCore.Ln in a single column.
            /// </summary>
            public static object[,] TA_LN(
                object[] InputRange 
            )
            {

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                // The reversal happens before the lock is taken, just as in the parameterized
                // methods.
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback takes no arguments here, so dataBegIdx depends only on what
					// CalculateIO derives from the range.
					lookback = TAPCore.LnLookback();
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// The call has no period argument; start index, end index, dataBegIdx, the
						// matrix and the range are the only inputs.
						bool ret = TAPCore.Ln(startIdx, endIdx, dataBegIdx, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// When the core fails, the matrix is dropped and execution falls through
						// to the single #VALUE! cell.
						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// Parameterless twin of TA_LN that calls TAPCore.Log10, with the same padding,
            /// reversal and lock handling.
            /// </summary>
            public static object[,] TA_LOG10(
                object[] InputRange 
            )
            {

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// As in TA_LN, the lookback takes no arguments.
					lookback = TAPCore.Log10Lookback();
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// If CalculateIO leaves no room for computed rows, the all-#N/A column is
						// returned without calling the core.
						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// The core fills outputMatrix from the possibly reversed InputRange.
						bool ret = TAPCore.Log10(startIdx, endIdx, dataBegIdx, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					// Releases the lock on any exception before it propagates.
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// Moving average over the range, with two optional arguments: a period, passed with
            /// 30, and a type code, passed with 0. It produces one output column.
            /// </summary>
            public static object[,] TA_MA(
                object[] InputRange 
,
                [Optional]
                object TimePeriod
,
                [Optional]
                object MAType
            )
            {

                int intTimePeriod;
                // The period is checked first. A failure returns #VALUE! before the type argument
                // is even looked at.
                if (!Utilities.ConvertParamToInt(TimePeriod, 30, out intTimePeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intMAType;
                // The type argument goes through its own converter, ConvertMATypeToInt, rather
                // than ConvertParamToInt. A false result also ends the call with #VALUE! and no
                // lock taken.
                if (!Utilities.ConvertMATypeToInt(MAType, 0, out intMAType))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback here depends on both the period and the type code, so changing
					// either can shift dataBegIdx.
					lookback = TAPCore.MovingAverageLookback(intTimePeriod, intMAType);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 1;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// Both the period and the type code are forwarded along with the output
						// matrix and the input range.
						bool ret = TAPCore.MovingAverage(startIdx, endIdx, dataBegIdx, intTimePeriod, intMAType, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						// Any shortfall between the reported count and outSize2 is padded with
						// #N/A in the rows after the written ones.
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// MACD over the range with three periods, passed with 12, 26 and 9. The output is
            /// three columns wide.
            /// </summary>
            public static object[,] TA_MACD(
                object[] InputRange 
,
                [Optional]
                object FastPeriod
,
                [Optional]
                object SlowPeriod
,
                [Optional]
                object SignalPeriod
            )
            {

                int intFastPeriod;
                // The three periods are converted in order: fast, slow, signal. The first one that
                // fails returns #VALUE!.
                if (!Utilities.ConvertParamToInt(FastPeriod, 12, out intFastPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSlowPeriod;
                if (!Utilities.ConvertParamToInt(SlowPeriod, 26, out intSlowPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSignalPeriod;
                if (!Utilities.ConvertParamToInt(SignalPeriod, 9, out intSignalPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback combines all three periods, and CalculateIO turns it into the
					// number of leading #N/A rows.
					lookback = TAPCore.MacdLookback(intFastPeriod, intSlowPeriod, intSignalPeriod);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						// Three output columns. The #N/A loops size their inner loop from
						// GetLength(1), so every column of a padded row is filled.
						int outCols = 3;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// The core receives all three periods and writes into the three-column
						// matrix.
						bool ret = TAPCore.Macd(startIdx, endIdx, dataBegIdx, intFastPeriod, intSlowPeriod, intSignalPeriod, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								// The swap runs column by column with the same row pairs, so the
								// three values of each row stay together after the flip.
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// MACD with a separate type code for each of the fast, slow and signal averages, which
            /// makes six optional arguments. It produces three output columns.
            /// </summary>
            public static object[,] TA_MACDEXT(
                object[] InputRange 
,
                [Optional]
                object FastPeriod
,
                [Optional]
                object FastMAType
,
                [Optional]
                object SlowPeriod
,
                [Optional]
                object SlowMAType
,
                [Optional]
                object SignalPeriod
,
                [Optional]
                object SignalMAType
            )
            {

                int intFastPeriod;
                // The arguments alternate period, type, period, type, period, type. Each one is
                // checked in turn, and any failure returns #VALUE! before the lock.
                if (!Utilities.ConvertParamToInt(FastPeriod, 12, out intFastPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intFastMAType;
                if (!Utilities.ConvertMATypeToInt(FastMAType, 0, out intFastMAType))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSlowPeriod;
                if (!Utilities.ConvertParamToInt(SlowPeriod, 26, out intSlowPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSlowMAType;
                if (!Utilities.ConvertMATypeToInt(SlowMAType, 0, out intSlowMAType))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSignalPeriod;
                if (!Utilities.ConvertParamToInt(SignalPeriod, 9, out intSignalPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                int intSignalMAType;
                if (!Utilities.ConvertMATypeToInt(SignalMAType, 0, out intSignalMAType))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback takes all six converted values, so each average's type as well
					// as its period affects where data begins.
					lookback = TAPCore.MacdExtLookback(intFastPeriod, intFastMAType, intSlowPeriod, intSlowMAType, intSignalPeriod, intSignalMAType);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						// Three output columns, as in TA_MACD.
						int outCols = 3;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// All six converted arguments are forwarded in the same order they were
						// validated.
						bool ret = TAPCore.MacdExt(startIdx, endIdx, dataBegIdx, intFastPeriod, intFastMAType, intSlowPeriod, intSlowMAType, intSignalPeriod, intSignalMAType, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										// The completed swap pairs mirror the column vertically,
										// so row k ends up at row outSize1-1-k.
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					// Reached when the range is rejected or the core reports failure.
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

            /// <summary>
            /// MACD variant with a single optional argument, the signal period, passed with 9. It
            /// still returns three columns.
            /// </summary>
            public static object[,] TA_MACDFIX(
                object[] InputRange 
,
                [Optional]
                object SignalPeriod
            )
            {

                int intSignalPeriod;
                // A bad signal period returns #VALUE! before the input is reversed or the lock is
                // taken.
                if (!Utilities.ConvertParamToInt(SignalPeriod, 9, out intSignalPeriod))
                {
                    object[,] ret = { { ADXExcelError.xlErrValue } };
                    return ret;
                }

                bool topToBottom = XLLModule.CalculationOrderTopToBottom;
                if (!topToBottom)
                    Array.Reverse(InputRange);

                Locks.AcquireByUDF();
                try
                {
					int  lookback;
					// The lookback depends only on the signal period.
					lookback = TAPCore.MacdFixLookback(intSignalPeriod);
					int startIdx, outSize1, endIdx, dataBegIdx;
					bool blnIsDataRangeOK = Utilities.CalculateIO(1, lookback, out startIdx, out outSize1, out endIdx, out dataBegIdx, InputRange);

					if (blnIsDataRangeOK)
					{
						int outCols = 3;
						int outSize2;
						outSize2 = outSize1 - dataBegIdx;

						object[,] outputMatrix = new object[outSize1, outCols];

						for (int i = 0; i < dataBegIdx; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						for (int i = dataBegIdx + outSize2; i < outSize1; i++)
							for (int j = 0; j < outputMatrix.GetLength(1); j++)
								outputMatrix[i, j] = ADXExcelError.xlErrNA;

						// If there are too few rows for any output, the three-column all-#N/A
						// matrix is returned as is.
						if (outSize2 == 0 )
						{ // return #NA if not enough data
							Locks.ReleaseByUDF(); return outputMatrix;
						}

						int outBegIdx = 0, outNBElement = 0; // To receive TA-Lib outputs: outBegIdx & outNBElement
						// Only the signal period is forwarded along with the indexes, the matrix
						// and the range.
						bool ret = TAPCore.MacdFix(startIdx, endIdx, dataBegIdx, intSignalPeriod, outputMatrix, ref outBegIdx, ref outNBElement, InputRange);
						if (outNBElement != outSize2)
							for (int i = dataBegIdx + outNBElement; i < dataBegIdx + outSize2; i++)
								for (int j = 0; j < outputMatrix.GetLength(1); j++)
									outputMatrix[i, j] = ADXExcelError.xlErrNA;

						if (ret)
						{
							// The three-column result is flipped back to sheet order when the
							// input was reversed.
							if (!topToBottom) // Reverse the output
							{
								for (int j = 0; j < outCols; j++)
								{
									for (int i = 0; i < outSize1 / 2; i++)
									{
										object temp = outputMatrix[outSize1 - i -1, j];
										outputMatrix[outSize1 - i - 1, j] = outputMatrix[i, j];
										outputMatrix[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF(); return outputMatrix;
						}
					}
					object[,] errorReturn = { { ADXExcelError.xlErrValue} };
					// On a rejected range or core failure, the result is a single #VALUE! cell,
					// and the lock is released before returning.
					Locks.ReleaseByUDF(); return errorReturn;
				}
				catch
				{
					// The lock is released before rethrowing so that a failing call cannot leave
					// it held.
					Locks.ReleaseByUDF();
					throw;
				}
			}
        }
    }
}
