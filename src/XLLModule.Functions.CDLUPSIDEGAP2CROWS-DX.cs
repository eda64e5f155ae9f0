/*
 * Exposes ten Excel worksheet functions, each of which runs one TAPCore indicator over the given
 * cell ranges and returns a one-column array sized to the caller's output area. Every function
 * follows the same pipeline. It converts any period argument and reverses the inputs when
 * calculation order is bottom-to-top. It takes the UDF lock and asks Utilities.CalculateIO for the
 * index window and row counts. It fills the rows the core will not write with #N/A, lets the core
 * write the remaining rows into the shared result array, and un-reverses the output. Any rejected
 * input or failed core call produces a single #VALUE! cell.
 */
using System;
using System.Windows.Forms;
using AddinExpress.MSO;
using System.Runtime.InteropServices;


namespace TALibProExcel
{
	public partial class XLLModule : ADXXLLModule
	{
		internal static partial class XLLContainer
		{
			/// <summary>
			/// Takes four equal-role price ranges (open, high, low, close) and returns one pattern
			/// column; the order of the four arrays must match the order the core call and
			/// CalculateIO expect.
			/// </summary>
			public static object[,] TA_CDLUPSIDEGAP2CROWS(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
                // The setting is read once into a local so that the input reversal here and the
                // output flip near the end always agree, even if the shared setting changes during
                // the call.
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Array.Reverse works in place, so the caller's arrays themselves are
                    // reordered; all four are reversed together so that index k still refers to
                    // the same bar in every series.
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

				// The lock is taken before the try block, and every return inside the try calls
				// ReleaseByUDF itself, because there is no finally; any new exit path added here
				// must release the lock as well.
				Locks.AcquireByUDF(); 
				try
				{
					// numInputs must equal the number of ranges handed to CalculateIO below (four
					// here), and numVals is the column count of the result, which the padding and
					// flip loops both iterate over.
					int numInputs = 4,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CdlUpsideGap2CrowsLookback();

					// CalculateIO takes the lookback and the ranges and fills in the core's start
					// and end indices, the total output rows and the count of leading rows to pad;
					// if it returns false the method skips straight to the #VALUE! result.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, OpenRange, HighRange, LowRange, CloseRange );

					if (isInputOk)
					{
						// The result array doubles as the core's output buffer, so its row count
						// is the full output height, not just the rows that will hold computed
						// values.
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						// Rows before the padding count hold no computed value; for example, with
						// outNbElement 10 and padding 3, rows 0 to 2 get #N/A and valrange is 7,
						// leaving rows 3 to 9 for the core.
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						// When the padding equals the whole output height, every cell is already
						// #N/A, so the lock is released and the array returned without calling the
						// core.
						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The padding count is passed so the core knows at which row of result to
						// begin writing; begIdx_temp and nbElement_temp come back by reference,
						// and only the count is consulted afterwards.
						boolRes = TAPInternal.TAPCore.CdlUpsideGap2Crows(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, OpenRange, HighRange, LowRange, CloseRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							// Fills only the shortfall: with padding 3, valrange 7 and a returned
							// count of 5, rows 8 and 9 become #N/A; when the count is equal or
							// larger the loop runs zero times.
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						// A false return from the core falls through to the #VALUE! result below,
						// discarding everything written into result so far.
						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									// Swapping row i with row outNbElement-i-1 for i below
									// outNbElement/2 reverses the column; with 5 rows, rows 0 and
									// 4 and rows 1 and 3 swap while row 2 stays, restoring the
									// caller's bottom-to-top order.
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					// Reached when CalculateIO rejects the inputs or the core reports failure; a
					// fresh 1x1 array is returned so the caller sees one #VALUE! cell instead of a
					// partial column.
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					// The lock is released before rethrowing, and the bare throw keeps the
					// original exception and its stack trace.
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Same pipeline as the function above, over the same four price ranges, with a
			/// different core pattern and lookback; the arrays are likewise reordered in place when
			/// calculation runs bottom-to-top.
			/// </summary>
			public static object[,] TA_CDLXSIDEGAP3METHODS(object[] OpenRange, object[] HighRange, object[] LowRange, object[] CloseRange)
			{
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(OpenRange);
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 4,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CdlXSideGap3MethodsLookback();

					// The four ranges are passed in the same open, high, low, close order as to
					// the core call, and numInputs is 4 to match.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, OpenRange, HighRange, LowRange, CloseRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						// Returning here skips the core entirely, so the result is the all-#N/A
						// array built just above.
						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// Rows from outNbElement_padding onward are written by the core. The
						// shortfall fill below covers any rows it did not reach.
						boolRes = TAPInternal.TAPCore.CdlXSideGap3Methods(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, OpenRange, HighRange, LowRange, CloseRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							// With a returned count smaller than valrange, rows from padding plus
							// that count up to padding plus valrange are set to #N/A, leaving no
							// row unset.
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									// The flip runs only on success; on failure the #VALUE! array
									// replaces the result, so its order does not matter.
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					// Each path out of the try releases the lock once, including this rethrow.
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Single-input function: one range in, one column out, with no period argument, so no
			/// parameter conversion precedes the reversal.
			/// </summary>
			public static object[,] TA_CEIL(object[] InputRange)
			{
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // Only one array is reordered here, matching numInputs of 1 below.
                    Array.Reverse(InputRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 1,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CeilLookback();

					// CalculateIO receives just the one range, so the counts it returns describe
					// that range alone.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The core call takes no period argument; its output begins at the padding
						// row of result.
						boolRes = TAPInternal.TAPCore.Ceil(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, InputRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									// For an even height such as 4, rows 0 and 3 and rows 1 and 2
									// swap, and no row stays in place.
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Takes one range plus an optional period argument; the period is converted before
			/// anything else so a bad argument returns #VALUE! without reversing the range or
			/// taking the lock.
			/// </summary>
			public static object[,] TA_CMO(object[] InputRange, [Optional] object TimePeriod)
			{
				int optInTimePeriod;
				// The converter receives 14 together with the raw argument; when it reports
				// failure the method returns a literal 1x1 #VALUE! array immediately.
				if (!Utilities.ConvertParamToInt(TimePeriod, 14, out optInTimePeriod)) return new object[1,1] {{ ADXExcelError.xlErrValue }};

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 1,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CmoLookback( optInTimePeriod );

					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The same period used for the lookback is passed to the core, keeping the
						// rows the core fills aligned with the padding computed from that
						// lookback.
						boolRes = TAPInternal.TAPCore.Cmo(startIdx, endIdx, outNbElement_padding, optInTimePeriod, result, ref begIdx_temp, ref nbElement_temp, InputRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							// Any rows between the returned count and valrange get #N/A so no cell
							// of the output is left null.
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Two-range function with an optional period; both ranges are reordered together so
			/// paired values stay at the same index.
			/// </summary>
			public static object[,] TA_CORREL(object[] InputRange1, object[] InputRange2, [Optional] object TimePeriod)
			{
				int optInTimePeriod;
				// Here the converter receives 30 alongside the raw argument, and a failed
				// conversion returns before either range is reversed.
				if (!Utilities.ConvertParamToInt(TimePeriod, 30, out optInTimePeriod)) return new object[1,1] {{ ADXExcelError.xlErrValue }};

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange1);
                    Array.Reverse(InputRange2);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 2,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CorrelLookback( optInTimePeriod );

					// Both ranges go to CalculateIO, matching numInputs of 2, so the window it
					// computes covers the pair.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange1, InputRange2 );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The period sits between the padding count and the result buffer in the
						// core's argument list, and the two ranges follow in the same order as
						// given to CalculateIO.
						boolRes = TAPInternal.TAPCore.Correl(startIdx, endIdx, outNbElement_padding, optInTimePeriod, result, ref begIdx_temp, ref nbElement_temp, InputRange1, InputRange2);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									// The flip runs only when the inputs were reversed, turning
									// the column back into the order of the caller's cells.
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Single-input function with no period: reverses the range when needed, computes under
			/// the lock and returns one column.
			/// </summary>
			public static object[,] TA_COS(object[] InputRange)
			{
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 1,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CosLookback();

					// numInputs is 1 and exactly one range is passed, as CalculateIO expects the
					// count to match.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The core writes from the padding row onward; the returned count then
						// decides whether the shortfall fill below runs.
						boolRes = TAPInternal.TAPCore.Cos(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, InputRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					// Rejected inputs and a failed core call both end here with one #VALUE! cell.
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Single-input function with no period, following the same steps as the function above
			/// with a different core call and lookback.
			/// </summary>
			public static object[,] TA_COSH(object[] InputRange)
			{
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 1,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.CoshLookback();

					// The lookback computed just above drives the padding count that CalculateIO
					// returns.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// A false result from this call discards the output and returns #VALUE!,
						// even though the padding rows were already filled.
						boolRes = TAPInternal.TAPCore.Cosh(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, InputRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					// Releasing here pairs with the acquire before the try, so an exception from
					// the core does not leave the lock held.
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// One range plus an optional period; the period is validated first, then used for both
			/// the lookback and the core call.
			/// </summary>
			public static object[,] TA_DEMA(object[] InputRange, [Optional] object TimePeriod)
			{
				int optInTimePeriod;
				// The converter receives 30 alongside the raw argument; a failure returns #VALUE!
				// without touching the range or the lock.
				if (!Utilities.ConvertParamToInt(TimePeriod, 30, out optInTimePeriod)) return new object[1,1] {{ ADXExcelError.xlErrValue }};

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 1,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.DemaLookback( optInTimePeriod );

					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The same converted period goes to the core as went to the lookback;
						// passing different values would misalign computed rows with the padding.
						boolRes = TAPInternal.TAPCore.Dema(startIdx, endIdx, outNbElement_padding, optInTimePeriod, result, ref begIdx_temp, ref nbElement_temp, InputRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Two ranges and no period; both are reordered together when needed so each pair of
			/// values keeps a shared index.
			/// </summary>
			public static object[,] TA_DIV(object[] InputRange1, object[] InputRange2)
			{
                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    Array.Reverse(InputRange1);
                    Array.Reverse(InputRange2);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 2,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.DivLookback();

					// CalculateIO is given both ranges, matching numInputs of 2.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, InputRange1, InputRange2 );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The two ranges reach the core in the same order as they reached
						// CalculateIO.
						boolRes = TAPInternal.TAPCore.Div(startIdx, endIdx, outNbElement_padding, result, ref begIdx_temp, ref nbElement_temp, InputRange1, InputRange2);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										// Swapping rows across the midpoint keeps the #N/A padding
										// rows at the end of the column when the order is
										// reversed.
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Three ranges (high, low, close) plus an optional period; the period is checked
			/// before the ranges are reordered or the lock is taken.
			/// </summary>
			public static object[,] TA_DX(object[] HighRange, object[] LowRange, object[] CloseRange, [Optional] object TimePeriod)
			{
				int optInTimePeriod;
				// The converter receives 14 alongside the raw argument, and a failed conversion
				// returns a single #VALUE! cell at once.
				if (!Utilities.ConvertParamToInt(TimePeriod, 14, out optInTimePeriod)) return new object[1,1] {{ ADXExcelError.xlErrValue }};

                bool topToBottom = CalculationOrderTopToBottom;
                if (!topToBottom)
                {
                    // The three ranges are reversed together so each index still refers to one bar
                    // across all three series.
                    Array.Reverse(HighRange);
                    Array.Reverse(LowRange);
                    Array.Reverse(CloseRange);
                }

				Locks.AcquireByUDF(); 
				try
				{
					int numInputs = 3,
						numVals = 1,
						valrange;
					bool isInputOk;
					object [,] result;
					
					int startIdx, outNbElement, endIdx, outNbElement_padding;

					Boolean boolRes;

					/* Determine the TA-Lib lookback, for each inputs. */ 
					int lookback = TAPInternal.TAPCore.DxLookback( optInTimePeriod );

					// numInputs is 3 and three ranges are passed in the same order the core call
					// uses below.
					isInputOk = Utilities.CalculateIO( numInputs, lookback, out startIdx, out outNbElement, out endIdx,
						out outNbElement_padding, HighRange, LowRange, CloseRange );

					if (isInputOk)
					{
						result = new object[outNbElement, numVals];

						/* Pad with #N/A to fill Excel's screen. */
						valrange = outNbElement - outNbElement_padding;
						for (int i = 0; i < outNbElement_padding; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }
						for (int i = outNbElement_padding + valrange; i < outNbElement; i++) { for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; } }

						if (valrange == 0)    /* no calcuation necessary, all points fit in lookback */
						{
							Locks.ReleaseByUDF();
							return result;
						}

						int nbElement_temp = 0, begIdx_temp = 0;

						// The converted period appears in both the lookback call and here, so the
						// padding and the core's output rows stay consistent.
						boolRes = TAPInternal.TAPCore.Dx(startIdx, endIdx, outNbElement_padding, optInTimePeriod, result, ref begIdx_temp, ref nbElement_temp, HighRange, LowRange, CloseRange);
						/* If the returned count differs from our chosen valrange, fill the remaining cells with #N/A */
						if (nbElement_temp != valrange)
						{
							for (int i = outNbElement_padding + nbElement_temp; i < outNbElement_padding + valrange; i++)
							{
								for (int j = 0; j < result.GetLength(1); j++) { result[i, j] = ADXExcelError.xlErrNA; }
							}
						}

						if (boolRes)
						{
							/* flip the output legs */
							if (!topToBottom)
							{
								for (int j = 0; j < numVals; j++)
								{
									for (int i = 0; i < outNbElement / 2; i++)
									{
										object temp = result[outNbElement - i - 1, j];
										result[outNbElement - i - 1, j] = result[i, j];
										result[i, j] = temp;
									}
								}
							}
							Locks.ReleaseByUDF();
							return result;
						}
					}
					result = new object[1, 1];
					result[0, 0] = ADXExcelError.xlErrValue;
					Locks.ReleaseByUDF();
					return result;
				}
				catch
				{
					// The lock is released before the exception leaves, matching the single
					// acquire taken before the try.
					Locks.ReleaseByUDF();
					throw;
				}
			}
		}
	}
}
