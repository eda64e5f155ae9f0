/*
 * Nine worksheet functions, each wrapping one TAPCore pattern routine that reads four parallel
 * price ranges (open, high, low, close) and returns a one-column object array with one row per
 * input row. Every method follows the same steps. It reads CalculationOrderTopToBottom and, when
 * false, reverses the inputs in place. It then takes the shared UDF lock, asks the core for a
 * lookback, and has Utilities.CalculateIO derive the index window and the number of leading rows
 * that get no result. Those rows are pre-filled with #N/A, the core routine is called, any
 * shortfall is padded with #N/A, and rows are flipped back if the inputs were reversed. Every exit
 * inside the try releases the lock exactly once.
 */
using System;
using System.Runtime.InteropServices;

namespace TALibProExcel
{
	public partial class XLLModule : AddinExpress.MSO.ADXXLLModule
	{
		internal static partial class XLLContainer
		{

			/// <summary>
			/// Produces one result row per input row in a single column. This is the only method
			/// here with a numeric argument, Penetration. If the converter rejects it, a 1x1
			/// #VALUE! is returned before any input is reversed or the lock is taken, so nothing
			/// needs undoing on that path.
			/// </summary>
			static public object[,] TA_CDLEVENINGSTAR(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange, [Optional]object Penetration)
			{
				double lPenetration;
				// 0.3 is handed to the converter as its default value. The converted value feeds
				// both the lookback and the core call, so both see the same penetration.
				if (!Utilities.ConvertParamToDouble(Penetration, 0.3, out lPenetration))
				{
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				// The order flag is read once and cached, so the input reversal here and the
				// output flip near the end always agree even if the shared setting changes
				// mid-call.
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// Array.Reverse works in place, so the caller's arrays are reordered. All four
					// must be reversed together to keep each row's open, high, low and close
					// aligned.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				// The lock is taken only after the reversal. From here every return inside the try
				// calls ReleaseByUDF first, and the catch releases it before rethrowing, so each
				// path releases it exactly once.
				Locks.AcquireByUDF();
				try
				{
					// The lookback is taken from the converted penetration, which is why
					// conversion has to happen first. It tells CalculateIO how many leading rows
					// cannot produce a result.
					int Lookback = TAPInternal.TAPCore.CdlEveningStarLookback(lPenetration);
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// CalculateIO receives the array count, the lookback and all four ranges. It
					// fills the window indexes, the row count and the leading offset. If it
					// returns false, control skips the whole block and reaches the #VALUE! return
					// below.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						// The result has as many rows as CalculateIO reported and one column, so
						// it can be written straight back over a worksheet range of the same
						// height.
						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						// Rows that can hold a computed value. For example, 10 input rows with an
						// offset of 2 leave 8 good rows, at indexes 2 through 9.
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						// Leading rows inside the lookback get #N/A, so the sheet shows "no value
						// yet" rather than a blank or zero.
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// With no good rows the array is already entirely #N/A, so it is returned
						// without calling the core. The lock must be released here because this
						// return bypasses the later release calls.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The core receives the window indexes, the offset and the output array
						// itself, and reports through tempCount how many rows it produced. The
						// code below treats rows from the offset up to offset plus tempCount as
						// the core's results.
						bool finResult = TAPInternal.TAPCore.CdlEveningStar(startIdx, endIdx, outputOffsetElementsCount, lPenetration, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						// If the core produced fewer rows than expected, the uncovered tail is set
						// to #N/A. For example, offset 2, 8 good rows and tempCount 6 give i from
						// 8 to 9, so rows 8 and 9 become #N/A.
						if (tempCount != goodOutputElements)
						{

							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						// Only a successful core call returns the built array. On failure, control
						// falls to the #VALUE! return, and the partly filled array is discarded.
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// The rows are swapped end for end so that row 0 of the result
									// lines up with row 0 of the caller's original order. With 5
									// rows, 5/2 = 2 swaps exchange rows 0↔4 and 1↔3, and row 2
									// stays in place.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					// Reached when CalculateIO returns false or the core reports failure. Either
					// way a single #VALUE! cell is returned after the lock is released.
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// The lock is released before rethrowing, so an exception from CalculateIO,
					// the core or the array writes cannot leave the shared lock held for later
					// calls.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Same flow as TA_CDLEVENINGSTAR, but with no optional argument. Nothing can fail
			/// before the lock is taken, and the lookback needs no input.
			/// </summary>
			static public object[,] TA_CDLGAPSIDESIDEWHITE(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				// The cached flag governs both the in-place input reversal and the final row flip.
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				// Taken after the reversal. Each return below releases it once, and the catch
				// releases it before rethrowing.
				Locks.AcquireByUDF();
				try
				{
					// The lookback takes no parameter here, so the leading #N/A count depends only
					// on CalculateIO's handling of the input size.
					int Lookback = TAPInternal.TAPCore.CdlGapSideSideWhiteLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// A false result skips straight to the #VALUE! return, with no output array
					// built.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// All rows are #N/A when nothing can be computed. Returning early avoids
						// calling the core with an empty window.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// tempCount is reset to 0 before the call, so a core that produces nothing
						// leaves every good row to be padded with #N/A below.
						bool finResult = TAPInternal.TAPCore.CdlGapSideSideWhite(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Pads from offset plus tempCount up to offset plus good. With offset
							// 3, 4 good rows and tempCount 4, the loop runs zero times.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						// The flip is done only on success, because a failure returns #VALUE! and
						// never exposes these rows.
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Integer division skips the middle row when the count is odd,
									// since it maps onto itself.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					// Shared failure exit for a false CalculateIO or a false core result.
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Releasing here keeps the lock balanced when an exception escapes the try
					// block.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Same wrapper pattern again, around CdlGravestoneDoji, with four price ranges and one
			/// output column.
			/// </summary>
			static public object[,] TA_CDLGRAVESTONEDOJI(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				// Read once, so both reversals depend on one consistent value.
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// Reversing all four arrays keeps corresponding rows matched. Reversing only
					// some of them would pair prices from different rows.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				// Acquired once per call. Every exit below the try releases it exactly once.
				Locks.AcquireByUDF();
				try
				{
					int Lookback = TAPInternal.TAPCore.CdlGravestoneDojiLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// All four ranges go to CalculateIO together. Its outputs size the result and
					// set the leading offset.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// Early exit. The array is all #N/A, and the core is never called.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// Output rows are written into outputArray, and tempCount reports how
						// many.
						bool finResult = TAPInternal.TAPCore.CdlGravestoneDoji(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Any good rows the core did not fill are set to #N/A, so no null
							// cells reach the sheet.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						// On failure the already filled array is dropped in favour of #VALUE!.
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// For 4 rows, 4/2 = 2 swaps exchange rows 0↔3 and 1↔2.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Keeps the lock balanced on exceptions before rethrowing the original error.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHammer following the shared pattern, with a parameterless lookback
			/// and four input ranges.
			/// </summary>
			static public object[,] TA_CDLHAMMER(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// An in-place reversal, applied only when the order flag is false.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				// Everything that can throw after this point is inside the try, so the catch can
				// release the lock.
				Locks.AcquireByUDF();
				try
				{
					int Lookback = TAPInternal.TAPCore.CdlHammerLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// A false result leads to the single-cell #VALUE! return further down.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						// The good row count is what the core is expected to report back in
						// tempCount.
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// No rows past the lookback means there is nothing to compute, so the
						// pre-filled array is returned.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The offset is passed together with the array, and the core's output is
						// read as starting at that row.
						bool finResult = TAPInternal.TAPCore.CdlHammer(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Covers a short core result. With offset 1, 5 good rows and tempCount
							// 3, rows 4 and 5 become #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Restores the caller's row order by swapping mirror rows, i
									// with count-1-i.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					// Either setup or the core failed, so one #VALUE! cell is returned.
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHangingMan. It follows the same sequence of reversal, lock,
			/// lookback, CalculateIO, #N/A fill, core call, padding and flip.
			/// </summary>
			static public object[,] TA_CDLHANGINGMAN(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// The inputs are reordered in place before locking.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// The lookback is parameterless, so it is the same for every call of this
					// function.
					int Lookback = TAPInternal.TAPCore.CdlHangingManLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// CalculateIO's outputs drive every index used below.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						// Rows 0 up to the offset are fixed to #N/A before the core runs.
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// Returns the all-#N/A array and releases the lock on this early path.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The core's success flag decides between returning the array and
						// returning #VALUE!.
						bool finResult = TAPInternal.TAPCore.CdlHangingMan(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Any good row the core did not cover becomes #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Swaps run only over the first half of the rows, so each pair
									// is exchanged once rather than twice.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					// Failure exit, reached after the lock is released.
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHarami, with the same inputs, the same single output column and
			/// the same lock handling as the other methods.
			/// </summary>
			static public object[,] TA_CDLHARAMI(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// The four ranges are reversed in place together.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// The offset that CalculateIO returns is derived from this lookback.
					int Lookback = TAPInternal.TAPCore.CdlHaramiLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// On success, the row count, offset and window come from here.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// The core is skipped when there are no good rows.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// tempBeg is passed by reference along with tempCount, but only tempCount
						// is read afterwards.
						bool finResult = TAPInternal.TAPCore.CdlHarami(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Padding runs only when the core's count differs from the expected
							// good count.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// The flip is skipped entirely for top-to-bottom order, and
									// rows are returned as computed.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// The lock is released on the exception path as well.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHaramiCross, built like TA_CDLHARAMI but calling a different core
			/// routine and lookback.
			/// </summary>
			static public object[,] TA_CDLHARAMICROSS(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// In-place reversal when the order flag is false.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// The lookback comes from the matching core routine.
					int Lookback = TAPInternal.TAPCore.CdlHaramiCrossLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// A false result returns #VALUE! without touching the core.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// There are no computable rows, so the pre-filled #N/A result is returned.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The core writes into the shared output array and reports its count and
						// success.
						bool finResult = TAPInternal.TAPCore.CdlHaramiCross(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Fills any shortfall between tempCount and the expected good rows
							// with #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Mirror swap restores the caller's order. With 6 rows, 3
									// swaps run and no row stays in the middle.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Balances the lock before the exception propagates.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHignWave, using that routine's lookback and core call inside the
			/// same lock-protected sequence.
			/// </summary>
			static public object[,] TA_CDLHIGHWAVE(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// Reversal in place, applied only when the cached flag is false.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// The lookback sets the number of leading #N/A rows.
					int Lookback = TAPInternal.TAPCore.CdlHignWaveLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// CalculateIO outputs size the result and mark the leading offset.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// An early return with the lock released and the core never called.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The success flag and tempCount together decide what gets returned and
						// what gets padded.
						bool finResult = TAPInternal.TAPCore.CdlHignWave(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// With offset 2, 3 good rows and tempCount 0, rows 2 through 4 become
							// #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Restores the original row order only when the inputs were
									// reversed.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Exception path: releases the lock, then rethrows.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHikkake, following the same sequence as the other functions here.
			/// </summary>
			static public object[,] TA_CDLHIKKAKE(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// The reversal changes the caller's arrays in place.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// This lookback feeds CalculateIO's offset.
					int Lookback = TAPInternal.TAPCore.CdlHikkakeLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// If CalculateIO fails, a single #VALUE! cell is returned.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// Nothing to compute, so the all-#N/A array is returned.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The core fills rows from the offset onward and reports their count in
						// tempCount.
						bool finResult = TAPInternal.TAPCore.CdlHikkake(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// Pads the uncovered good rows with #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// Swaps mirror rows to undo the earlier input reversal.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Releases the lock before rethrowing.
					Locks.ReleaseByUDF();
					throw;
				}
			}

			/// <summary>
			/// Wrapper around CdlHikkakeMod and the last function here. It follows the same lock,
			/// sizing, fill, call, pad and flip sequence.
			/// </summary>
			static public object[,] TA_CDLHIKKAKEMOD(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom)
				{
					// All four ranges are reversed together in place.
					System.Array.Reverse(OpenRange);
					System.Array.Reverse(HighRange);
					System.Array.Reverse(LowRange);
					System.Array.Reverse(CloseRange);
				}
				Locks.AcquireByUDF();
				try
				{
					// Taken from CdlHikkakeModLookback and then handed to CalculateIO.
					int Lookback = TAPInternal.TAPCore.CdlHikkakeModLookback();
					const int InputArrayCount = 4;
					const int OutputArrayCount = 1;
					int inputElementsCount;
					int startIdx;
					int endIdx;
					int outputOffsetElementsCount;
					// Gives the row count and leading offset used for the #N/A fill.
					if (Utilities.CalculateIO(InputArrayCount, Lookback, out startIdx, out inputElementsCount, out endIdx, out outputOffsetElementsCount, OpenRange, HighRange, LowRange, CloseRange))
					{

						object[,] outputArray = new object[inputElementsCount, OutputArrayCount];
						int goodOutputElements = inputElementsCount - outputOffsetElementsCount;
						for (int i = 0; i < outputOffsetElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						for (int i = outputOffsetElementsCount + goodOutputElements; i < inputElementsCount; i++)
						{
							for (int j = 0; j < outputArray.GetLength(1); j++)
							{
								outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
							}
						}
						// No good rows, so the result is returned without calling the core.
						if (goodOutputElements == 0)
						{
							Locks.ReleaseByUDF();
							return outputArray;
						}

						int tempBeg = 0;
						int tempCount = 0;
						// The result rows and count come back from CdlHikkakeMod.
						bool finResult = TAPInternal.TAPCore.CdlHikkakeMod(startIdx, endIdx, outputOffsetElementsCount, outputArray, ref tempBeg, ref tempCount, OpenRange, HighRange, LowRange, CloseRange);
						if (tempCount != goodOutputElements)
						{

							// A shortfall in the core's count is filled with #N/A.
							for (int i = outputOffsetElementsCount + tempCount; i < outputOffsetElementsCount + goodOutputElements; i++)
							{
								for (int j = 0; j < outputArray.GetLength(1); j++)
								{
									outputArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
								}
							}
						}
						if (finResult)
						{
							if (!topToBottom)
							{
								for (int j = 0; j < OutputArrayCount; j++)
								{
									// For 7 rows, 3 swaps run and row 3 stays in place.
									for (int i = 0; i < inputElementsCount / 2; i++)
									{
										object lTemp = outputArray[inputElementsCount - i - 1, j];
										outputArray[inputElementsCount - i - 1, j] = outputArray[i, j];
										outputArray[i, j] = lTemp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return outputArray;
						}
					}
					Locks.ReleaseByUDF();
					// A single #VALUE! cell on setup or core failure.
					return new object[,] {{AddinExpress.MSO.ADXExcelError.xlErrValue}};
				}
				catch
				{
					// Keeps the shared lock released when an exception escapes.
					Locks.ReleaseByUDF();
					throw;
				}
			}
		}
	}
}
