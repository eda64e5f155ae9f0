using AddinExpress.MSO;
using System;
using System.Windows.Forms;
using TAPInternal;

namespace TALibProExcel
{
  public partial class XLLModule : ADXXLLModule
  {
    internal static partial class XLLContainer
    {
      /// <summary>
      /// Worksheet function that returns two columns per input row, with #N/A where no value
      /// exists. 0.5 and 0.05 are handed to the converter for the fast and slow limits. After
      /// Locks.AcquireByUDF, every path releases the lock exactly once, either just before a return
      /// or in the catch before rethrowing. Any new return added inside the try must release it
      /// too.
      /// </summary>
      public static object[,] TA_MAMA(object[] InputRange, [System.Runtime.InteropServices.Optional] object FastLimit, [System.Runtime.InteropServices.Optional] object SlowLimit)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  double fastLimit;
		  // A false result from the converter ends the call with a single #VALUE! cell. This
		  // happens before any input is reversed or the lock is taken, so this path needs no
		  // release.
		  if (!Utilities.ConvertParamToDouble(FastLimit, 0.5, out fastLimit))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  double slowLimit;
		  if (!Utilities.ConvertParamToDouble(SlowLimit, 0.05, out slowLimit))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  // The array is reversed in place before the lock is taken. From here on, every use
			  // of InputRange, including the core call, sees the rows in reverse order.
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  // The acquire sits outside the try, so if it throws, no release is attempted. Every exit
		  // after it must go through a ReleaseByUDF call.
		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MamaLookback(fastLimit, slowLimit);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  // CalculateIO takes the number of input ranges first (1 here), followed by the
			  // ranges themselves. A false result skips the computation and yields #VALUE! rather
			  // than a column of #N/A.
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 2;
				  // Holds one row per expected element and one column per output. Cells stay null
				  // until they are set below or by the core.
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  // outNBElement serves here as the count of leading rows that cannot be computed,
				  // and nbComputedValues as the count of rows the core is expected to fill after
				  // them. With expectedEndElement 10 and outNBElement 3, rows 0 to 2 become #N/A
				  // and rows 3 to 9 are left for TAPCore.Mama.
				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  // When no row is computable, the all-#N/A column is returned and the core is
				  // never called. The lock is released here because this return skips the common
				  // exit below.
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  // The core writes straight into ret and reports in nOutputs how many rows it
				  // filled. The code below treats rows from outNBElement + nOutputs onward as
				  // unwritten.
				  bool result = TAPCore.Mama(expectedBeginElement, endIdx, outNBElement, fastLimit, slowLimit, ret, ref outBegin, ref nOutputs, InputRange);

				  // The core may report fewer rows than expected, so the rows it did not reach are
				  // set to #N/A and are not left null. Continuing the example, nOutputs 5 marks
				  // rows 8 and 9. If nOutputs is equal or larger, the loop does nothing.
				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  // A false result discards ret, including the #N/A rows just written, and falls
				  // through to the single #VALUE! cell below.
				  if (result == true)
				  {
					  // Each output column swaps row i with row expectedEndElement - i - 1, which
					  // undoes the input reversal so results line up with the worksheet rows.
					  // Integer halving leaves the middle row of an odd count in place: 5 rows
					  // swap 0 with 4 and 1 with 3, and row 2 stays. The #N/A rows that led the
					  // reversed order therefore end up at the bottom of the returned column.
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  // Reached when CalculateIO or the core returns false. A single #VALUE! cell replaces
			  // the whole output, whatever its expected size.
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  // Releasing before the rethrow means an exception from the lookback, CalculateIO or
			  // the core does not leave the lock held.
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAMA, but with two input ranges and one output column. 2 and 30 are handed
    /// to the converters for the minimum and maximum period, and 0 for the MA type.
    /// </summary>
    public static object[,] TA_MAVP(object[] InputRange1, object[] InputRange2, [System.Runtime.InteropServices.Optional] object MinPeriod, [System.Runtime.InteropServices.Optional] object MaxPeriod, [System.Runtime.InteropServices.Optional] object MAType)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int rangeDim = 2;

		  int minPeriod;
		  if (!Utilities.ConvertParamToInt(MinPeriod, 2, out minPeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  int maxPeriod;
		  if (!Utilities.ConvertParamToInt(MaxPeriod, 30, out maxPeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  int maType;
		  if (!Utilities.ConvertMATypeToInt(MAType, 0, out maType))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  // Both ranges are reversed together so that row k of each still refers to the same
			  // worksheet row. Reversing only one would pair mismatched values.
			  System.Array.Reverse(InputRange1);
			  System.Array.Reverse(InputRange2);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MovingAverageVariablePeriodLookback(minPeriod, maxPeriod, maType);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  // rangeDim must equal the number of ranges passed after the out parameters, here 2.
			  bool doWork = Utilities.CalculateIO(rangeDim, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange1, InputRange2);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  // With a single output column, the reversal loop below touches column 0 only.
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MovingAverageVariablePeriod(expectedBeginElement, endIdx, outNBElement, minPeriod, maxPeriod, maType, ret, ref outBegin, ref nOutputs, InputRange1, InputRange2);

				  // Continues the same rule: only rows from outNBElement + nOutputs up to
				  // expectedEndElement are marked #N/A.
				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAMA with one input range and one output column. 30 is handed to the
    /// converter for the period.
    /// </summary>
    public static object[,] TA_MAX(object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MaxLookback(timePeriod);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.Max(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, InputRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAX, including the period value 30 given to the converter. The index values
    /// come from the core and are returned without any adjustment for the reversal.
    /// </summary>
    public static object[,] TA_MAXINDEX(object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MaxIndexLookback(timePeriod);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MaxIndex(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, InputRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Takes no optional parameters, so nothing can end the call before the reversal. The lookback
    /// also takes no arguments.
    /// </summary>
    public static object[,] TA_MEDPRICE(object[] HighRange, object[] LowRange)
      {

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  // High and low are reversed together to keep each row's pair aligned.
			  System.Array.Reverse(HighRange);
			  System.Array.Reverse(LowRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MedPriceLookback();
			  int rangeDim = 2;
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  // Two ranges are passed, matching rangeDim.
			  bool doWork = Utilities.CalculateIO(rangeDim, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, HighRange, LowRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MedPrice(expectedBeginElement, endIdx, outNBElement, ret, ref outBegin, ref nOutputs, HighRange, LowRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAMA with four input ranges and one output column. 14 is handed to the
    /// converter for the period.
    /// </summary>
    public static object[,] TA_MFI(object[] HighRange, object[] LowRange, object[] CloseRange, object[] VolumeRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 14, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  // All four ranges are reversed together so that high, low, close and volume of one
			  // row stay aligned. Leaving any of them out would mix rows.
			  System.Array.Reverse(HighRange);
			  System.Array.Reverse(LowRange);
			  System.Array.Reverse(CloseRange);
			  System.Array.Reverse(VolumeRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MfiLookback(timePeriod);
			  int rangeDim = 4;
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  // rangeDim 4 matches the four ranges passed after the out parameters.
			  bool doWork = Utilities.CalculateIO(rangeDim, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, HighRange, LowRange, CloseRange, VolumeRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.Mfi(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, HighRange, LowRange, CloseRange, VolumeRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAX with one input range. 14 is handed to the converter for the period.
    /// </summary>
    public static object[,] TA_MIDPOINT(object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 14, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MidPointLookback(timePeriod);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MidPoint(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, InputRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MEDPRICE with two ranges, plus a period. 14 is handed to the converter for
    /// it.
    /// </summary>
    public static object[,] TA_MIDPRICE(object[] HighRange, object[] LowRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 14, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  // High and low are reversed together so each row keeps its pair.
			  System.Array.Reverse(HighRange);
			  System.Array.Reverse(LowRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MidPriceLookback(timePeriod);
			  int rangeDim = 2;
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(rangeDim, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, HighRange, LowRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MidPrice(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, HighRange, LowRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAX. 30 is handed to the converter for the period.
    /// </summary>
    public static object[,] TA_MIN(object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MinLookback(timePeriod);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.Min(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, InputRange);

				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    /// <summary>
    /// Same flow as TA_MAXINDEX. 30 is handed to the converter for the period, and the index values
    /// are returned as the core writes them.
    /// </summary>
    public static object[,] TA_MININDEX(object[] InputRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
		  // Declare and evaluate optional parameters. If mandatory evaluation is failed -> post a #VALUE! error on UDF output

		  int timePeriod;
		  if (!Utilities.ConvertParamToInt(TimePeriod, 30, out timePeriod))
		  {
			  object[,] ret = new object[1, 1];
			  ret[0, 0] = ADXExcelError.xlErrValue;
			  return ret;
		  }

		  // if we use automatic calculation order, reverse each primary input array (array of priceHighs/Lows or each indicator's input arrayInReal

		  bool topToBottom = CalculationOrderTopToBottom;
		  if (!topToBottom)
		  {
			  System.Array.Reverse(InputRange);
		  }

		  // all looks are ready, begin calculations based on selected calculation order

		  Locks.AcquireByUDF();

		  try
		  {

			  // Get output size
			  int lookbackSize = TAPCore.MinIndexLookback(timePeriod);
			  int expectedBeginElement;
			  int expectedEndElement;
			  int endIdx;
			  int outNBElement;
			  bool doWork = Utilities.CalculateIO(1, lookbackSize, out expectedBeginElement, out expectedEndElement, out endIdx, out outNBElement, InputRange);
			  if (doWork)
			  {
				  // Grab outputs

				  int nbOutputs = 1;
				  object[,] ret = new object[expectedEndElement, nbOutputs];

				  // set non computed values to NA
				  int nbComputedValues = expectedEndElement - outNBElement;

				  for (int i = 0; i < outNBElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  for (int i = outNBElement + nbComputedValues; i < expectedEndElement; i++)
				  {
					  for (int j = 0; j < ret.GetLength(1); j++)
					  {
						  ret[i, j] = ADXExcelError.xlErrNA;
					  }
				  }
				  if (nbComputedValues == 0)
				  {
					  Locks.ReleaseByUDF();
					  return ret;
				  }

				  int outBegin = 0;
				  int nOutputs = 0;
				  bool result = TAPCore.MinIndex(expectedBeginElement, endIdx, outNBElement, timePeriod, ret, ref outBegin, ref nOutputs, InputRange);

				  // Rows the core did not reach are marked #N/A, starting at outNBElement +
				  // nOutputs.
				  if (nOutputs != nbComputedValues)
				  {
					  for (int i = outNBElement + nOutputs; i < outNBElement + nbComputedValues; i++)
					  {
						  for (int j = 0; j < ret.GetLength(1); j++)
						  {
							  ret[i, j] = ADXExcelError.xlErrNA;
						  }
					  }
				  }

				  if (result == true)
				  {
					  // The reversal moves rows only, not the values in them, so position values
					  // written by the core keep whatever order they were computed in.
					  if (!topToBottom)
					  {
						  // reverse outputs to normalize them
						  object scratch;
						  for (int j = 0; j < nbOutputs; j++)
							  for (int i = 0; i < expectedEndElement / 2; i++)
							  {
								  scratch = ret[expectedEndElement - i - 1, j];
								  ret[expectedEndElement - i - 1, j] = ret[i, j];
								  ret[i, j] = scratch;
							  }
					  }

					  Locks.ReleaseByUDF();
					  return ret;
				  }
			  }

			  // error happened somewhere, return VALUE!
			  object[,] array = new object[1, 1];
			  array[0, 0] = ADXExcelError.xlErrValue;

			  Locks.ReleaseByUDF();
			  return array;
		  }
		  catch
		  {
			  Locks.ReleaseByUDF();
			  throw;
		  }
	  }
    }
  }
}
