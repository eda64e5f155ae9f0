/*
 * Exposes several worksheet functions, each returning a one-column object[,] result that Excel can
 * spill down next to the input data. Every function follows the same pipeline. It converts its
 * optional arguments, falling back to a default and returning a single #VALUE! cell if conversion
 * fails. It may reverse the input arrays depending on CalculationOrderTopToBottom, and then takes
 * the shared UDF lock through Locks. Inside the lock it asks TAPInternal.TAPCore for a lookback,
 * lets Utilities.CalculateIO size the output, pads the rows that have no value with #N/A, and has
 * the core fill the rest. It flips the result back if the input was reversed and releases the lock
 * on every exit.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;

namespace TALibProExcel {
	/// <summary>
	///  Add-in Express XLL Module
	/// </summary>
	public partial class XLLModule : ADXXLLModule {
		internal static partial class XLLContainer {
			/// <summary>
			/// Defaults are 12 and 26 for the two periods and 0 for MAType, which goes through
			/// ConvertMATypeToInt rather than ConvertParamToInt. The result has outTotalRows rows
			/// and one column. It is a single #VALUE! cell instead when a parameter fails to
			/// convert, CalculateIO rejects the input, or the core call reports failure.
			/// </summary>
			public static object[,] TA_PPO(object[] InputRange, [Optional] object FastPeriod, [Optional] object SlowPeriod, [Optional] object MAType) {
				int IntFastPeriod ;
				// Conversion runs before the lock is taken, so these early #VALUE! returns have
				// nothing to release.
				if (!Utilities.ConvertParamToInt(FastPeriod, 12, out  IntFastPeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				int IntSlowPeriod ;
				if (!Utilities.ConvertParamToInt(SlowPeriod, 26, out  IntSlowPeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				int IntMAType ;
				if (!Utilities.ConvertMATypeToInt(MAType, 0, out  IntMAType)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				// Array.Reverse works in place, so the caller's InputRange array itself is
				// reordered. The output is flipped back near the end so its rows line up with the
				// rows the data came from.
				if (!topToBottom) Array.Reverse(InputRange);

				// From here every exit path, including the exception path, calls
				// Locks.ReleaseByUDF once by hand. There is no finally block, so any return added
				// inside the try must release first.
				Locks.AcquireByUDF();
				try {
					// The lookback is computed from the same three parameters later passed to Ppo.
					// CalculateIO uses it to decide where the first computable row falls.
					int tMinBars = TAPInternal.TAPCore.PpoLookback(IntFastPeriod, IntSlowPeriod, IntMAType);
					// rangeCount is the number of input ranges handed to CalculateIO, which is 1
					// here. outCols is the width of the returned array.
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					// CalculateIO produces both the index range handed to the core and the shape
					// of the output. When it returns false, control drops to the #VALUE! return
					// after this block.
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						// outputSize counts the rows that can hold a computed value. For example,
						// with outTotalRows 30 and outStartValidIndex 25, outputSize is 5 and the
						// next loop sets rows 0 to 24 to #N/A.
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						// When no row can hold a value, the array of #N/A cells is returned as is
						// and Ppo is never called.
						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// Ppo writes directly into outMain starting at row outStartValidIndex and
						// reports through outLen how many rows it filled.
						bool Success = TAPInternal.TAPCore.Ppo(startIdx, endIdx, outStartValidIndex, IntFastPeriod, IntSlowPeriod, IntMAType, outMain, ref outFirst, ref outLen, InputRange);
						// Any rows the core left unfilled are set to #N/A. Continuing the example,
						// outLen 3 against outputSize 5 marks rows 28 and 29.
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							// Each row j below outTotalRows / 2 is swapped with row outTotalRows -
							// j - 1. With 5 rows this swaps 0 with 4 and 1 with 3, and row 2 stays
							// put. The leading #N/A rows end up at the bottom, next to the oldest
							// data.
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					// Reached when CalculateIO rejects the input or Ppo reports failure. Any
					// partly filled outMain is dropped in favour of a single #VALUE! cell.
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					// The lock is released before the exception is rethrown unchanged, so a
					// failure inside the core does not leave the lock held.
					throw;
				}
			}
			/// <summary>
			/// Follows the same pipeline as TA_PPO with one integer parameter, TimePeriod, which
			/// defaults to 10. RocLookback sizes the warm-up rows and Roc fills the values.
			/// </summary>
			public static object[,] TA_ROC(object[] InputRange, [Optional] object TimePeriod) {
				int IntTimePeriod ;
				if (!Utilities.ConvertParamToInt(TimePeriod, 10, out  IntTimePeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				// The reversal has to happen before CalculateIO and Roc read the array, since both
				// index into it by position.
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					int tMinBars = TAPInternal.TAPCore.RocLookback(IntTimePeriod);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						// If this branch is taken, outputSize is 0, so every row was set to #N/A
						// by the loop above.
						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// outFirst is passed by reference but is not read afterwards. Only outLen
						// decides which rows still need padding.
						bool Success = TAPInternal.TAPCore.Roc(startIdx, endIdx, outStartValidIndex, IntTimePeriod, outMain, ref outFirst, ref outLen, InputRange);
						// outLen starts at 0, so if Roc leaves it unchanged, every row from
						// outStartValidIndex to the end becomes #N/A here.
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					// A false Success from Roc lands here even though outMain was allocated and
					// partly written.
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Uses the same flow and the same default period of 10 as TA_ROC, but RocPLookback
			/// sizes the result and RocP fills it.
			/// </summary>
			public static object[,] TA_ROCP(object[] InputRange, [Optional] object TimePeriod) {
				int IntTimePeriod ;
				if (!Utilities.ConvertParamToInt(TimePeriod, 10, out  IntTimePeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				// In the bottom-to-top order the reversed input is what CalculateIO sees. Its row
				// counts therefore describe the reversed layout, which the final flip undoes.
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					int tMinBars = TAPInternal.TAPCore.RocPLookback(IntTimePeriod);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					// rangeCount and the number of ranges passed after the out parameters must
					// agree, here one range.
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// The core receives outStartValidIndex so it knows which output row its
						// first value belongs in.
						bool Success = TAPInternal.TAPCore.RocP(startIdx, endIdx, outStartValidIndex, IntTimePeriod, outMain, ref outFirst, ref outLen, InputRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Uses the same flow and default period of 10 as TA_ROC, with RocRLookback and RocR as
			/// the core pair.
			/// </summary>
			public static object[,] TA_ROCR(object[] InputRange, [Optional] object TimePeriod) {
				int IntTimePeriod ;
				if (!Utilities.ConvertParamToInt(TimePeriod, 10, out  IntTimePeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					// The lookback and the later RocR call take the same IntTimePeriod. If they
					// disagreed, the #N/A padding and the filled rows would not meet.
					int tMinBars = TAPInternal.TAPCore.RocRLookback(IntTimePeriod);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// Success and outLen are checked separately. A successful call that fills
						// fewer rows still returns data, with #N/A in the gap.
						bool Success = TAPInternal.TAPCore.RocR(startIdx, endIdx, outStartValidIndex, IntTimePeriod, outMain, ref outFirst, ref outLen, InputRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					// Any failure inside this function after the lock is taken surfaces to Excel
					// as this single cell, not as a full-height column.
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Uses the same flow and default period of 10 as TA_ROCR, with RocR100Lookback and
			/// RocR100 as the core pair.
			/// </summary>
			public static object[,] TA_ROCR100(object[] InputRange, [Optional] object TimePeriod) {
				int IntTimePeriod ;
				if (!Utilities.ConvertParamToInt(TimePeriod, 10, out  IntTimePeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					// A lookback larger than the data leaves CalculateIO to decide whether to
					// reject the input or return an all-#N/A column. Both outcomes are handled
					// below.
					int tMinBars = TAPInternal.TAPCore.RocR100Lookback(IntTimePeriod);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						bool Success = TAPInternal.TAPCore.RocR100(startIdx, endIdx, outStartValidIndex, IntTimePeriod, outMain, ref outFirst, ref outLen, InputRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							// Because the whole column is flipped, including the #N/A padding, the
							// computed values sit at the top in this order.
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Uses the same single-parameter flow, but TimePeriod defaults to 14. RsiLookback and
			/// Rsi are the core pair.
			/// </summary>
			public static object[,] TA_RSI(object[] InputRange, [Optional] object TimePeriod) {
				int IntTimePeriod ;
				if (!Utilities.ConvertParamToInt(TimePeriod, 14, out  IntTimePeriod)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					// If RsiLookback fails, for instance by throwing, the catch below still
					// releases the lock.
					int tMinBars = TAPInternal.TAPCore.RsiLookback(IntTimePeriod);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// Rsi is given outMain itself rather than a separate buffer, so anything
						// it writes before failing stays in outMain. That content is discarded if
						// Success is false.
						bool Success = TAPInternal.TAPCore.Rsi(startIdx, endIdx, outStartValidIndex, IntTimePeriod, outMain, ref outFirst, ref outLen, InputRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Takes two parallel price ranges instead of one. Acceleration and Maximum are
			/// converted as doubles with defaults 0.02 and 0.2.
			/// </summary>
			public static object[,] TA_SAR(object[] HighRange, object[] LowRange, [Optional] object Acceleration, [Optional] object Maximum) {
				double IntAcceleration ;
				if (!Utilities.ConvertParamToDouble(Acceleration, 0.02, out  IntAcceleration)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntMaximum ;
				if (!Utilities.ConvertParamToDouble(Maximum, 0.2, out  IntMaximum)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				// Both ranges are reversed together so that row k of HighRange still pairs with
				// row k of LowRange.
				if (!topToBottom) {
					Array.Reverse(HighRange);
					Array.Reverse(LowRange);
				}

				Locks.AcquireByUDF();
				try {
					int tMinBars = TAPInternal.TAPCore.SarLookback(IntAcceleration, IntMaximum);
					// rangeCount is 2 because two input ranges, high and low, go into
					// CalculateIO, while the result is still a single column.
					int rangeCount = 2, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					// Both ranges go to CalculateIO, in the same order they are later given to
					// Sar, so the computed row range covers the pair.
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, HighRange, LowRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// The two acceleration settings go to both SarLookback and Sar, keeping
						// the padding consistent with the rows the core fills.
						bool Success = TAPInternal.TAPCore.Sar(startIdx, endIdx, outStartValidIndex, IntAcceleration, IntMaximum, outMain, ref outFirst, ref outLen, HighRange, LowRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										// The flip runs over the single output column, since
										// outCols is 1 even though there are two input ranges.
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// Takes eight double parameters, each with its own default: 0.0 for StartValue and
			/// OffsetOnReverse, 0.02 for the initial and step accelerations on each side, and 0.2
			/// for both maxima. They are converted in order, and the first one that fails ends the
			/// call with #VALUE!.
			/// </summary>
			public static object[,] TA_SAREXT(object[] HighRange, object[] LowRange, [Optional] object StartValue, [Optional] object OffsetOnReverse, [Optional] object AccelerationInitLong, [Optional] object AccelerationLong, [Optional] object AccelerationMaxLong, [Optional] object AccelerationInitShort, [Optional] object AccelerationShort, [Optional] object AccelerationMaxShort) {
				double IntStartValue ;
				if (!Utilities.ConvertParamToDouble(StartValue, 0.0, out  IntStartValue)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntOffsetOnReverse ;
				if (!Utilities.ConvertParamToDouble(OffsetOnReverse, 0.0, out  IntOffsetOnReverse)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationInitLong ;
				if (!Utilities.ConvertParamToDouble(AccelerationInitLong, 0.02, out  IntAccelerationInitLong)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationLong ;
				if (!Utilities.ConvertParamToDouble(AccelerationLong, 0.02, out  IntAccelerationLong)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationMaxLong ;
				if (!Utilities.ConvertParamToDouble(AccelerationMaxLong, 0.2, out  IntAccelerationMaxLong)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationInitShort ;
				if (!Utilities.ConvertParamToDouble(AccelerationInitShort, 0.02, out  IntAccelerationInitShort)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationShort ;
				if (!Utilities.ConvertParamToDouble(AccelerationShort, 0.02, out  IntAccelerationShort)) return new object[,] { { ADXExcelError.xlErrValue } };

				double IntAccelerationMaxShort ;
				if (!Utilities.ConvertParamToDouble(AccelerationMaxShort, 0.2, out  IntAccelerationMaxShort)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom) {
					Array.Reverse(HighRange);
					// As in TA_SAR, the high and low ranges are reversed as a pair so rows stay
					// aligned.
					Array.Reverse(LowRange);
				}

				Locks.AcquireByUDF();
				try {
					// All eight converted values feed both SarExtLookback and SarExt, so the
					// warm-up rows and the computed rows agree on the same settings.
					int tMinBars = TAPInternal.TAPCore.SarExtLookback(IntStartValue, IntOffsetOnReverse, IntAccelerationInitLong, IntAccelerationLong, IntAccelerationMaxLong, IntAccelerationInitShort, IntAccelerationShort, IntAccelerationMaxShort);
					int rangeCount = 2, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, HighRange, LowRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// The high and low ranges come last, after outLen, in the same order they
						// were handed to CalculateIO.
						bool Success = TAPInternal.TAPCore.SarExt(startIdx, endIdx, outStartValidIndex, IntStartValue, IntOffsetOnReverse, IntAccelerationInitLong, IntAccelerationLong, IntAccelerationMaxLong, IntAccelerationInitShort, IntAccelerationShort, IntAccelerationMaxShort, outMain, ref outFirst, ref outLen, HighRange, LowRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					// The lock is released before this #VALUE! is returned, as on every other exit
					// from the try.
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
			/// <summary>
			/// ValueToSkip is the only parameter. It defaults to 0.0 and is passed to both
			/// SkipLookback and Skip.
			/// </summary>
			public static object[,] TA_SKIP(object[] InputRange, [Optional] object ValueToSkip) {
				double IntValueToSkip ;
				if (!Utilities.ConvertParamToDouble(ValueToSkip, 0.0, out  IntValueToSkip)) return new object[,] { { ADXExcelError.xlErrValue } };

				bool topToBottom = CalculationOrderTopToBottom;
				if (!topToBottom) Array.Reverse(InputRange);

				Locks.AcquireByUDF();
				try {
					// Here the lookback depends on a double rather than a period count, but it is
					// used in the same way to size the #N/A padding.
					int tMinBars = TAPInternal.TAPCore.SkipLookback(IntValueToSkip);
					int rangeCount = 1, outCols = 1;
					int startIdx, outTotalRows, endIdx, outStartValidIndex;
					if (Utilities.CalculateIO(rangeCount, tMinBars, out startIdx, out outTotalRows, out endIdx, out outStartValidIndex, InputRange)) {
						object[,] outMain = new object[outTotalRows, outCols];
						int outputSize = outTotalRows - outStartValidIndex;
						for (int i = 0; i < outStartValidIndex; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;
						for (int i = outStartValidIndex + outputSize; i < outTotalRows; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (outputSize == 0) {
							Locks.ReleaseByUDF();
							return outMain;
						}

						int outFirst = 0, outLen = 0;
						// Skip fills outMain from row outStartValidIndex onward, like the other
						// core calls in this class.
						bool Success = TAPInternal.TAPCore.Skip(startIdx, endIdx, outStartValidIndex, IntValueToSkip, outMain, ref outFirst, ref outLen, InputRange);
						if (outLen != outputSize) for (int i = outStartValidIndex + outLen; i < outStartValidIndex + outputSize; i++) for (int j = 0; j < outMain.GetLength(1); j++) outMain[i, j] = ADXExcelError.xlErrNA;

						if (Success) {
							if (!topToBottom) // Flip the output data, so the top-most data points reflect the most recent market movements
								for (int i = 0; i < outCols; i++)
									for (int j = 0; j < outTotalRows / 2; j++) {
										object temp = outMain[outTotalRows - j - 1, i];
										outMain[outTotalRows - j - 1, i] = outMain[j, i];
										// After this loop the output rows follow the original
										// worksheet order again, matching the caller's view of the
										// input.
										outMain[j, i] = temp;
									}

							Locks.ReleaseByUDF();
							return outMain;
						}
					}
					Locks.ReleaseByUDF();
					// Reached when CalculateIO rejects InputRange or Skip reports failure. Both
					// cases give the same single #VALUE! cell.
					return new object[,] { { ADXExcelError.xlErrValue } };
				} catch {
					Locks.ReleaseByUDF();
					throw;
				}
			}
		}
	}
}
