/*
 * Builds the catalogue of worksheet functions the module offers: eleven named categories, one
 * descriptor per function with its name and short description, and one parameter descriptor per
 * argument. AddTAPInterface creates the categories first. Then, for each function, it builds the
 * descriptor, attaches the parameters through AddParameter in the order written, and appends the
 * descriptor to its category. AddParameter links each new parameter to its function and returns it
 * for the caller to keep. Categories and functions are built on the container from GetContainer,
 * and parameters on the components member. Defaults live only in description text; nothing here
 * applies them.
 */
using AddinExpress.MSO;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        /// <summary>
        /// The catalogue of worksheet functions that the host registers: the categories, in the
        /// module's container, and the descriptors of their functions and parameters.
        /// </summary>
        private void AddTAPInterface()
        {
            // The container is fetched once into a local and passed to each category and function
            // descriptor constructor below, so they all share that one instance. AddParameter does
            // not see this local; it builds parameter descriptors on the components member, so the
            // two kinds of object are constructed on different references unless GetContainer
            // happens to return components.
            System.ComponentModel.IContainer container = GetContainer();
            // The categories are created before any function block because each block ends by
            // calling FunctionDescriptors.Add on one of these members. A block moved above the
            // assignment of its category would dereference a member this method has not set yet.
            // The eleven categories are created in the same order as the function groups that
            // follow, which makes each group easy to find.
            mTA_Category_Math_Operators = new ADXExcelFunctionCategory(container);
            // The label is set right after construction and never changed later in the method.
            // Renaming a category means editing only this string. The member name that the
            // function blocks use to reach the category stays as it is, so no block needs to
            // change.
            mTA_Category_Math_Operators.CategoryName = "Math Operators";
            mTA_Category_Math_Transform = new ADXExcelFunctionCategory(container);
            mTA_Category_Math_Transform.CategoryName = "Math Transform";
            // Overlap Studies receives the moving averages, bands, midpoints and stop-and-reverse
            // lines below. These are functions whose output is in the same units as their price
            // input, as opposed to the oscillators in the next category.
            mTA_Category_Overlap_Studies = new ADXExcelFunctionCategory(container);
            mTA_Category_Overlap_Studies.CategoryName = "Overlap Studies";
            // Momentum Indicators ends up as the largest group outside pattern recognition. It
            // collects the directional-movement, oscillator, rate-of-change and stochastic
            // descriptors.
            mTA_Category_Momentum_Indicators = new ADXExcelFunctionCategory(container);
            mTA_Category_Momentum_Indicators.CategoryName = "Momentum Indicators";
            mTA_Category_Volume_Indicators = new ADXExcelFunctionCategory(container);
            mTA_Category_Volume_Indicators.CategoryName = "Volume Indicators";
            mTA_Category_Volatility_Indicators = new ADXExcelFunctionCategory(container);
            mTA_Category_Volatility_Indicators.CategoryName = "Volatility Indicators";
            mTA_Category_Cycle_Indicators = new ADXExcelFunctionCategory(container);
            mTA_Category_Cycle_Indicators.CategoryName = "Cycle Indicators";
            // Price Transform holds the four functions that combine open, high, low and close of
            // one row into a single price. None of them takes a period.
            mTA_Category_Price_Transform = new ADXExcelFunctionCategory(container);
            mTA_Category_Price_Transform.CategoryName = "Price Transform";
            mTA_Category_Statistic_Functions = new ADXExcelFunctionCategory(container);
            mTA_Category_Statistic_Functions.CategoryName = "Statistic Functions";
            // Pattern Recognition receives the candlestick descriptors. All of them take open,
            // high, low and close, and a few also take a penetration fraction.
            mTA_Category_Pattern_Recognition = new ADXExcelFunctionCategory(container);
            mTA_Category_Pattern_Recognition.CategoryName = "Pattern Recognition";
            // Utilities receives only the last two descriptors of the method, TA_SKIP and
            // TA_SKIPIF. Both are described as packing selected rows at the top rather than
            // computing an indicator.
            mTA_Category_Utilities = new ADXExcelFunctionCategory(container);
            mTA_Category_Utilities.CategoryName = "Utilities";

            // Each function block below follows one shape: create the descriptor on the shared
            // container, set its name and description, attach its parameters through AddParameter,
            // then append the finished descriptor to its category. The descriptor is assigned to a
            // module member, not to a local, so it stays reachable after this method returns.
            mTA_Func_ADD = new ADXExcelFunctionDescriptor(container);
            // All function names here carry the TA_ prefix. Because of it, TA_SUM, TA_MAX or
            // TA_MIN do not share a name with the host's own SUM, MAX or MIN, even where the stem
            // is the same.
            mTA_Func_ADD.FunctionName = "TA_ADD";
            // Descriptions are plain text meant for the user. For two-series functions like this
            // one they say row by row, meaning that row i of the result pairs row i of each range.
            // For example, rows holding 3 and 4 are described as giving 7.
            mTA_Func_ADD.Description = "Sum of two series, row by row";
            // AddParameter has already attached the parameter to the function by the time it
            // returns. The assignment to the member only keeps a handle to the descriptor, and
            // dropping it would not detach anything.
            mTA_Param_ADD_InputRange1 = AddParameter(mTA_Func_ADD, "InputRange1", "First series");
            // The second parameter is appended after the first, so it comes second in the
            // function's parameter collection. Swapping these two calls swaps the positions the
            // two descriptors occupy.
            mTA_Param_ADD_InputRange2 = AddParameter(mTA_Func_ADD, "InputRange2", "Second series");
            // Appending to the category is the last step, after the name, description and
            // parameters are in place. Within this method a category therefore never receives a
            // half-built descriptor.
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_ADD);

            mTA_Func_DIV = new ADXExcelFunctionDescriptor(container);
            mTA_Func_DIV.FunctionName = "TA_DIV";
            // For division the order of arguments matters. The description says the first range is
            // divided by the second, so 10 in InputRange1 and 4 in InputRange2 read as 10 / 4 =
            // 2.5.
            mTA_Func_DIV.Description = "First series divided by the second, row by row";
            // The parameter descriptions name the roles, dividends first and divisors second.
            // Their order has to match the description of the function above, or the tooltip text
            // would contradict itself.
            mTA_Param_DIV_InputRange1 = AddParameter(mTA_Func_DIV, "InputRange1", "Dividends");
            mTA_Param_DIV_InputRange2 = AddParameter(mTA_Func_DIV, "InputRange2", "Divisors");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_DIV);

            // Single-series functions with a window take InputRange followed by TimePeriod. The
            // same pair recurs through TA_SUM and most moving averages further down.
            mTA_Func_MAX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MAX.FunctionName = "TA_MAX";
            mTA_Func_MAX.Description = "Highest value over the period";
            mTA_Param_MAX_InputRange = AddParameter(mTA_Func_MAX, "InputRange", "Input values");
            // The default of 30 exists only in this string. Nothing in this method stores a value,
            // so editing the text changes what the user reads but no behaviour.
            mTA_Param_MAX_TimePeriod = AddParameter(mTA_Func_MAX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MAX);

            mTA_Func_MAXINDEX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MAXINDEX.FunctionName = "TA_MAXINDEX";
            // The index counts from 0 at the first row of the range, not of the sheet. If the
            // range starts at sheet row 5 and its highest value sits in sheet row 7, the
            // description promises 2.
            mTA_Func_MAXINDEX.Description = "Row of the highest value over the period (0 = first row of the range)";
            mTA_Param_MAXINDEX_InputRange = AddParameter(mTA_Func_MAXINDEX, "InputRange", "Input values");
            mTA_Param_MAXINDEX_TimePeriod = AddParameter(mTA_Func_MAXINDEX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MAXINDEX);

            // TA_MIN mirrors TA_MAX: it has the same two parameter names and the same default
            // text, and only the name and description differ. When one of the two blocks is
            // edited, the other usually needs the same edit.
            mTA_Func_MIN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MIN.FunctionName = "TA_MIN";
            mTA_Func_MIN.Description = "Lowest value over the period";
            mTA_Param_MIN_InputRange = AddParameter(mTA_Func_MIN, "InputRange", "Input values");
            mTA_Param_MIN_TimePeriod = AddParameter(mTA_Func_MIN, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MIN);

            mTA_Func_MININDEX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MININDEX.FunctionName = "TA_MININDEX";
            // As with TA_MAXINDEX, rows count from 0 at the top of the range. A lowest value in
            // the fourth row of the range is described as 3.
            mTA_Func_MININDEX.Description = "Row of the lowest value over the period (0 = first row of the range)";
            mTA_Param_MININDEX_InputRange = AddParameter(mTA_Func_MININDEX, "InputRange", "Input values");
            mTA_Param_MININDEX_TimePeriod = AddParameter(mTA_Func_MININDEX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MININDEX);

            mTA_Func_MINMAX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MINMAX.FunctionName = "TA_MINMAX";
            // The description names two outputs, lowest and highest, yet the parameter list stays
            // at one input and one period. No output is declared anywhere in this method, so the
            // number of result columns is not fixed by this descriptor.
            mTA_Func_MINMAX.Description = "Lowest and highest values over the period";
            mTA_Param_MINMAX_InputRange = AddParameter(mTA_Func_MINMAX, "InputRange", "Input values");
            mTA_Param_MINMAX_TimePeriod = AddParameter(mTA_Func_MINMAX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MINMAX);

            mTA_Func_MINMAXINDEX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MINMAXINDEX.FunctionName = "TA_MINMAXINDEX";
            // Take the four rows 4, 9, 1, 7 as one window of period 4. The description gives the
            // lowest at row 2 and the highest at row 1, both counted from 0 at the top of the
            // range.
            mTA_Func_MINMAXINDEX.Description = "Rows of the lowest and highest values over the period (0 = first row of the range)";
            mTA_Param_MINMAXINDEX_InputRange = AddParameter(mTA_Func_MINMAXINDEX, "InputRange", "Input values");
            mTA_Param_MINMAXINDEX_TimePeriod = AddParameter(mTA_Func_MINMAXINDEX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MINMAXINDEX);

            mTA_Func_MULT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MULT.FunctionName = "TA_MULT";
            // Row by row product: rows holding 2 and 5 are described as giving 10.
            mTA_Func_MULT.Description = "Product of two series, row by row";
            // The names InputRange1 and InputRange2 recur from TA_ADD. Each parameter descriptor
            // belongs only to the parameter collection of its own function, so reusing a name
            // across functions shares no object.
            mTA_Param_MULT_InputRange1 = AddParameter(mTA_Func_MULT, "InputRange1", "First series");
            mTA_Param_MULT_InputRange2 = AddParameter(mTA_Func_MULT, "InputRange2", "Second series");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_MULT);

            mTA_Func_SUB = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SUB.FunctionName = "TA_SUB";
            // Subtraction is order-sensitive. The first range minus the second means 10 and 3 give
            // 7, while swapping the calls below would describe 3 minus 10.
            mTA_Func_SUB.Description = "First series minus the second, row by row";
            mTA_Param_SUB_InputRange1 = AddParameter(mTA_Func_SUB, "InputRange1", "First series");
            // Unlike the interchangeable inputs of TA_ADD and TA_MULT, this second parameter gets
            // a role name, series to subtract. The text then tells the user which side the range
            // is on.
            mTA_Param_SUB_InputRange2 = AddParameter(mTA_Func_SUB, "InputRange2", "Series to subtract");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_SUB);

            mTA_Func_SUM = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SUM.FunctionName = "TA_SUM";
            // A rolling sum over TimePeriod rows. With period 3 and rows 1, 2, 3, 4 the
            // description implies 6 and then 9, one value for each full window of three.
            mTA_Func_SUM.Description = "Sum of the values over the period";
            mTA_Param_SUM_InputRange = AddParameter(mTA_Func_SUM, "InputRange", "Input values");
            mTA_Param_SUM_TimePeriod = AddParameter(mTA_Func_SUM, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Math_Operators.FunctionDescriptors.Add(mTA_Func_SUM);

            // From here to TA_TANH each function takes one InputRange and no period. That is the
            // shape of a per-value transform, so each of these blocks attaches a single parameter.
            mTA_Func_ACOS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ACOS.FunctionName = "TA_ACOS";
            // Arc cosine is defined for inputs from -1 to 1, and the description states radians.
            // An input of 1 gives 0, and an input of -1 gives pi, about 3.1416.
            mTA_Func_ACOS.Description = "Arc cosine of each value, in radians";
            mTA_Param_ACOS_InputRange = AddParameter(mTA_Func_ACOS, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_ACOS);

            mTA_Func_ASIN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ASIN.FunctionName = "TA_ASIN";
            // Arc sine shares the -1 to 1 domain with arc cosine. An input of 1 gives pi/2, about
            // 1.5708 radians.
            mTA_Func_ASIN.Description = "Arc sine of each value, in radians";
            mTA_Param_ASIN_InputRange = AddParameter(mTA_Func_ASIN, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_ASIN);

            mTA_Func_ATAN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ATAN.FunctionName = "TA_ATAN";
            // Arc tangent accepts any real input. An input of 1 gives pi/4, about 0.7854 radians,
            // and results stay between -pi/2 and pi/2.
            mTA_Func_ATAN.Description = "Arc tangent of each value, in radians";
            mTA_Param_ATAN_InputRange = AddParameter(mTA_Func_ATAN, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_ATAN);

            mTA_Func_CEIL = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CEIL.FunctionName = "TA_CEIL";
            // For negative values, not below rounds toward zero. For example, -2.5 gives -2 and
            // 2.5 gives 3.
            mTA_Func_CEIL.Description = "Smallest integer not below each value";
            mTA_Param_CEIL_InputRange = AddParameter(mTA_Func_CEIL, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_CEIL);

            mTA_Func_COS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_COS.FunctionName = "TA_COS";
            // The cosine, sine and tangent descriptions all state radians, so a value in degrees
            // needs converting first. 180 degrees is pi radians, whose cosine is -1.
            mTA_Func_COS.Description = "Cosine of each value (radians)";
            mTA_Param_COS_InputRange = AddParameter(mTA_Func_COS, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_COS);

            mTA_Func_COSH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_COSH.FunctionName = "TA_COSH";
            // Hyperbolic cosine of 0 is 1. It is symmetric, so 1 and -1 both give about 1.5431.
            mTA_Func_COSH.Description = "Hyperbolic cosine of each value";
            mTA_Param_COSH_InputRange = AddParameter(mTA_Func_COSH, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_COSH);

            mTA_Func_EXP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_EXP.FunctionName = "TA_EXP";
            // e to the power of each value: 0 gives 1 and 1 gives about 2.71828. Large inputs grow
            // very fast.
            mTA_Func_EXP.Description = "Exponential (e to the power) of each value";
            mTA_Param_EXP_InputRange = AddParameter(mTA_Func_EXP, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_EXP);

            mTA_Func_FLOOR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_FLOOR.FunctionName = "TA_FLOOR";
            // This is the counterpart of TA_CEIL. For example, -2.5 gives -3 and 2.5 gives 2.
            mTA_Func_FLOOR.Description = "Largest integer not above each value";
            mTA_Param_FLOOR_InputRange = AddParameter(mTA_Func_FLOOR, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_FLOOR);

            mTA_Func_LN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LN.FunctionName = "TA_LN";
            // Natural logarithm is defined only for positive inputs. For example, 1 gives 0 and e
            // gives 1.
            mTA_Func_LN.Description = "Natural logarithm of each value";
            mTA_Param_LN_InputRange = AddParameter(mTA_Func_LN, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_LN);

            mTA_Func_LOG10 = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LOG10.FunctionName = "TA_LOG10";
            // Like TA_LN, this takes one range and nothing else. For example, 100 gives 2 and 0.01
            // gives -2.
            mTA_Func_LOG10.Description = "Base-10 logarithm of each value";
            mTA_Param_LOG10_InputRange = AddParameter(mTA_Func_LOG10, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_LOG10);

            mTA_Func_SIN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SIN.FunctionName = "TA_SIN";
            // Sine of pi/2 radians is 1. Sine of 90 taken as radians gives about 0.894, a common
            // surprise when degrees are entered.
            mTA_Func_SIN.Description = "Sine of each value (radians)";
            mTA_Param_SIN_InputRange = AddParameter(mTA_Func_SIN, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_SIN);

            mTA_Func_SINH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SINH.FunctionName = "TA_SINH";
            // Hyperbolic sine is odd: 0 gives 0, 1 gives about 1.1752 and -1 gives about -1.1752.
            mTA_Func_SINH.Description = "Hyperbolic sine of each value";
            mTA_Param_SINH_InputRange = AddParameter(mTA_Func_SINH, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_SINH);

            mTA_Func_SQRT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SQRT.FunctionName = "TA_SQRT";
            // Square root of 16 gives 4. Negative inputs have no real root, and the description
            // leaves that case unstated.
            mTA_Func_SQRT.Description = "Square root of each value";
            mTA_Param_SQRT_InputRange = AddParameter(mTA_Func_SQRT, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_SQRT);

            mTA_Func_TAN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TAN.FunctionName = "TA_TAN";
            // Tangent of pi/4 radians is 1. Near pi/2 the value grows without bound.
            mTA_Func_TAN.Description = "Tangent of each value (radians)";
            mTA_Param_TAN_InputRange = AddParameter(mTA_Func_TAN, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_TAN);

            mTA_Func_TANH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TANH.FunctionName = "TA_TANH";
            // Hyperbolic tangent of 0 is 0. Results approach 1 for large positive inputs and -1
            // for large negative ones.
            mTA_Func_TANH.Description = "Hyperbolic tangent of each value";
            mTA_Param_TANH_InputRange = AddParameter(mTA_Func_TANH, "InputRange", "Input values");
            mTA_Category_Math_Transform.FunctionDescriptors.Add(mTA_Func_TANH);

            // Price-based descriptors list their ranges high, low, close, and the later blocks
            // that add open put it first. Keeping that order across functions lets the user fill
            // arguments the same way everywhere.
            mTA_Func_ACCBANDS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ACCBANDS.FunctionName = "TA_ACCBANDS";
            // The description promises three bands from one call, in the order upper, middle and
            // lower, while the parameters describe only inputs.
            mTA_Func_ACCBANDS.Description = "Acceleration Bands: upper, middle and lower bands around the average close, widened by the relative high-low range";
            mTA_Param_ACCBANDS_HighRange = AddParameter(mTA_Func_ACCBANDS, "HighRange", "High prices");
            mTA_Param_ACCBANDS_LowRange = AddParameter(mTA_Func_ACCBANDS, "LowRange", "Low prices");
            mTA_Param_ACCBANDS_CloseRange = AddParameter(mTA_Func_ACCBANDS, "CloseRange", "Close prices");
            // Each block carries its own default text. Here it reads 20, against 30 for TA_SMA or
            // TA_EMA, so a copied block needs this string checked.
            mTA_Param_ACCBANDS_TimePeriod = AddParameter(mTA_Func_ACCBANDS, "TimePeriod", "Number of periods (default 20)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_ACCBANDS);

            mTA_Func_BBANDS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_BBANDS.FunctionName = "TA_BBANDS";
            // With a middle value of 100, a standard deviation of 3 and both multipliers at their
            // default 2, the description gives an upper band of 106 and a lower band of 94.
            mTA_Func_BBANDS.Description = "Bollinger Bands: upper, middle and lower bands, a moving average plus and minus a number of standard deviations";
            mTA_Param_BBANDS_InputRange = AddParameter(mTA_Func_BBANDS, "InputRange", "Input values");
            mTA_Param_BBANDS_TimePeriod = AddParameter(mTA_Func_BBANDS, "TimePeriod", "Number of periods (default 5)");
            mTA_Param_BBANDS_NbDevUp = AddParameter(mTA_Func_BBANDS, "NbDevUp", "Deviations above the middle band (default 2)");
            // The up and down multipliers are separate parameters, so the bands need not be
            // symmetric. NbDevUp 2 and NbDevDn 1 around 100 with a deviation of 3 describe bands
            // at 106 and 97.
            mTA_Param_BBANDS_NbDevDn = AddParameter(mTA_Func_BBANDS, "NbDevDn", "Deviations below the middle band (default 2)");
            // MAType is described as a number from 0 to 8, where 0 means simple. The other numbers
            // are not spelled out in this text, and nothing in this method checks the range.
            mTA_Param_BBANDS_MAType = AddParameter(mTA_Func_BBANDS, "MAType", "Moving average type 0-8 (default 0 = simple)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_BBANDS);

            mTA_Func_DEMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_DEMA.FunctionName = "TA_DEMA";
            // DEMA takes the same two parameters and default period as TA_EMA, and the two
            // descriptors differ only in name and description.
            mTA_Func_DEMA.Description = "Double Exponential Moving Average";
            mTA_Param_DEMA_InputRange = AddParameter(mTA_Func_DEMA, "InputRange", "Input values");
            mTA_Param_DEMA_TimePeriod = AddParameter(mTA_Func_DEMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_DEMA);

            mTA_Func_EMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_EMA.FunctionName = "TA_EMA";
            mTA_Func_EMA.Description = "Exponential Moving Average";
            mTA_Param_EMA_InputRange = AddParameter(mTA_Func_EMA, "InputRange", "Input values");
            mTA_Param_EMA_TimePeriod = AddParameter(mTA_Func_EMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_EMA);

            // The Hilbert Transform functions, here and in the cycle group, take only an input
            // range. No period is offered to the formula, so the user has nothing in the window
            // length to set.
            mTA_Func_HT_TRENDLINE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_TRENDLINE.FunctionName = "TA_HT_TRENDLINE";
            mTA_Func_HT_TRENDLINE.Description = "Hilbert Transform - Instantaneous Trendline";
            mTA_Param_HT_TRENDLINE_InputRange = AddParameter(mTA_Func_HT_TRENDLINE, "InputRange", "Input values");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_HT_TRENDLINE);

            mTA_Func_KAMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_KAMA.FunctionName = "TA_KAMA";
            // KAMA has a single TimePeriod with default 30. Its adaptive behaviour is not
            // controlled by any further parameter in this descriptor.
            mTA_Func_KAMA.Description = "Kaufman Adaptive Moving Average";
            mTA_Param_KAMA_InputRange = AddParameter(mTA_Func_KAMA, "InputRange", "Input values");
            mTA_Param_KAMA_TimePeriod = AddParameter(mTA_Func_KAMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_KAMA);

            mTA_Func_MA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MA.FunctionName = "TA_MA";
            // TA_MA is the general form: TA_SMA's InputRange and TimePeriod plus MAType. With
            // MAType 0, TA_MA is described the same way as TA_SMA with the same period.
            mTA_Func_MA.Description = "Moving average of the chosen type";
            mTA_Param_MA_InputRange = AddParameter(mTA_Func_MA, "InputRange", "Input values");
            mTA_Param_MA_TimePeriod = AddParameter(mTA_Func_MA, "TimePeriod", "Number of periods (default 30)");
            mTA_Param_MA_MAType = AddParameter(mTA_Func_MA, "MAType", "Moving average type 0-8 (default 0 = simple)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_MA);

            mTA_Func_MAMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MAMA.FunctionName = "TA_MAMA";
            // The description promises two lines, MAMA and FAMA, from one input and two limits,
            // with no period.
            mTA_Func_MAMA.Description = "MESA Adaptive Moving Average: the MAMA and FAMA lines";
            mTA_Param_MAMA_InputRange = AddParameter(mTA_Func_MAMA, "InputRange", "Input values");
            mTA_Param_MAMA_FastLimit = AddParameter(mTA_Func_MAMA, "FastLimit", "Upper limit of the adaptive factor (default 0.5)");
            // FastLimit and SlowLimit bound the adaptive factor, at 0.5 above and 0.05 below by
            // default. A factor worked out at 0.8 falls outside the upper limit, and one at 0.01
            // falls outside the lower limit.
            mTA_Param_MAMA_SlowLimit = AddParameter(mTA_Func_MAMA, "SlowLimit", "Lower limit of the adaptive factor (default 0.05)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_MAMA);

            mTA_Func_MAVP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MAVP.FunctionName = "TA_MAVP";
            // The period changes per row, so InputRange2 has to line up row for row with
            // InputRange1. The period for row i is read from row i of the second range.
            mTA_Func_MAVP.Description = "Moving average with a period that varies from row to row";
            mTA_Param_MAVP_InputRange1 = AddParameter(mTA_Func_MAVP, "InputRange1", "Input values");
            mTA_Param_MAVP_InputRange2 = AddParameter(mTA_Func_MAVP, "InputRange2", "Period of each row");
            mTA_Param_MAVP_MinPeriod = AddParameter(mTA_Func_MAVP, "MinPeriod", "Smallest period allowed (default 2)");
            // MinPeriod and MaxPeriod, 2 and 30 by default, bound the periods read from
            // InputRange2. They are followed by the same MAType parameter used by TA_MA.
            mTA_Param_MAVP_MaxPeriod = AddParameter(mTA_Func_MAVP, "MaxPeriod", "Largest period allowed (default 30)");
            mTA_Param_MAVP_MAType = AddParameter(mTA_Func_MAVP, "MAType", "Moving average type 0-8 (default 0 = simple)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_MAVP);

            mTA_Func_MIDPOINT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MIDPOINT.FunctionName = "TA_MIDPOINT";
            // Midpoint of one series: if the highest value in the window is 12 and the lowest is
            // 8, the description gives 10.
            mTA_Func_MIDPOINT.Description = "Midpoint of the highest and lowest value over the period";
            mTA_Param_MIDPOINT_InputRange = AddParameter(mTA_Func_MIDPOINT, "InputRange", "Input values");
            mTA_Param_MIDPOINT_TimePeriod = AddParameter(mTA_Func_MIDPOINT, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_MIDPOINT);

            mTA_Func_MIDPRICE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MIDPRICE.FunctionName = "TA_MIDPRICE";
            // This differs from TA_MIDPOINT by reading highs and lows from separate ranges. A
            // highest high of 15 and a lowest low of 9 give 12.
            mTA_Func_MIDPRICE.Description = "Midpoint of the highest high and lowest low over the period";
            mTA_Param_MIDPRICE_HighRange = AddParameter(mTA_Func_MIDPRICE, "HighRange", "High prices");
            mTA_Param_MIDPRICE_LowRange = AddParameter(mTA_Func_MIDPRICE, "LowRange", "Low prices");
            mTA_Param_MIDPRICE_TimePeriod = AddParameter(mTA_Func_MIDPRICE, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_MIDPRICE);

            mTA_Func_SAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SAR.FunctionName = "TA_SAR";
            mTA_Func_SAR.Description = "Parabolic SAR (stop and reverse)";
            mTA_Param_SAR_HighRange = AddParameter(mTA_Func_SAR, "HighRange", "High prices");
            mTA_Param_SAR_LowRange = AddParameter(mTA_Func_SAR, "LowRange", "Low prices");
            mTA_Param_SAR_Acceleration = AddParameter(mTA_Func_SAR, "Acceleration", "Acceleration factor step (default 0.02)");
            // In the usual Parabolic SAR the factor starts at the step and grows by it on each new
            // extreme. With 0.02 and a maximum of 0.2, it reaches the cap after nine increments:
            // 0.02 + 9 × 0.02 = 0.2.
            mTA_Param_SAR_Maximum = AddParameter(mTA_Func_SAR, "Maximum", "Acceleration factor maximum (default 0.2)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_SAR);

            mTA_Func_SAREXT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SAREXT.FunctionName = "TA_SAREXT";
            mTA_Func_SAREXT.Description = "Parabolic SAR with separate settings for long and short positions";
            mTA_Param_SAREXT_HighRange = AddParameter(mTA_Func_SAREXT, "HighRange", "High prices");
            mTA_Param_SAREXT_LowRange = AddParameter(mTA_Func_SAREXT, "LowRange", "Low prices");
            // StartValue combines two settings in one number. Zero asks for automatic choice, and
            // otherwise, per the text, its sign sets the starting direction.
            mTA_Param_SAREXT_StartValue = AddParameter(mTA_Func_SAREXT, "StartValue", "Start value, sign = direction, 0 = automatic (default 0)");
            // OffsetOnReverse defaults to 0, so by default the SAR is not shifted when the
            // direction flips.
            mTA_Param_SAREXT_OffsetOnReverse = AddParameter(mTA_Func_SAREXT, "OffsetOnReverse", "Offset of the SAR on a reversal (default 0)");
            // The long side and the short side each get an initial value, a step and a maximum,
            // listed as all long then all short. Ten parameters make this the longest list in the
            // catalogue, and their order matters to anyone filling arguments by position.
            mTA_Param_SAREXT_AccelerationInitLong = AddParameter(mTA_Func_SAREXT, "AccelerationInitLong", "Initial acceleration, long (default 0.02)");
            mTA_Param_SAREXT_AccelerationLong = AddParameter(mTA_Func_SAREXT, "AccelerationLong", "Acceleration step, long (default 0.02)");
            mTA_Param_SAREXT_AccelerationMaxLong = AddParameter(mTA_Func_SAREXT, "AccelerationMaxLong", "Acceleration maximum, long (default 0.2)");
            mTA_Param_SAREXT_AccelerationInitShort = AddParameter(mTA_Func_SAREXT, "AccelerationInitShort", "Initial acceleration, short (default 0.02)");
            mTA_Param_SAREXT_AccelerationShort = AddParameter(mTA_Func_SAREXT, "AccelerationShort", "Acceleration step, short (default 0.02)");
            mTA_Param_SAREXT_AccelerationMaxShort = AddParameter(mTA_Func_SAREXT, "AccelerationMaxShort", "Acceleration maximum, short (default 0.2)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_SAREXT);

            mTA_Func_SMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SMA.FunctionName = "TA_SMA";
            // With period 3 and rows 2, 4, 6, 8 the description means 4 and then 6, the plain
            // average of each window of three.
            mTA_Func_SMA.Description = "Simple Moving Average";
            mTA_Param_SMA_InputRange = AddParameter(mTA_Func_SMA, "InputRange", "Input values");
            mTA_Param_SMA_TimePeriod = AddParameter(mTA_Func_SMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_SMA);

            mTA_Func_T3 = new ADXExcelFunctionDescriptor(container);
            mTA_Func_T3.FunctionName = "TA_T3";
            mTA_Func_T3.Description = "Triple exponential moving average (T3) with a volume factor";
            mTA_Param_T3_InputRange = AddParameter(mTA_Func_T3, "InputRange", "Input values");
            mTA_Param_T3_TimePeriod = AddParameter(mTA_Func_T3, "TimePeriod", "Number of periods (default 5)");
            // VFactor is described as running from 0 to 1 with a default of 0.7. The period
            // default of 5 is shorter than the 30 of the other single-series averages.
            mTA_Param_T3_VFactor = AddParameter(mTA_Func_T3, "VFactor", "Volume factor, 0 to 1 (default 0.7)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_T3);

            mTA_Func_TEMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TEMA.FunctionName = "TA_TEMA";
            mTA_Func_TEMA.Description = "Triple Exponential Moving Average";
            mTA_Param_TEMA_InputRange = AddParameter(mTA_Func_TEMA, "InputRange", "Input values");
            mTA_Param_TEMA_TimePeriod = AddParameter(mTA_Func_TEMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_TEMA);

            mTA_Func_TRIMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TRIMA.FunctionName = "TA_TRIMA";
            // TRIMA keeps the standard InputRange and TimePeriod pair. Its triangular weighting is
            // not exposed as a parameter.
            mTA_Func_TRIMA.Description = "Triangular Moving Average";
            mTA_Param_TRIMA_InputRange = AddParameter(mTA_Func_TRIMA, "InputRange", "Input values");
            mTA_Param_TRIMA_TimePeriod = AddParameter(mTA_Func_TRIMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_TRIMA);

            mTA_Func_WMA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_WMA.FunctionName = "TA_WMA";
            // In the usual linear weighting, period 3 over rows 1, 2, 3 uses weights 1, 2, 3. That
            // gives (1 + 4 + 9) / 6 ≈ 2.333.
            mTA_Func_WMA.Description = "Weighted Moving Average";
            mTA_Param_WMA_InputRange = AddParameter(mTA_Func_WMA, "InputRange", "Input values");
            mTA_Param_WMA_TimePeriod = AddParameter(mTA_Func_WMA, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Overlap_Studies.FunctionDescriptors.Add(mTA_Func_WMA);

            // The directional family TA_ADX, TA_ADXR, TA_DX, TA_MINUS_DI and TA_PLUS_DI shares one
            // parameter list: high, low, close and a period with default 14. The two DM functions
            // drop the close range.
            mTA_Func_ADX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ADX.FunctionName = "TA_ADX";
            mTA_Func_ADX.Description = "Average Directional Movement Index";
            mTA_Param_ADX_HighRange = AddParameter(mTA_Func_ADX, "HighRange", "High prices");
            mTA_Param_ADX_LowRange = AddParameter(mTA_Func_ADX, "LowRange", "Low prices");
            mTA_Param_ADX_CloseRange = AddParameter(mTA_Func_ADX, "CloseRange", "Close prices");
            mTA_Param_ADX_TimePeriod = AddParameter(mTA_Func_ADX, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ADX);

            mTA_Func_ADXR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ADXR.FunctionName = "TA_ADXR";
            // ADXR has exactly the parameters of TA_ADX, and only its name and description set it
            // apart.
            mTA_Func_ADXR.Description = "Average Directional Movement Index Rating";
            mTA_Param_ADXR_HighRange = AddParameter(mTA_Func_ADXR, "HighRange", "High prices");
            mTA_Param_ADXR_LowRange = AddParameter(mTA_Func_ADXR, "LowRange", "Low prices");
            mTA_Param_ADXR_CloseRange = AddParameter(mTA_Func_ADXR, "CloseRange", "Close prices");
            mTA_Param_ADXR_TimePeriod = AddParameter(mTA_Func_ADXR, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ADXR);

            mTA_Func_APO = new ADXExcelFunctionDescriptor(container);
            mTA_Func_APO.FunctionName = "TA_APO";
            // With a fast average at 105 and a slow average at 100, the description gives 5.
            // FastPeriod 12 and SlowPeriod 26 are stated as defaults only.
            mTA_Func_APO.Description = "Absolute Price Oscillator: fast moving average minus slow moving average";
            mTA_Param_APO_InputRange = AddParameter(mTA_Func_APO, "InputRange", "Input values");
            mTA_Param_APO_FastPeriod = AddParameter(mTA_Func_APO, "FastPeriod", "Fast period (default 12)");
            mTA_Param_APO_SlowPeriod = AddParameter(mTA_Func_APO, "SlowPeriod", "Slow period (default 26)");
            // A single MAType serves both averages here. TA_MACDEXT, further down, has one type
            // per line.
            mTA_Param_APO_MAType = AddParameter(mTA_Func_APO, "MAType", "Moving average type 0-8 (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_APO);

            mTA_Func_AROON = new ADXExcelFunctionDescriptor(container);
            mTA_Func_AROON.FunctionName = "TA_AROON";
            // The description lists the two lines as Aroon Down then Aroon Up, and the inputs are
            // highs and lows with no close.
            mTA_Func_AROON.Description = "Aroon: the Aroon Down and Aroon Up lines";
            mTA_Param_AROON_HighRange = AddParameter(mTA_Func_AROON, "HighRange", "High prices");
            mTA_Param_AROON_LowRange = AddParameter(mTA_Func_AROON, "LowRange", "Low prices");
            mTA_Param_AROON_TimePeriod = AddParameter(mTA_Func_AROON, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_AROON);

            mTA_Func_AROONOSC = new ADXExcelFunctionDescriptor(container);
            mTA_Func_AROONOSC.FunctionName = "TA_AROONOSC";
            // With Aroon Up at 80 and Aroon Down at 30, the oscillator is described as 50. A
            // negative value means that Down is above Up.
            mTA_Func_AROONOSC.Description = "Aroon Oscillator: Aroon Up minus Aroon Down";
            mTA_Param_AROONOSC_HighRange = AddParameter(mTA_Func_AROONOSC, "HighRange", "High prices");
            mTA_Param_AROONOSC_LowRange = AddParameter(mTA_Func_AROONOSC, "LowRange", "Low prices");
            mTA_Param_AROONOSC_TimePeriod = AddParameter(mTA_Func_AROONOSC, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_AROONOSC);

            mTA_Func_BOP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_BOP.FunctionName = "TA_BOP";
            // With open 10, high 12, low 8 and close 11, the formula in the description gives (11
            // - 10) / (12 - 8) = 0.25.
            mTA_Func_BOP.Description = "Balance Of Power: (close - open) / (high - low)";
            // Four ranges in open, high, low, close order, the same order the price-transform and
            // pattern blocks use.
            mTA_Param_BOP_OpenRange = AddParameter(mTA_Func_BOP, "OpenRange", "Open prices");
            mTA_Param_BOP_HighRange = AddParameter(mTA_Func_BOP, "HighRange", "High prices");
            mTA_Param_BOP_LowRange = AddParameter(mTA_Func_BOP, "LowRange", "Low prices");
            mTA_Param_BOP_CloseRange = AddParameter(mTA_Func_BOP, "CloseRange", "Close prices");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_BOP);

            mTA_Func_CCI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CCI.FunctionName = "TA_CCI";
            mTA_Func_CCI.Description = "Commodity Channel Index";
            mTA_Param_CCI_HighRange = AddParameter(mTA_Func_CCI, "HighRange", "High prices");
            mTA_Param_CCI_LowRange = AddParameter(mTA_Func_CCI, "LowRange", "Low prices");
            mTA_Param_CCI_CloseRange = AddParameter(mTA_Func_CCI, "CloseRange", "Close prices");
            mTA_Param_CCI_TimePeriod = AddParameter(mTA_Func_CCI, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_CCI);

            mTA_Func_CMO = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CMO.FunctionName = "TA_CMO";
            // CMO reads one series with a default period of 14, unlike the directional indicators
            // around it, which need high, low and close.
            mTA_Func_CMO.Description = "Chande Momentum Oscillator";
            mTA_Param_CMO_InputRange = AddParameter(mTA_Func_CMO, "InputRange", "Input values");
            mTA_Param_CMO_TimePeriod = AddParameter(mTA_Func_CMO, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_CMO);

            mTA_Func_DX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_DX.FunctionName = "TA_DX";
            mTA_Func_DX.Description = "Directional Movement Index";
            mTA_Param_DX_HighRange = AddParameter(mTA_Func_DX, "HighRange", "High prices");
            mTA_Param_DX_LowRange = AddParameter(mTA_Func_DX, "LowRange", "Low prices");
            mTA_Param_DX_CloseRange = AddParameter(mTA_Func_DX, "CloseRange", "Close prices");
            mTA_Param_DX_TimePeriod = AddParameter(mTA_Func_DX, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_DX);

            mTA_Func_MACD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MACD.FunctionName = "TA_MACD";
            mTA_Func_MACD.Description = "Moving Average Convergence/Divergence: MACD, signal and histogram";
            mTA_Param_MACD_InputRange = AddParameter(mTA_Func_MACD, "InputRange", "Input values");
            mTA_Param_MACD_FastPeriod = AddParameter(mTA_Func_MACD, "FastPeriod", "Fast period (default 12)");
            mTA_Param_MACD_SlowPeriod = AddParameter(mTA_Func_MACD, "SlowPeriod", "Slow period (default 26)");
            // In the standard MACD, the signal is a 9-period average of the fast-minus-slow line
            // and the histogram is their difference. A MACD of 1.5 against a signal of 1.0 gives a
            // histogram of 0.5.
            mTA_Param_MACD_SignalPeriod = AddParameter(mTA_Func_MACD, "SignalPeriod", "Signal line period (default 9)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MACD);

            mTA_Func_MACDEXT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MACDEXT.FunctionName = "TA_MACDEXT";
            mTA_Func_MACDEXT.Description = "MACD with a chosen type of moving average for each line";
            mTA_Param_MACDEXT_InputRange = AddParameter(mTA_Func_MACDEXT, "InputRange", "Input values");
            mTA_Param_MACDEXT_FastPeriod = AddParameter(mTA_Func_MACDEXT, "FastPeriod", "Fast period (default 12)");
            // Each period is followed at once by its average type, interleaved as fast, slow,
            // signal. The order is period then type, not all periods first.
            mTA_Param_MACDEXT_FastMAType = AddParameter(mTA_Func_MACDEXT, "FastMAType", "Fast moving average type 0-8 (default 0 = simple)");
            mTA_Param_MACDEXT_SlowPeriod = AddParameter(mTA_Func_MACDEXT, "SlowPeriod", "Slow period (default 26)");
            mTA_Param_MACDEXT_SlowMAType = AddParameter(mTA_Func_MACDEXT, "SlowMAType", "Slow moving average type 0-8 (default 0 = simple)");
            mTA_Param_MACDEXT_SignalPeriod = AddParameter(mTA_Func_MACDEXT, "SignalPeriod", "Signal line period (default 9)");
            mTA_Param_MACDEXT_SignalMAType = AddParameter(mTA_Func_MACDEXT, "SignalMAType", "Signal moving average type 0-8 (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MACDEXT);

            mTA_Func_MACDFIX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MACDFIX.FunctionName = "TA_MACDFIX";
            // The 12 and 26 periods are fixed, so only the signal period appears as a parameter.
            // This descriptor therefore has two parameters where TA_MACD has four.
            mTA_Func_MACDFIX.Description = "MACD with fixed 12/26 periods";
            mTA_Param_MACDFIX_InputRange = AddParameter(mTA_Func_MACDFIX, "InputRange", "Input values");
            mTA_Param_MACDFIX_SignalPeriod = AddParameter(mTA_Func_MACDFIX, "SignalPeriod", "Signal line period (default 9)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MACDFIX);

            mTA_Func_MFI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MFI.FunctionName = "TA_MFI";
            mTA_Func_MFI.Description = "Money Flow Index";
            mTA_Param_MFI_HighRange = AddParameter(mTA_Func_MFI, "HighRange", "High prices");
            mTA_Param_MFI_LowRange = AddParameter(mTA_Func_MFI, "LowRange", "Low prices");
            mTA_Param_MFI_CloseRange = AddParameter(mTA_Func_MFI, "CloseRange", "Close prices");
            // Volume comes after the three price ranges. MFI is the only momentum function here
            // that reads volumes.
            mTA_Param_MFI_VolumeRange = AddParameter(mTA_Func_MFI, "VolumeRange", "Volumes");
            mTA_Param_MFI_TimePeriod = AddParameter(mTA_Func_MFI, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MFI);

            mTA_Func_MINUS_DI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MINUS_DI.FunctionName = "TA_MINUS_DI";
            mTA_Func_MINUS_DI.Description = "Minus Directional Indicator";
            mTA_Param_MINUS_DI_HighRange = AddParameter(mTA_Func_MINUS_DI, "HighRange", "High prices");
            mTA_Param_MINUS_DI_LowRange = AddParameter(mTA_Func_MINUS_DI, "LowRange", "Low prices");
            mTA_Param_MINUS_DI_CloseRange = AddParameter(mTA_Func_MINUS_DI, "CloseRange", "Close prices");
            mTA_Param_MINUS_DI_TimePeriod = AddParameter(mTA_Func_MINUS_DI, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MINUS_DI);

            mTA_Func_MINUS_DM = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MINUS_DM.FunctionName = "TA_MINUS_DM";
            // Directional movement needs only highs and lows, so this block and TA_PLUS_DM leave
            // out the close range that the DI functions take.
            mTA_Func_MINUS_DM.Description = "Minus Directional Movement";
            mTA_Param_MINUS_DM_HighRange = AddParameter(mTA_Func_MINUS_DM, "HighRange", "High prices");
            mTA_Param_MINUS_DM_LowRange = AddParameter(mTA_Func_MINUS_DM, "LowRange", "Low prices");
            mTA_Param_MINUS_DM_TimePeriod = AddParameter(mTA_Func_MINUS_DM, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MINUS_DM);

            mTA_Func_MOM = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MOM.FunctionName = "TA_MOM";
            // With the default period of 10, a value of 110 against 100 ten rows earlier is
            // described as 10, a difference in price units.
            mTA_Func_MOM.Description = "Momentum: value minus the value a period earlier";
            mTA_Param_MOM_InputRange = AddParameter(mTA_Func_MOM, "InputRange", "Input values");
            mTA_Param_MOM_TimePeriod = AddParameter(mTA_Func_MOM, "TimePeriod", "Number of periods (default 10)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_MOM);

            mTA_Func_PLUS_DI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_PLUS_DI.FunctionName = "TA_PLUS_DI";
            mTA_Func_PLUS_DI.Description = "Plus Directional Indicator";
            mTA_Param_PLUS_DI_HighRange = AddParameter(mTA_Func_PLUS_DI, "HighRange", "High prices");
            mTA_Param_PLUS_DI_LowRange = AddParameter(mTA_Func_PLUS_DI, "LowRange", "Low prices");
            mTA_Param_PLUS_DI_CloseRange = AddParameter(mTA_Func_PLUS_DI, "CloseRange", "Close prices");
            mTA_Param_PLUS_DI_TimePeriod = AddParameter(mTA_Func_PLUS_DI, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_PLUS_DI);

            mTA_Func_PLUS_DM = new ADXExcelFunctionDescriptor(container);
            mTA_Func_PLUS_DM.FunctionName = "TA_PLUS_DM";
            mTA_Func_PLUS_DM.Description = "Plus Directional Movement";
            mTA_Param_PLUS_DM_HighRange = AddParameter(mTA_Func_PLUS_DM, "HighRange", "High prices");
            mTA_Param_PLUS_DM_LowRange = AddParameter(mTA_Func_PLUS_DM, "LowRange", "Low prices");
            mTA_Param_PLUS_DM_TimePeriod = AddParameter(mTA_Func_PLUS_DM, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_PLUS_DM);

            mTA_Func_PPO = new ADXExcelFunctionDescriptor(container);
            mTA_Func_PPO.FunctionName = "TA_PPO";
            // With a fast average at 105 and a slow average at 100, the description gives (105 -
            // 100) / 100 in percent, which is 5.
            mTA_Func_PPO.Description = "Percentage Price Oscillator: difference of two moving averages in percent of the slow one";
            mTA_Param_PPO_InputRange = AddParameter(mTA_Func_PPO, "InputRange", "Input values");
            mTA_Param_PPO_FastPeriod = AddParameter(mTA_Func_PPO, "FastPeriod", "Fast period (default 12)");
            mTA_Param_PPO_SlowPeriod = AddParameter(mTA_Func_PPO, "SlowPeriod", "Slow period (default 26)");
            mTA_Param_PPO_MAType = AddParameter(mTA_Func_PPO, "MAType", "Moving average type 0-8 (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_PPO);

            mTA_Func_ROC = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ROC.FunctionName = "TA_ROC";
            // With 110 against 100 a period earlier, this gives ((110 / 100) - 1) × 100 = 10
            // percent.
            mTA_Func_ROC.Description = "Rate of change: ((value / earlier value) - 1) * 100";
            mTA_Param_ROC_InputRange = AddParameter(mTA_Func_ROC, "InputRange", "Input values");
            mTA_Param_ROC_TimePeriod = AddParameter(mTA_Func_ROC, "TimePeriod", "Number of periods (default 10)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ROC);

            mTA_Func_ROCP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ROCP.FunctionName = "TA_ROCP";
            // The same pair gives (110 - 100) / 100 = 0.1, a fraction not scaled by 100. That sets
            // it apart from TA_ROC's 10.
            mTA_Func_ROCP.Description = "Rate of change percentage: (value - earlier value) / earlier value";
            mTA_Param_ROCP_InputRange = AddParameter(mTA_Func_ROCP, "InputRange", "Input values");
            mTA_Param_ROCP_TimePeriod = AddParameter(mTA_Func_ROCP, "TimePeriod", "Number of periods (default 10)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ROCP);

            mTA_Func_ROCR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ROCR.FunctionName = "TA_ROCR";
            // The same pair gives 110 / 100 = 1.1, where no change reads as 1.
            mTA_Func_ROCR.Description = "Rate of change ratio: value / earlier value";
            mTA_Param_ROCR_InputRange = AddParameter(mTA_Func_ROCR, "InputRange", "Input values");
            mTA_Param_ROCR_TimePeriod = AddParameter(mTA_Func_ROCR, "TimePeriod", "Number of periods (default 10)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ROCR);

            mTA_Func_ROCR100 = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ROCR100.FunctionName = "TA_ROCR100";
            // The same pair gives 110. No change reads as 100 here, against 1 for TA_ROCR and 0
            // for TA_ROC and TA_ROCP.
            mTA_Func_ROCR100.Description = "Rate of change ratio on a 100 scale: (value / earlier value) * 100";
            mTA_Param_ROCR100_InputRange = AddParameter(mTA_Func_ROCR100, "InputRange", "Input values");
            mTA_Param_ROCR100_TimePeriod = AddParameter(mTA_Func_ROCR100, "TimePeriod", "Number of periods (default 10)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ROCR100);

            mTA_Func_RSI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_RSI.FunctionName = "TA_RSI";
            // RSI reads one series with a default period of 14. The same period parameter appears
            // again in TA_STOCHRSI.
            mTA_Func_RSI.Description = "Relative Strength Index";
            mTA_Param_RSI_InputRange = AddParameter(mTA_Func_RSI, "InputRange", "Input values");
            mTA_Param_RSI_TimePeriod = AddParameter(mTA_Func_RSI, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_RSI);

            mTA_Func_STOCH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_STOCH.FunctionName = "TA_STOCH";
            mTA_Func_STOCH.Description = "Stochastic oscillator: slow %K and slow %D";
            mTA_Param_STOCH_HighRange = AddParameter(mTA_Func_STOCH, "HighRange", "High prices");
            mTA_Param_STOCH_LowRange = AddParameter(mTA_Func_STOCH, "LowRange", "Low prices");
            mTA_Param_STOCH_CloseRange = AddParameter(mTA_Func_STOCH, "CloseRange", "Close prices");
            // After the three price ranges come five settings: the raw %K period, then the period
            // and type for smoothing %K, then the period and type for %D. Each period is followed
            // by its type.
            mTA_Param_STOCH_FastK_Period = AddParameter(mTA_Func_STOCH, "FastK_Period", "Period of fast %K (default 5)");
            mTA_Param_STOCH_SlowK_Period = AddParameter(mTA_Func_STOCH, "SlowK_Period", "Smoothing period of slow %K (default 3)");
            mTA_Param_STOCH_SlowK_MAType = AddParameter(mTA_Func_STOCH, "SlowK_MAType", "Moving average type 0-8 of slow %K (default 0 = simple)");
            mTA_Param_STOCH_SlowD_Period = AddParameter(mTA_Func_STOCH, "SlowD_Period", "Period of slow %D (default 3)");
            mTA_Param_STOCH_SlowD_MAType = AddParameter(mTA_Func_STOCH, "SlowD_MAType", "Moving average type 0-8 of slow %D (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_STOCH);

            mTA_Func_STOCHF = new ADXExcelFunctionDescriptor(container);
            mTA_Func_STOCHF.FunctionName = "TA_STOCHF";
            // The fast version skips the %K smoothing step, so it has one period-and-type pair for
            // %D, six parameters against eight for TA_STOCH.
            mTA_Func_STOCHF.Description = "Fast stochastic oscillator: fast %K and fast %D";
            mTA_Param_STOCHF_HighRange = AddParameter(mTA_Func_STOCHF, "HighRange", "High prices");
            mTA_Param_STOCHF_LowRange = AddParameter(mTA_Func_STOCHF, "LowRange", "Low prices");
            mTA_Param_STOCHF_CloseRange = AddParameter(mTA_Func_STOCHF, "CloseRange", "Close prices");
            mTA_Param_STOCHF_FastK_Period = AddParameter(mTA_Func_STOCHF, "FastK_Period", "Period of fast %K (default 5)");
            mTA_Param_STOCHF_FastD_Period = AddParameter(mTA_Func_STOCHF, "FastD_Period", "Period of fast %D (default 3)");
            mTA_Param_STOCHF_FastD_MAType = AddParameter(mTA_Func_STOCHF, "FastD_MAType", "Moving average type 0-8 of fast %D (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_STOCHF);

            mTA_Func_STOCHRSI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_STOCHRSI.FunctionName = "TA_STOCHRSI";
            mTA_Func_STOCHRSI.Description = "Stochastic of the Relative Strength Index: fast %K and fast %D";
            mTA_Param_STOCHRSI_InputRange = AddParameter(mTA_Func_STOCHRSI, "InputRange", "Input values");
            // TimePeriod here sets the RSI window, and FastK_Period and FastD_Period then apply
            // the stochastic to those RSI values. The defaults 14, 5 and 3 follow that order.
            mTA_Param_STOCHRSI_TimePeriod = AddParameter(mTA_Func_STOCHRSI, "TimePeriod", "Number of periods (default 14)");
            mTA_Param_STOCHRSI_FastK_Period = AddParameter(mTA_Func_STOCHRSI, "FastK_Period", "Period of fast %K (default 5)");
            mTA_Param_STOCHRSI_FastD_Period = AddParameter(mTA_Func_STOCHRSI, "FastD_Period", "Period of fast %D (default 3)");
            mTA_Param_STOCHRSI_FastD_MAType = AddParameter(mTA_Func_STOCHRSI, "FastD_MAType", "Moving average type 0-8 of fast %D (default 0 = simple)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_STOCHRSI);

            mTA_Func_TRIX = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TRIX.FunctionName = "TA_TRIX";
            // A triple-smoothed value moving from 200 to 201 over one row gives (201 - 200) / 200
            // × 100 = 0.5 percent.
            mTA_Func_TRIX.Description = "One-period rate of change, in percent, of a triple exponential moving average";
            mTA_Param_TRIX_InputRange = AddParameter(mTA_Func_TRIX, "InputRange", "Input values");
            mTA_Param_TRIX_TimePeriod = AddParameter(mTA_Func_TRIX, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_TRIX);

            mTA_Func_ULTOSC = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ULTOSC.FunctionName = "TA_ULTOSC";
            mTA_Func_ULTOSC.Description = "Ultimate Oscillator";
            mTA_Param_ULTOSC_HighRange = AddParameter(mTA_Func_ULTOSC, "HighRange", "High prices");
            mTA_Param_ULTOSC_LowRange = AddParameter(mTA_Func_ULTOSC, "LowRange", "Low prices");
            mTA_Param_ULTOSC_CloseRange = AddParameter(mTA_Func_ULTOSC, "CloseRange", "Close prices");
            mTA_Param_ULTOSC_TimePeriod1 = AddParameter(mTA_Func_ULTOSC, "TimePeriod1", "First (short) period (default 7)");
            mTA_Param_ULTOSC_TimePeriod2 = AddParameter(mTA_Func_ULTOSC, "TimePeriod2", "Second (middle) period (default 14)");
            // The three defaults, 7, 14 and 28, each double the one before. They are three
            // separate parameters, so nothing here keeps them in that ratio.
            mTA_Param_ULTOSC_TimePeriod3 = AddParameter(mTA_Func_ULTOSC, "TimePeriod3", "Third (long) period (default 28)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_ULTOSC);

            mTA_Func_WILLR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_WILLR.FunctionName = "TA_WILLR";
            mTA_Func_WILLR.Description = "Williams' %R";
            mTA_Param_WILLR_HighRange = AddParameter(mTA_Func_WILLR, "HighRange", "High prices");
            mTA_Param_WILLR_LowRange = AddParameter(mTA_Func_WILLR, "LowRange", "Low prices");
            mTA_Param_WILLR_CloseRange = AddParameter(mTA_Func_WILLR, "CloseRange", "Close prices");
            mTA_Param_WILLR_TimePeriod = AddParameter(mTA_Func_WILLR, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Momentum_Indicators.FunctionDescriptors.Add(mTA_Func_WILLR);

            // The accumulation/distribution line takes four ranges and no period. The usual line
            // is a running total that starts from the first row of the input.
            mTA_Func_AD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_AD.FunctionName = "TA_AD";
            mTA_Func_AD.Description = "Chaikin Accumulation/Distribution Line";
            mTA_Param_AD_HighRange = AddParameter(mTA_Func_AD, "HighRange", "High prices");
            mTA_Param_AD_LowRange = AddParameter(mTA_Func_AD, "LowRange", "Low prices");
            mTA_Param_AD_CloseRange = AddParameter(mTA_Func_AD, "CloseRange", "Close prices");
            mTA_Param_AD_VolumeRange = AddParameter(mTA_Func_AD, "VolumeRange", "Volumes");
            mTA_Category_Volume_Indicators.FunctionDescriptors.Add(mTA_Func_AD);

            mTA_Func_ADOSC = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ADOSC.FunctionName = "TA_ADOSC";
            mTA_Func_ADOSC.Description = "Chaikin Accumulation/Distribution Oscillator";
            mTA_Param_ADOSC_HighRange = AddParameter(mTA_Func_ADOSC, "HighRange", "High prices");
            mTA_Param_ADOSC_LowRange = AddParameter(mTA_Func_ADOSC, "LowRange", "Low prices");
            mTA_Param_ADOSC_CloseRange = AddParameter(mTA_Func_ADOSC, "CloseRange", "Close prices");
            mTA_Param_ADOSC_VolumeRange = AddParameter(mTA_Func_ADOSC, "VolumeRange", "Volumes");
            // The oscillator adds fast and slow periods, 3 and 10 by default, to the four ranges
            // of TA_AD. It is described as the oscillator of that same line.
            mTA_Param_ADOSC_FastPeriod = AddParameter(mTA_Func_ADOSC, "FastPeriod", "Fast period (default 3)");
            mTA_Param_ADOSC_SlowPeriod = AddParameter(mTA_Func_ADOSC, "SlowPeriod", "Slow period (default 10)");
            mTA_Category_Volume_Indicators.FunctionDescriptors.Add(mTA_Func_ADOSC);

            mTA_Func_OBV = new ADXExcelFunctionDescriptor(container);
            mTA_Func_OBV.FunctionName = "TA_OBV";
            mTA_Func_OBV.Description = "On Balance Volume";
            // The price range is named InputRange1 although no InputRange2 follows; volume comes
            // second under its own name.
            mTA_Param_OBV_InputRange1 = AddParameter(mTA_Func_OBV, "InputRange1", "Prices");
            mTA_Param_OBV_VolumeRange = AddParameter(mTA_Func_OBV, "VolumeRange", "Volumes");
            mTA_Category_Volume_Indicators.FunctionDescriptors.Add(mTA_Func_OBV);

            // Volatility functions take high, low and close. TA_ATR and TA_NATR add a period with
            // default 14, while TA_TRANGE needs none.
            mTA_Func_ATR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_ATR.FunctionName = "TA_ATR";
            mTA_Func_ATR.Description = "Average True Range";
            mTA_Param_ATR_HighRange = AddParameter(mTA_Func_ATR, "HighRange", "High prices");
            mTA_Param_ATR_LowRange = AddParameter(mTA_Func_ATR, "LowRange", "Low prices");
            mTA_Param_ATR_CloseRange = AddParameter(mTA_Func_ATR, "CloseRange", "Close prices");
            mTA_Param_ATR_TimePeriod = AddParameter(mTA_Func_ATR, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Volatility_Indicators.FunctionDescriptors.Add(mTA_Func_ATR);

            mTA_Func_NATR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_NATR.FunctionName = "TA_NATR";
            // An average true range of 2 against a close of 50 is described as 2 / 50 × 100 = 4
            // percent.
            mTA_Func_NATR.Description = "Normalized Average True Range, in percent of the close";
            mTA_Param_NATR_HighRange = AddParameter(mTA_Func_NATR, "HighRange", "High prices");
            mTA_Param_NATR_LowRange = AddParameter(mTA_Func_NATR, "LowRange", "Low prices");
            mTA_Param_NATR_CloseRange = AddParameter(mTA_Func_NATR, "CloseRange", "Close prices");
            mTA_Param_NATR_TimePeriod = AddParameter(mTA_Func_NATR, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Volatility_Indicators.FunctionDescriptors.Add(mTA_Func_NATR);

            mTA_Func_TRANGE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TRANGE.FunctionName = "TA_TRANGE";
            // True range is the largest of high minus low, high minus previous close and previous
            // close minus low, in absolute terms. High 12, low 9 and previous close 14 give max(3,
            // 2, 5) = 5.
            mTA_Func_TRANGE.Description = "True Range";
            mTA_Param_TRANGE_HighRange = AddParameter(mTA_Func_TRANGE, "HighRange", "High prices");
            mTA_Param_TRANGE_LowRange = AddParameter(mTA_Func_TRANGE, "LowRange", "Low prices");
            mTA_Param_TRANGE_CloseRange = AddParameter(mTA_Func_TRANGE, "CloseRange", "Close prices");
            mTA_Category_Volatility_Indicators.FunctionDescriptors.Add(mTA_Func_TRANGE);

            // Each cycle function takes only an input range, and the group differs only in what
            // the descriptions promise as output.
            mTA_Func_HT_DCPERIOD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_DCPERIOD.FunctionName = "TA_HT_DCPERIOD";
            mTA_Func_HT_DCPERIOD.Description = "Hilbert Transform - Dominant Cycle Period";
            mTA_Param_HT_DCPERIOD_InputRange = AddParameter(mTA_Func_HT_DCPERIOD, "InputRange", "Input values");
            mTA_Category_Cycle_Indicators.FunctionDescriptors.Add(mTA_Func_HT_DCPERIOD);

            mTA_Func_HT_DCPHASE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_DCPHASE.FunctionName = "TA_HT_DCPHASE";
            mTA_Func_HT_DCPHASE.Description = "Hilbert Transform - Dominant Cycle Phase";
            mTA_Param_HT_DCPHASE_InputRange = AddParameter(mTA_Func_HT_DCPHASE, "InputRange", "Input values");
            mTA_Category_Cycle_Indicators.FunctionDescriptors.Add(mTA_Func_HT_DCPHASE);

            mTA_Func_HT_PHASOR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_PHASOR.FunctionName = "TA_HT_PHASOR";
            // Two outputs, in-phase then quadrature, are listed in the description, in that order.
            mTA_Func_HT_PHASOR.Description = "Hilbert Transform - Phasor components: in-phase and quadrature";
            mTA_Param_HT_PHASOR_InputRange = AddParameter(mTA_Func_HT_PHASOR, "InputRange", "Input values");
            mTA_Category_Cycle_Indicators.FunctionDescriptors.Add(mTA_Func_HT_PHASOR);

            mTA_Func_HT_SINE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_SINE.FunctionName = "TA_HT_SINE";
            // The sine and lead sine come back as a pair. As in the other cycle functions, the
            // only input is the series.
            mTA_Func_HT_SINE.Description = "Hilbert Transform - SineWave: sine and lead sine";
            mTA_Param_HT_SINE_InputRange = AddParameter(mTA_Func_HT_SINE, "InputRange", "Input values");
            mTA_Category_Cycle_Indicators.FunctionDescriptors.Add(mTA_Func_HT_SINE);

            mTA_Func_HT_TRENDMODE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_HT_TRENDMODE.FunctionName = "TA_HT_TRENDMODE";
            // The output is a flag rather than a price: 1 marks trend and 0 marks cycle, per the
            // description.
            mTA_Func_HT_TRENDMODE.Description = "Hilbert Transform - Trend vs Cycle Mode (1 trend, 0 cycle)";
            mTA_Param_HT_TRENDMODE_InputRange = AddParameter(mTA_Func_HT_TRENDMODE, "InputRange", "Input values");
            mTA_Category_Cycle_Indicators.FunctionDescriptors.Add(mTA_Func_HT_TRENDMODE);

            mTA_Func_AVGPRICE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_AVGPRICE.FunctionName = "TA_AVGPRICE";
            // With open 10, high 12, low 8 and close 11: (10 + 12 + 8 + 11) / 4 = 41 / 4 = 10.25.
            mTA_Func_AVGPRICE.Description = "Average Price: (open + high + low + close) / 4";
            mTA_Param_AVGPRICE_OpenRange = AddParameter(mTA_Func_AVGPRICE, "OpenRange", "Open prices");
            mTA_Param_AVGPRICE_HighRange = AddParameter(mTA_Func_AVGPRICE, "HighRange", "High prices");
            mTA_Param_AVGPRICE_LowRange = AddParameter(mTA_Func_AVGPRICE, "LowRange", "Low prices");
            mTA_Param_AVGPRICE_CloseRange = AddParameter(mTA_Func_AVGPRICE, "CloseRange", "Close prices");
            mTA_Category_Price_Transform.FunctionDescriptors.Add(mTA_Func_AVGPRICE);

            mTA_Func_MEDPRICE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_MEDPRICE.FunctionName = "TA_MEDPRICE";
            // High 12 and low 8 give (12 + 8) / 2 = 10. Only two ranges are needed.
            mTA_Func_MEDPRICE.Description = "Median Price: (high + low) / 2";
            mTA_Param_MEDPRICE_HighRange = AddParameter(mTA_Func_MEDPRICE, "HighRange", "High prices");
            mTA_Param_MEDPRICE_LowRange = AddParameter(mTA_Func_MEDPRICE, "LowRange", "Low prices");
            mTA_Category_Price_Transform.FunctionDescriptors.Add(mTA_Func_MEDPRICE);

            mTA_Func_TYPPRICE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TYPPRICE.FunctionName = "TA_TYPPRICE";
            // High 12, low 8 and close 11 give (12 + 8 + 11) / 3 = 31 / 3 ≈ 10.333.
            mTA_Func_TYPPRICE.Description = "Typical Price: (high + low + close) / 3";
            mTA_Param_TYPPRICE_HighRange = AddParameter(mTA_Func_TYPPRICE, "HighRange", "High prices");
            mTA_Param_TYPPRICE_LowRange = AddParameter(mTA_Func_TYPPRICE, "LowRange", "Low prices");
            mTA_Param_TYPPRICE_CloseRange = AddParameter(mTA_Func_TYPPRICE, "CloseRange", "Close prices");
            mTA_Category_Price_Transform.FunctionDescriptors.Add(mTA_Func_TYPPRICE);

            mTA_Func_WCLPRICE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_WCLPRICE.FunctionName = "TA_WCLPRICE";
            // The close counts twice: high 12, low 8 and close 11 give (12 + 8 + 22) / 4 = 42 / 4
            // = 10.5.
            mTA_Func_WCLPRICE.Description = "Weighted Close Price: (high + low + 2 * close) / 4";
            mTA_Param_WCLPRICE_HighRange = AddParameter(mTA_Func_WCLPRICE, "HighRange", "High prices");
            mTA_Param_WCLPRICE_LowRange = AddParameter(mTA_Func_WCLPRICE, "LowRange", "Low prices");
            mTA_Param_WCLPRICE_CloseRange = AddParameter(mTA_Func_WCLPRICE, "CloseRange", "Close prices");
            mTA_Category_Price_Transform.FunctionDescriptors.Add(mTA_Func_WCLPRICE);

            mTA_Func_BETA = new ADXExcelFunctionDescriptor(container);
            mTA_Func_BETA.FunctionName = "TA_BETA";
            // Beta is not symmetric: the first series is measured against the second, so swapping
            // the ranges describes a different value. The default period here is 5.
            mTA_Func_BETA.Description = "Beta: how the first series moves with the second, from their price changes over the period";
            mTA_Param_BETA_InputRange1 = AddParameter(mTA_Func_BETA, "InputRange1", "First series");
            mTA_Param_BETA_InputRange2 = AddParameter(mTA_Func_BETA, "InputRange2", "Second series");
            mTA_Param_BETA_TimePeriod = AddParameter(mTA_Func_BETA, "TimePeriod", "Number of periods (default 5)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_BETA);

            mTA_Func_CORREL = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CORREL.FunctionName = "TA_CORREL";
            // Pearson's coefficient lies from -1 to 1 and is symmetric in the two ranges. The
            // default window is 30 rows.
            mTA_Func_CORREL.Description = "Pearson's correlation coefficient of the two series over the period";
            mTA_Param_CORREL_InputRange1 = AddParameter(mTA_Func_CORREL, "InputRange1", "First series");
            mTA_Param_CORREL_InputRange2 = AddParameter(mTA_Func_CORREL, "InputRange2", "Second series");
            mTA_Param_CORREL_TimePeriod = AddParameter(mTA_Func_CORREL, "TimePeriod", "Number of periods (default 30)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_CORREL);

            mTA_Func_LINEARREG = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LINEARREG.FunctionName = "TA_LINEARREG";
            // Take rows 1, 3, 5 with period 3. They lie exactly on a line of slope 2, so the
            // fitted value at the last row of the window is 5.
            mTA_Func_LINEARREG.Description = "Linear regression: the fitted value at the last row of the period";
            mTA_Param_LINEARREG_InputRange = AddParameter(mTA_Func_LINEARREG, "InputRange", "Input values");
            mTA_Param_LINEARREG_TimePeriod = AddParameter(mTA_Func_LINEARREG, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_LINEARREG);

            mTA_Func_LINEARREG_ANGLE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LINEARREG_ANGLE.FunctionName = "TA_LINEARREG_ANGLE";
            // For the same rows 1, 3, 5 the slope is 2, so the angle in degrees is atan(2) ≈
            // 63.43.
            mTA_Func_LINEARREG_ANGLE.Description = "Angle of the linear regression line, in degrees";
            mTA_Param_LINEARREG_ANGLE_InputRange = AddParameter(mTA_Func_LINEARREG_ANGLE, "InputRange", "Input values");
            mTA_Param_LINEARREG_ANGLE_TimePeriod = AddParameter(mTA_Func_LINEARREG_ANGLE, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_LINEARREG_ANGLE);

            mTA_Func_LINEARREG_INTERCEPT = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LINEARREG_INTERCEPT.FunctionName = "TA_LINEARREG_INTERCEPT";
            // The intercept depends on where the x count starts in the window, and the description
            // leaves that unstated.
            mTA_Func_LINEARREG_INTERCEPT.Description = "Intercept of the linear regression line";
            mTA_Param_LINEARREG_INTERCEPT_InputRange = AddParameter(mTA_Func_LINEARREG_INTERCEPT, "InputRange", "Input values");
            mTA_Param_LINEARREG_INTERCEPT_TimePeriod = AddParameter(mTA_Func_LINEARREG_INTERCEPT, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_LINEARREG_INTERCEPT);

            mTA_Func_LINEARREG_SLOPE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_LINEARREG_SLOPE.FunctionName = "TA_LINEARREG_SLOPE";
            // For rows 1, 3, 5 the slope is 2 per row.
            mTA_Func_LINEARREG_SLOPE.Description = "Slope of the linear regression line";
            mTA_Param_LINEARREG_SLOPE_InputRange = AddParameter(mTA_Func_LINEARREG_SLOPE, "InputRange", "Input values");
            mTA_Param_LINEARREG_SLOPE_TimePeriod = AddParameter(mTA_Func_LINEARREG_SLOPE, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_LINEARREG_SLOPE);

            mTA_Func_STDDEV = new ADXExcelFunctionDescriptor(container);
            mTA_Func_STDDEV.FunctionName = "TA_STDDEV";
            mTA_Func_STDDEV.Description = "Standard deviation over the period, times a multiplier";
            mTA_Param_STDDEV_InputRange = AddParameter(mTA_Func_STDDEV, "InputRange", "Input values");
            mTA_Param_STDDEV_TimePeriod = AddParameter(mTA_Func_STDDEV, "TimePeriod", "Number of periods (default 5)");
            // NbDev scales the deviation: a deviation of 1.5 with NbDev 2 is described as 3, and
            // the default of 1 leaves it unchanged.
            mTA_Param_STDDEV_NbDev = AddParameter(mTA_Func_STDDEV, "NbDev", "Number of deviations (default 1)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_STDDEV);

            mTA_Func_TSF = new ADXExcelFunctionDescriptor(container);
            mTA_Func_TSF.FunctionName = "TA_TSF";
            // Extending the line one row ahead, rows 1, 3, 5 with slope 2 give 7, one step past
            // TA_LINEARREG's 5.
            mTA_Func_TSF.Description = "Time Series Forecast: the linear regression line extended one row ahead";
            mTA_Param_TSF_InputRange = AddParameter(mTA_Func_TSF, "InputRange", "Input values");
            mTA_Param_TSF_TimePeriod = AddParameter(mTA_Func_TSF, "TimePeriod", "Number of periods (default 14)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_TSF);

            mTA_Func_VAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_VAR.FunctionName = "TA_VAR";
            mTA_Func_VAR.Description = "Variance over the period";
            mTA_Param_VAR_InputRange = AddParameter(mTA_Func_VAR, "InputRange", "Input values");
            mTA_Param_VAR_TimePeriod = AddParameter(mTA_Func_VAR, "TimePeriod", "Number of periods (default 5)");
            // VAR carries the same NbDev parameter as TA_STDDEV. Its description does not say how
            // NbDev enters the variance.
            mTA_Param_VAR_NbDev = AddParameter(mTA_Func_VAR, "NbDev", "Number of deviations (default 1)");
            mTA_Category_Statistic_Functions.FunctionDescriptors.Add(mTA_Func_VAR);

            // Each candlestick descriptor takes open, high, low and close in that order. Their
            // descriptions all end with the same 100, -100 and 0 code, so any change to that
            // scheme touches many strings.
            mTA_Func_CDL2CROWS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL2CROWS.FunctionName = "TA_CDL2CROWS";
            mTA_Func_CDL2CROWS.Description = "Two Crows candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL2CROWS_OpenRange = AddParameter(mTA_Func_CDL2CROWS, "OpenRange", "Open prices");
            mTA_Param_CDL2CROWS_HighRange = AddParameter(mTA_Func_CDL2CROWS, "HighRange", "High prices");
            mTA_Param_CDL2CROWS_LowRange = AddParameter(mTA_Func_CDL2CROWS, "LowRange", "Low prices");
            mTA_Param_CDL2CROWS_CloseRange = AddParameter(mTA_Func_CDL2CROWS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL2CROWS);

            mTA_Func_CDL3BLACKCROWS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3BLACKCROWS.FunctionName = "TA_CDL3BLACKCROWS";
            mTA_Func_CDL3BLACKCROWS.Description = "Three Black Crows candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3BLACKCROWS_OpenRange = AddParameter(mTA_Func_CDL3BLACKCROWS, "OpenRange", "Open prices");
            mTA_Param_CDL3BLACKCROWS_HighRange = AddParameter(mTA_Func_CDL3BLACKCROWS, "HighRange", "High prices");
            mTA_Param_CDL3BLACKCROWS_LowRange = AddParameter(mTA_Func_CDL3BLACKCROWS, "LowRange", "Low prices");
            mTA_Param_CDL3BLACKCROWS_CloseRange = AddParameter(mTA_Func_CDL3BLACKCROWS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3BLACKCROWS);

            mTA_Func_CDL3INSIDE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3INSIDE.FunctionName = "TA_CDL3INSIDE";
            // One function covers both the up and the down variant. The sign of the result tells
            // the two apart, per the description.
            mTA_Func_CDL3INSIDE.Description = "Three Inside Up/Down candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3INSIDE_OpenRange = AddParameter(mTA_Func_CDL3INSIDE, "OpenRange", "Open prices");
            mTA_Param_CDL3INSIDE_HighRange = AddParameter(mTA_Func_CDL3INSIDE, "HighRange", "High prices");
            mTA_Param_CDL3INSIDE_LowRange = AddParameter(mTA_Func_CDL3INSIDE, "LowRange", "Low prices");
            mTA_Param_CDL3INSIDE_CloseRange = AddParameter(mTA_Func_CDL3INSIDE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3INSIDE);

            mTA_Func_CDL3LINESTRIKE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3LINESTRIKE.FunctionName = "TA_CDL3LINESTRIKE";
            mTA_Func_CDL3LINESTRIKE.Description = "Three-Line Strike candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3LINESTRIKE_OpenRange = AddParameter(mTA_Func_CDL3LINESTRIKE, "OpenRange", "Open prices");
            mTA_Param_CDL3LINESTRIKE_HighRange = AddParameter(mTA_Func_CDL3LINESTRIKE, "HighRange", "High prices");
            mTA_Param_CDL3LINESTRIKE_LowRange = AddParameter(mTA_Func_CDL3LINESTRIKE, "LowRange", "Low prices");
            mTA_Param_CDL3LINESTRIKE_CloseRange = AddParameter(mTA_Func_CDL3LINESTRIKE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3LINESTRIKE);

            mTA_Func_CDL3OUTSIDE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3OUTSIDE.FunctionName = "TA_CDL3OUTSIDE";
            mTA_Func_CDL3OUTSIDE.Description = "Three Outside Up/Down candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3OUTSIDE_OpenRange = AddParameter(mTA_Func_CDL3OUTSIDE, "OpenRange", "Open prices");
            mTA_Param_CDL3OUTSIDE_HighRange = AddParameter(mTA_Func_CDL3OUTSIDE, "HighRange", "High prices");
            mTA_Param_CDL3OUTSIDE_LowRange = AddParameter(mTA_Func_CDL3OUTSIDE, "LowRange", "Low prices");
            mTA_Param_CDL3OUTSIDE_CloseRange = AddParameter(mTA_Func_CDL3OUTSIDE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3OUTSIDE);

            mTA_Func_CDL3STARSINSOUTH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3STARSINSOUTH.FunctionName = "TA_CDL3STARSINSOUTH";
            mTA_Func_CDL3STARSINSOUTH.Description = "Three Stars In The South candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3STARSINSOUTH_OpenRange = AddParameter(mTA_Func_CDL3STARSINSOUTH, "OpenRange", "Open prices");
            mTA_Param_CDL3STARSINSOUTH_HighRange = AddParameter(mTA_Func_CDL3STARSINSOUTH, "HighRange", "High prices");
            mTA_Param_CDL3STARSINSOUTH_LowRange = AddParameter(mTA_Func_CDL3STARSINSOUTH, "LowRange", "Low prices");
            mTA_Param_CDL3STARSINSOUTH_CloseRange = AddParameter(mTA_Func_CDL3STARSINSOUTH, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3STARSINSOUTH);

            mTA_Func_CDL3WHITESOLDIERS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDL3WHITESOLDIERS.FunctionName = "TA_CDL3WHITESOLDIERS";
            mTA_Func_CDL3WHITESOLDIERS.Description = "Three Advancing White Soldiers candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDL3WHITESOLDIERS_OpenRange = AddParameter(mTA_Func_CDL3WHITESOLDIERS, "OpenRange", "Open prices");
            mTA_Param_CDL3WHITESOLDIERS_HighRange = AddParameter(mTA_Func_CDL3WHITESOLDIERS, "HighRange", "High prices");
            mTA_Param_CDL3WHITESOLDIERS_LowRange = AddParameter(mTA_Func_CDL3WHITESOLDIERS, "LowRange", "Low prices");
            mTA_Param_CDL3WHITESOLDIERS_CloseRange = AddParameter(mTA_Func_CDL3WHITESOLDIERS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDL3WHITESOLDIERS);

            mTA_Func_CDLABANDONEDBABY = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLABANDONEDBABY.FunctionName = "TA_CDLABANDONEDBABY";
            mTA_Func_CDLABANDONEDBABY.Description = "Abandoned Baby candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLABANDONEDBABY_OpenRange = AddParameter(mTA_Func_CDLABANDONEDBABY, "OpenRange", "Open prices");
            mTA_Param_CDLABANDONEDBABY_HighRange = AddParameter(mTA_Func_CDLABANDONEDBABY, "HighRange", "High prices");
            mTA_Param_CDLABANDONEDBABY_LowRange = AddParameter(mTA_Func_CDLABANDONEDBABY, "LowRange", "Low prices");
            mTA_Param_CDLABANDONEDBABY_CloseRange = AddParameter(mTA_Func_CDLABANDONEDBABY, "CloseRange", "Close prices");
            // Penetration is a fraction of the earlier candle's body. With a body 10 units tall,
            // the default 0.3 means 3 units into it.
            mTA_Param_CDLABANDONEDBABY_Penetration = AddParameter(mTA_Func_CDLABANDONEDBABY, "Penetration", "Penetration into the earlier body, as a fraction (default 0.3)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLABANDONEDBABY);

            mTA_Func_CDLADVANCEBLOCK = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLADVANCEBLOCK.FunctionName = "TA_CDLADVANCEBLOCK";
            mTA_Func_CDLADVANCEBLOCK.Description = "Advance Block candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLADVANCEBLOCK_OpenRange = AddParameter(mTA_Func_CDLADVANCEBLOCK, "OpenRange", "Open prices");
            mTA_Param_CDLADVANCEBLOCK_HighRange = AddParameter(mTA_Func_CDLADVANCEBLOCK, "HighRange", "High prices");
            mTA_Param_CDLADVANCEBLOCK_LowRange = AddParameter(mTA_Func_CDLADVANCEBLOCK, "LowRange", "Low prices");
            mTA_Param_CDLADVANCEBLOCK_CloseRange = AddParameter(mTA_Func_CDLADVANCEBLOCK, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLADVANCEBLOCK);

            mTA_Func_CDLBELTHOLD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLBELTHOLD.FunctionName = "TA_CDLBELTHOLD";
            mTA_Func_CDLBELTHOLD.Description = "Belt-hold candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLBELTHOLD_OpenRange = AddParameter(mTA_Func_CDLBELTHOLD, "OpenRange", "Open prices");
            mTA_Param_CDLBELTHOLD_HighRange = AddParameter(mTA_Func_CDLBELTHOLD, "HighRange", "High prices");
            mTA_Param_CDLBELTHOLD_LowRange = AddParameter(mTA_Func_CDLBELTHOLD, "LowRange", "Low prices");
            mTA_Param_CDLBELTHOLD_CloseRange = AddParameter(mTA_Func_CDLBELTHOLD, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLBELTHOLD);

            mTA_Func_CDLBREAKAWAY = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLBREAKAWAY.FunctionName = "TA_CDLBREAKAWAY";
            mTA_Func_CDLBREAKAWAY.Description = "Breakaway candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLBREAKAWAY_OpenRange = AddParameter(mTA_Func_CDLBREAKAWAY, "OpenRange", "Open prices");
            mTA_Param_CDLBREAKAWAY_HighRange = AddParameter(mTA_Func_CDLBREAKAWAY, "HighRange", "High prices");
            mTA_Param_CDLBREAKAWAY_LowRange = AddParameter(mTA_Func_CDLBREAKAWAY, "LowRange", "Low prices");
            mTA_Param_CDLBREAKAWAY_CloseRange = AddParameter(mTA_Func_CDLBREAKAWAY, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLBREAKAWAY);

            mTA_Func_CDLCLOSINGMARUBOZU = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLCLOSINGMARUBOZU.FunctionName = "TA_CDLCLOSINGMARUBOZU";
            mTA_Func_CDLCLOSINGMARUBOZU.Description = "Closing Marubozu candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLCLOSINGMARUBOZU_OpenRange = AddParameter(mTA_Func_CDLCLOSINGMARUBOZU, "OpenRange", "Open prices");
            mTA_Param_CDLCLOSINGMARUBOZU_HighRange = AddParameter(mTA_Func_CDLCLOSINGMARUBOZU, "HighRange", "High prices");
            mTA_Param_CDLCLOSINGMARUBOZU_LowRange = AddParameter(mTA_Func_CDLCLOSINGMARUBOZU, "LowRange", "Low prices");
            mTA_Param_CDLCLOSINGMARUBOZU_CloseRange = AddParameter(mTA_Func_CDLCLOSINGMARUBOZU, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLCLOSINGMARUBOZU);

            mTA_Func_CDLCONCEALBABYSWALL = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLCONCEALBABYSWALL.FunctionName = "TA_CDLCONCEALBABYSWALL";
            mTA_Func_CDLCONCEALBABYSWALL.Description = "Concealing Baby Swallow candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLCONCEALBABYSWALL_OpenRange = AddParameter(mTA_Func_CDLCONCEALBABYSWALL, "OpenRange", "Open prices");
            mTA_Param_CDLCONCEALBABYSWALL_HighRange = AddParameter(mTA_Func_CDLCONCEALBABYSWALL, "HighRange", "High prices");
            mTA_Param_CDLCONCEALBABYSWALL_LowRange = AddParameter(mTA_Func_CDLCONCEALBABYSWALL, "LowRange", "Low prices");
            mTA_Param_CDLCONCEALBABYSWALL_CloseRange = AddParameter(mTA_Func_CDLCONCEALBABYSWALL, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLCONCEALBABYSWALL);

            mTA_Func_CDLCOUNTERATTACK = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLCOUNTERATTACK.FunctionName = "TA_CDLCOUNTERATTACK";
            mTA_Func_CDLCOUNTERATTACK.Description = "Counterattack candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLCOUNTERATTACK_OpenRange = AddParameter(mTA_Func_CDLCOUNTERATTACK, "OpenRange", "Open prices");
            mTA_Param_CDLCOUNTERATTACK_HighRange = AddParameter(mTA_Func_CDLCOUNTERATTACK, "HighRange", "High prices");
            mTA_Param_CDLCOUNTERATTACK_LowRange = AddParameter(mTA_Func_CDLCOUNTERATTACK, "LowRange", "Low prices");
            mTA_Param_CDLCOUNTERATTACK_CloseRange = AddParameter(mTA_Func_CDLCOUNTERATTACK, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLCOUNTERATTACK);

            mTA_Func_CDLDARKCLOUDCOVER = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLDARKCLOUDCOVER.FunctionName = "TA_CDLDARKCLOUDCOVER";
            mTA_Func_CDLDARKCLOUDCOVER.Description = "Dark Cloud Cover candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLDARKCLOUDCOVER_OpenRange = AddParameter(mTA_Func_CDLDARKCLOUDCOVER, "OpenRange", "Open prices");
            mTA_Param_CDLDARKCLOUDCOVER_HighRange = AddParameter(mTA_Func_CDLDARKCLOUDCOVER, "HighRange", "High prices");
            mTA_Param_CDLDARKCLOUDCOVER_LowRange = AddParameter(mTA_Func_CDLDARKCLOUDCOVER, "LowRange", "Low prices");
            mTA_Param_CDLDARKCLOUDCOVER_CloseRange = AddParameter(mTA_Func_CDLDARKCLOUDCOVER, "CloseRange", "Close prices");
            // The default of 0.5 here is higher than the 0.3 of the star patterns. With an earlier
            // body from 100 to 110, half penetration reaches 105.
            mTA_Param_CDLDARKCLOUDCOVER_Penetration = AddParameter(mTA_Func_CDLDARKCLOUDCOVER, "Penetration", "Penetration into the earlier body, as a fraction (default 0.5)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLDARKCLOUDCOVER);

            mTA_Func_CDLDOJI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLDOJI.FunctionName = "TA_CDLDOJI";
            mTA_Func_CDLDOJI.Description = "Doji candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLDOJI_OpenRange = AddParameter(mTA_Func_CDLDOJI, "OpenRange", "Open prices");
            mTA_Param_CDLDOJI_HighRange = AddParameter(mTA_Func_CDLDOJI, "HighRange", "High prices");
            mTA_Param_CDLDOJI_LowRange = AddParameter(mTA_Func_CDLDOJI, "LowRange", "Low prices");
            mTA_Param_CDLDOJI_CloseRange = AddParameter(mTA_Func_CDLDOJI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLDOJI);

            mTA_Func_CDLDOJISTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLDOJISTAR.FunctionName = "TA_CDLDOJISTAR";
            mTA_Func_CDLDOJISTAR.Description = "Doji Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLDOJISTAR_OpenRange = AddParameter(mTA_Func_CDLDOJISTAR, "OpenRange", "Open prices");
            mTA_Param_CDLDOJISTAR_HighRange = AddParameter(mTA_Func_CDLDOJISTAR, "HighRange", "High prices");
            mTA_Param_CDLDOJISTAR_LowRange = AddParameter(mTA_Func_CDLDOJISTAR, "LowRange", "Low prices");
            mTA_Param_CDLDOJISTAR_CloseRange = AddParameter(mTA_Func_CDLDOJISTAR, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLDOJISTAR);

            mTA_Func_CDLDRAGONFLYDOJI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLDRAGONFLYDOJI.FunctionName = "TA_CDLDRAGONFLYDOJI";
            mTA_Func_CDLDRAGONFLYDOJI.Description = "Dragonfly Doji candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLDRAGONFLYDOJI_OpenRange = AddParameter(mTA_Func_CDLDRAGONFLYDOJI, "OpenRange", "Open prices");
            mTA_Param_CDLDRAGONFLYDOJI_HighRange = AddParameter(mTA_Func_CDLDRAGONFLYDOJI, "HighRange", "High prices");
            mTA_Param_CDLDRAGONFLYDOJI_LowRange = AddParameter(mTA_Func_CDLDRAGONFLYDOJI, "LowRange", "Low prices");
            mTA_Param_CDLDRAGONFLYDOJI_CloseRange = AddParameter(mTA_Func_CDLDRAGONFLYDOJI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLDRAGONFLYDOJI);

            mTA_Func_CDLENGULFING = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLENGULFING.FunctionName = "TA_CDLENGULFING";
            mTA_Func_CDLENGULFING.Description = "Engulfing candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLENGULFING_OpenRange = AddParameter(mTA_Func_CDLENGULFING, "OpenRange", "Open prices");
            mTA_Param_CDLENGULFING_HighRange = AddParameter(mTA_Func_CDLENGULFING, "HighRange", "High prices");
            mTA_Param_CDLENGULFING_LowRange = AddParameter(mTA_Func_CDLENGULFING, "LowRange", "Low prices");
            mTA_Param_CDLENGULFING_CloseRange = AddParameter(mTA_Func_CDLENGULFING, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLENGULFING);

            mTA_Func_CDLEVENINGDOJISTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLEVENINGDOJISTAR.FunctionName = "TA_CDLEVENINGDOJISTAR";
            mTA_Func_CDLEVENINGDOJISTAR.Description = "Evening Doji Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLEVENINGDOJISTAR_OpenRange = AddParameter(mTA_Func_CDLEVENINGDOJISTAR, "OpenRange", "Open prices");
            mTA_Param_CDLEVENINGDOJISTAR_HighRange = AddParameter(mTA_Func_CDLEVENINGDOJISTAR, "HighRange", "High prices");
            mTA_Param_CDLEVENINGDOJISTAR_LowRange = AddParameter(mTA_Func_CDLEVENINGDOJISTAR, "LowRange", "Low prices");
            mTA_Param_CDLEVENINGDOJISTAR_CloseRange = AddParameter(mTA_Func_CDLEVENINGDOJISTAR, "CloseRange", "Close prices");
            // The evening and morning star blocks, doji or not, each add a Penetration parameter
            // with default 0.3 after the four price ranges.
            mTA_Param_CDLEVENINGDOJISTAR_Penetration = AddParameter(mTA_Func_CDLEVENINGDOJISTAR, "Penetration", "Penetration into the earlier body, as a fraction (default 0.3)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLEVENINGDOJISTAR);

            mTA_Func_CDLEVENINGSTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLEVENINGSTAR.FunctionName = "TA_CDLEVENINGSTAR";
            mTA_Func_CDLEVENINGSTAR.Description = "Evening Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLEVENINGSTAR_OpenRange = AddParameter(mTA_Func_CDLEVENINGSTAR, "OpenRange", "Open prices");
            mTA_Param_CDLEVENINGSTAR_HighRange = AddParameter(mTA_Func_CDLEVENINGSTAR, "HighRange", "High prices");
            mTA_Param_CDLEVENINGSTAR_LowRange = AddParameter(mTA_Func_CDLEVENINGSTAR, "LowRange", "Low prices");
            mTA_Param_CDLEVENINGSTAR_CloseRange = AddParameter(mTA_Func_CDLEVENINGSTAR, "CloseRange", "Close prices");
            mTA_Param_CDLEVENINGSTAR_Penetration = AddParameter(mTA_Func_CDLEVENINGSTAR, "Penetration", "Penetration into the earlier body, as a fraction (default 0.3)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLEVENINGSTAR);

            mTA_Func_CDLGAPSIDESIDEWHITE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLGAPSIDESIDEWHITE.FunctionName = "TA_CDLGAPSIDESIDEWHITE";
            mTA_Func_CDLGAPSIDESIDEWHITE.Description = "Up/Down-gap side-by-side white lines candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLGAPSIDESIDEWHITE_OpenRange = AddParameter(mTA_Func_CDLGAPSIDESIDEWHITE, "OpenRange", "Open prices");
            mTA_Param_CDLGAPSIDESIDEWHITE_HighRange = AddParameter(mTA_Func_CDLGAPSIDESIDEWHITE, "HighRange", "High prices");
            mTA_Param_CDLGAPSIDESIDEWHITE_LowRange = AddParameter(mTA_Func_CDLGAPSIDESIDEWHITE, "LowRange", "Low prices");
            mTA_Param_CDLGAPSIDESIDEWHITE_CloseRange = AddParameter(mTA_Func_CDLGAPSIDESIDEWHITE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLGAPSIDESIDEWHITE);

            mTA_Func_CDLGRAVESTONEDOJI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLGRAVESTONEDOJI.FunctionName = "TA_CDLGRAVESTONEDOJI";
            // Dragonfly and gravestone doji differ only in name and description. Their parameter
            // lists are identical, so the descriptor is the only place they are told apart.
            mTA_Func_CDLGRAVESTONEDOJI.Description = "Gravestone Doji candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLGRAVESTONEDOJI_OpenRange = AddParameter(mTA_Func_CDLGRAVESTONEDOJI, "OpenRange", "Open prices");
            mTA_Param_CDLGRAVESTONEDOJI_HighRange = AddParameter(mTA_Func_CDLGRAVESTONEDOJI, "HighRange", "High prices");
            mTA_Param_CDLGRAVESTONEDOJI_LowRange = AddParameter(mTA_Func_CDLGRAVESTONEDOJI, "LowRange", "Low prices");
            mTA_Param_CDLGRAVESTONEDOJI_CloseRange = AddParameter(mTA_Func_CDLGRAVESTONEDOJI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLGRAVESTONEDOJI);

            mTA_Func_CDLHAMMER = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHAMMER.FunctionName = "TA_CDLHAMMER";
            mTA_Func_CDLHAMMER.Description = "Hammer candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHAMMER_OpenRange = AddParameter(mTA_Func_CDLHAMMER, "OpenRange", "Open prices");
            mTA_Param_CDLHAMMER_HighRange = AddParameter(mTA_Func_CDLHAMMER, "HighRange", "High prices");
            mTA_Param_CDLHAMMER_LowRange = AddParameter(mTA_Func_CDLHAMMER, "LowRange", "Low prices");
            mTA_Param_CDLHAMMER_CloseRange = AddParameter(mTA_Func_CDLHAMMER, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHAMMER);

            mTA_Func_CDLHANGINGMAN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHANGINGMAN.FunctionName = "TA_CDLHANGINGMAN";
            // Hammer and hanging man share parameters. As with the doji pair, only the name and
            // description distinguish the two descriptors.
            mTA_Func_CDLHANGINGMAN.Description = "Hanging Man candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHANGINGMAN_OpenRange = AddParameter(mTA_Func_CDLHANGINGMAN, "OpenRange", "Open prices");
            mTA_Param_CDLHANGINGMAN_HighRange = AddParameter(mTA_Func_CDLHANGINGMAN, "HighRange", "High prices");
            mTA_Param_CDLHANGINGMAN_LowRange = AddParameter(mTA_Func_CDLHANGINGMAN, "LowRange", "Low prices");
            mTA_Param_CDLHANGINGMAN_CloseRange = AddParameter(mTA_Func_CDLHANGINGMAN, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHANGINGMAN);

            mTA_Func_CDLHARAMI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHARAMI.FunctionName = "TA_CDLHARAMI";
            mTA_Func_CDLHARAMI.Description = "Harami candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHARAMI_OpenRange = AddParameter(mTA_Func_CDLHARAMI, "OpenRange", "Open prices");
            mTA_Param_CDLHARAMI_HighRange = AddParameter(mTA_Func_CDLHARAMI, "HighRange", "High prices");
            mTA_Param_CDLHARAMI_LowRange = AddParameter(mTA_Func_CDLHARAMI, "LowRange", "Low prices");
            mTA_Param_CDLHARAMI_CloseRange = AddParameter(mTA_Func_CDLHARAMI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHARAMI);

            mTA_Func_CDLHARAMICROSS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHARAMICROSS.FunctionName = "TA_CDLHARAMICROSS";
            mTA_Func_CDLHARAMICROSS.Description = "Harami Cross candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHARAMICROSS_OpenRange = AddParameter(mTA_Func_CDLHARAMICROSS, "OpenRange", "Open prices");
            mTA_Param_CDLHARAMICROSS_HighRange = AddParameter(mTA_Func_CDLHARAMICROSS, "HighRange", "High prices");
            mTA_Param_CDLHARAMICROSS_LowRange = AddParameter(mTA_Func_CDLHARAMICROSS, "LowRange", "Low prices");
            mTA_Param_CDLHARAMICROSS_CloseRange = AddParameter(mTA_Func_CDLHARAMICROSS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHARAMICROSS);

            mTA_Func_CDLHIGHWAVE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHIGHWAVE.FunctionName = "TA_CDLHIGHWAVE";
            mTA_Func_CDLHIGHWAVE.Description = "High-Wave candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHIGHWAVE_OpenRange = AddParameter(mTA_Func_CDLHIGHWAVE, "OpenRange", "Open prices");
            mTA_Param_CDLHIGHWAVE_HighRange = AddParameter(mTA_Func_CDLHIGHWAVE, "HighRange", "High prices");
            mTA_Param_CDLHIGHWAVE_LowRange = AddParameter(mTA_Func_CDLHIGHWAVE, "LowRange", "Low prices");
            mTA_Param_CDLHIGHWAVE_CloseRange = AddParameter(mTA_Func_CDLHIGHWAVE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHIGHWAVE);

            mTA_Func_CDLHIKKAKE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHIKKAKE.FunctionName = "TA_CDLHIKKAKE";
            // These results can also be 200 or -200 for a confirmed pattern, so code reading them
            // should not assume only the values 100, -100 and 0.
            mTA_Func_CDLHIKKAKE.Description = "Hikkake candlestick pattern: 100 bullish, -100 bearish, 0 none (200/-200 when confirmed)";
            mTA_Param_CDLHIKKAKE_OpenRange = AddParameter(mTA_Func_CDLHIKKAKE, "OpenRange", "Open prices");
            mTA_Param_CDLHIKKAKE_HighRange = AddParameter(mTA_Func_CDLHIKKAKE, "HighRange", "High prices");
            mTA_Param_CDLHIKKAKE_LowRange = AddParameter(mTA_Func_CDLHIKKAKE, "LowRange", "Low prices");
            mTA_Param_CDLHIKKAKE_CloseRange = AddParameter(mTA_Func_CDLHIKKAKE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHIKKAKE);

            mTA_Func_CDLHIKKAKEMOD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHIKKAKEMOD.FunctionName = "TA_CDLHIKKAKEMOD";
            // The modified version has the same four inputs and the same wider result range of up
            // to ±200 as TA_CDLHIKKAKE.
            mTA_Func_CDLHIKKAKEMOD.Description = "Modified Hikkake candlestick pattern: 100 bullish, -100 bearish, 0 none (200/-200 when confirmed)";
            mTA_Param_CDLHIKKAKEMOD_OpenRange = AddParameter(mTA_Func_CDLHIKKAKEMOD, "OpenRange", "Open prices");
            mTA_Param_CDLHIKKAKEMOD_HighRange = AddParameter(mTA_Func_CDLHIKKAKEMOD, "HighRange", "High prices");
            mTA_Param_CDLHIKKAKEMOD_LowRange = AddParameter(mTA_Func_CDLHIKKAKEMOD, "LowRange", "Low prices");
            mTA_Param_CDLHIKKAKEMOD_CloseRange = AddParameter(mTA_Func_CDLHIKKAKEMOD, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHIKKAKEMOD);

            mTA_Func_CDLHOMINGPIGEON = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLHOMINGPIGEON.FunctionName = "TA_CDLHOMINGPIGEON";
            mTA_Func_CDLHOMINGPIGEON.Description = "Homing Pigeon candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLHOMINGPIGEON_OpenRange = AddParameter(mTA_Func_CDLHOMINGPIGEON, "OpenRange", "Open prices");
            mTA_Param_CDLHOMINGPIGEON_HighRange = AddParameter(mTA_Func_CDLHOMINGPIGEON, "HighRange", "High prices");
            mTA_Param_CDLHOMINGPIGEON_LowRange = AddParameter(mTA_Func_CDLHOMINGPIGEON, "LowRange", "Low prices");
            mTA_Param_CDLHOMINGPIGEON_CloseRange = AddParameter(mTA_Func_CDLHOMINGPIGEON, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLHOMINGPIGEON);

            mTA_Func_CDLIDENTICAL3CROWS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLIDENTICAL3CROWS.FunctionName = "TA_CDLIDENTICAL3CROWS";
            mTA_Func_CDLIDENTICAL3CROWS.Description = "Identical Three Crows candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLIDENTICAL3CROWS_OpenRange = AddParameter(mTA_Func_CDLIDENTICAL3CROWS, "OpenRange", "Open prices");
            mTA_Param_CDLIDENTICAL3CROWS_HighRange = AddParameter(mTA_Func_CDLIDENTICAL3CROWS, "HighRange", "High prices");
            mTA_Param_CDLIDENTICAL3CROWS_LowRange = AddParameter(mTA_Func_CDLIDENTICAL3CROWS, "LowRange", "Low prices");
            mTA_Param_CDLIDENTICAL3CROWS_CloseRange = AddParameter(mTA_Func_CDLIDENTICAL3CROWS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLIDENTICAL3CROWS);

            mTA_Func_CDLINNECK = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLINNECK.FunctionName = "TA_CDLINNECK";
            mTA_Func_CDLINNECK.Description = "In-Neck candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLINNECK_OpenRange = AddParameter(mTA_Func_CDLINNECK, "OpenRange", "Open prices");
            mTA_Param_CDLINNECK_HighRange = AddParameter(mTA_Func_CDLINNECK, "HighRange", "High prices");
            mTA_Param_CDLINNECK_LowRange = AddParameter(mTA_Func_CDLINNECK, "LowRange", "Low prices");
            mTA_Param_CDLINNECK_CloseRange = AddParameter(mTA_Func_CDLINNECK, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLINNECK);

            mTA_Func_CDLINVERTEDHAMMER = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLINVERTEDHAMMER.FunctionName = "TA_CDLINVERTEDHAMMER";
            mTA_Func_CDLINVERTEDHAMMER.Description = "Inverted Hammer candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLINVERTEDHAMMER_OpenRange = AddParameter(mTA_Func_CDLINVERTEDHAMMER, "OpenRange", "Open prices");
            mTA_Param_CDLINVERTEDHAMMER_HighRange = AddParameter(mTA_Func_CDLINVERTEDHAMMER, "HighRange", "High prices");
            mTA_Param_CDLINVERTEDHAMMER_LowRange = AddParameter(mTA_Func_CDLINVERTEDHAMMER, "LowRange", "Low prices");
            mTA_Param_CDLINVERTEDHAMMER_CloseRange = AddParameter(mTA_Func_CDLINVERTEDHAMMER, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLINVERTEDHAMMER);

            mTA_Func_CDLKICKING = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLKICKING.FunctionName = "TA_CDLKICKING";
            mTA_Func_CDLKICKING.Description = "Kicking candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLKICKING_OpenRange = AddParameter(mTA_Func_CDLKICKING, "OpenRange", "Open prices");
            mTA_Param_CDLKICKING_HighRange = AddParameter(mTA_Func_CDLKICKING, "HighRange", "High prices");
            mTA_Param_CDLKICKING_LowRange = AddParameter(mTA_Func_CDLKICKING, "LowRange", "Low prices");
            mTA_Param_CDLKICKING_CloseRange = AddParameter(mTA_Func_CDLKICKING, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLKICKING);

            mTA_Func_CDLKICKINGBYLENGTH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLKICKINGBYLENGTH.FunctionName = "TA_CDLKICKINGBYLENGTH";
            // This takes the same inputs as TA_CDLKICKING. The difference is only in how direction
            // is chosen, which the description says follows the longer marubozu.
            mTA_Func_CDLKICKINGBYLENGTH.Description = "Kicking candlestick pattern, its direction that of the longer marubozu: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLKICKINGBYLENGTH_OpenRange = AddParameter(mTA_Func_CDLKICKINGBYLENGTH, "OpenRange", "Open prices");
            mTA_Param_CDLKICKINGBYLENGTH_HighRange = AddParameter(mTA_Func_CDLKICKINGBYLENGTH, "HighRange", "High prices");
            mTA_Param_CDLKICKINGBYLENGTH_LowRange = AddParameter(mTA_Func_CDLKICKINGBYLENGTH, "LowRange", "Low prices");
            mTA_Param_CDLKICKINGBYLENGTH_CloseRange = AddParameter(mTA_Func_CDLKICKINGBYLENGTH, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLKICKINGBYLENGTH);

            mTA_Func_CDLLADDERBOTTOM = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLLADDERBOTTOM.FunctionName = "TA_CDLLADDERBOTTOM";
            mTA_Func_CDLLADDERBOTTOM.Description = "Ladder Bottom candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLLADDERBOTTOM_OpenRange = AddParameter(mTA_Func_CDLLADDERBOTTOM, "OpenRange", "Open prices");
            mTA_Param_CDLLADDERBOTTOM_HighRange = AddParameter(mTA_Func_CDLLADDERBOTTOM, "HighRange", "High prices");
            mTA_Param_CDLLADDERBOTTOM_LowRange = AddParameter(mTA_Func_CDLLADDERBOTTOM, "LowRange", "Low prices");
            mTA_Param_CDLLADDERBOTTOM_CloseRange = AddParameter(mTA_Func_CDLLADDERBOTTOM, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLLADDERBOTTOM);

            mTA_Func_CDLLONGLEGGEDDOJI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLLONGLEGGEDDOJI.FunctionName = "TA_CDLLONGLEGGEDDOJI";
            mTA_Func_CDLLONGLEGGEDDOJI.Description = "Long Legged Doji candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLLONGLEGGEDDOJI_OpenRange = AddParameter(mTA_Func_CDLLONGLEGGEDDOJI, "OpenRange", "Open prices");
            mTA_Param_CDLLONGLEGGEDDOJI_HighRange = AddParameter(mTA_Func_CDLLONGLEGGEDDOJI, "HighRange", "High prices");
            mTA_Param_CDLLONGLEGGEDDOJI_LowRange = AddParameter(mTA_Func_CDLLONGLEGGEDDOJI, "LowRange", "Low prices");
            mTA_Param_CDLLONGLEGGEDDOJI_CloseRange = AddParameter(mTA_Func_CDLLONGLEGGEDDOJI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLLONGLEGGEDDOJI);

            mTA_Func_CDLLONGLINE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLLONGLINE.FunctionName = "TA_CDLLONGLINE";
            mTA_Func_CDLLONGLINE.Description = "Long Line candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLLONGLINE_OpenRange = AddParameter(mTA_Func_CDLLONGLINE, "OpenRange", "Open prices");
            mTA_Param_CDLLONGLINE_HighRange = AddParameter(mTA_Func_CDLLONGLINE, "HighRange", "High prices");
            mTA_Param_CDLLONGLINE_LowRange = AddParameter(mTA_Func_CDLLONGLINE, "LowRange", "Low prices");
            mTA_Param_CDLLONGLINE_CloseRange = AddParameter(mTA_Func_CDLLONGLINE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLLONGLINE);

            mTA_Func_CDLMARUBOZU = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLMARUBOZU.FunctionName = "TA_CDLMARUBOZU";
            mTA_Func_CDLMARUBOZU.Description = "Marubozu candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLMARUBOZU_OpenRange = AddParameter(mTA_Func_CDLMARUBOZU, "OpenRange", "Open prices");
            mTA_Param_CDLMARUBOZU_HighRange = AddParameter(mTA_Func_CDLMARUBOZU, "HighRange", "High prices");
            mTA_Param_CDLMARUBOZU_LowRange = AddParameter(mTA_Func_CDLMARUBOZU, "LowRange", "Low prices");
            mTA_Param_CDLMARUBOZU_CloseRange = AddParameter(mTA_Func_CDLMARUBOZU, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLMARUBOZU);

            mTA_Func_CDLMATCHINGLOW = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLMATCHINGLOW.FunctionName = "TA_CDLMATCHINGLOW";
            mTA_Func_CDLMATCHINGLOW.Description = "Matching Low candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLMATCHINGLOW_OpenRange = AddParameter(mTA_Func_CDLMATCHINGLOW, "OpenRange", "Open prices");
            mTA_Param_CDLMATCHINGLOW_HighRange = AddParameter(mTA_Func_CDLMATCHINGLOW, "HighRange", "High prices");
            mTA_Param_CDLMATCHINGLOW_LowRange = AddParameter(mTA_Func_CDLMATCHINGLOW, "LowRange", "Low prices");
            mTA_Param_CDLMATCHINGLOW_CloseRange = AddParameter(mTA_Func_CDLMATCHINGLOW, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLMATCHINGLOW);

            mTA_Func_CDLMATHOLD = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLMATHOLD.FunctionName = "TA_CDLMATHOLD";
            mTA_Func_CDLMATHOLD.Description = "Mat Hold candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLMATHOLD_OpenRange = AddParameter(mTA_Func_CDLMATHOLD, "OpenRange", "Open prices");
            mTA_Param_CDLMATHOLD_HighRange = AddParameter(mTA_Func_CDLMATHOLD, "HighRange", "High prices");
            mTA_Param_CDLMATHOLD_LowRange = AddParameter(mTA_Func_CDLMATHOLD, "LowRange", "Low prices");
            mTA_Param_CDLMATHOLD_CloseRange = AddParameter(mTA_Func_CDLMATHOLD, "CloseRange", "Close prices");
            // Mat Hold adds a Penetration parameter with default 0.5, the same default as dark
            // cloud cover.
            mTA_Param_CDLMATHOLD_Penetration = AddParameter(mTA_Func_CDLMATHOLD, "Penetration", "Penetration into the earlier body, as a fraction (default 0.5)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLMATHOLD);

            mTA_Func_CDLMORNINGDOJISTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLMORNINGDOJISTAR.FunctionName = "TA_CDLMORNINGDOJISTAR";
            mTA_Func_CDLMORNINGDOJISTAR.Description = "Morning Doji Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLMORNINGDOJISTAR_OpenRange = AddParameter(mTA_Func_CDLMORNINGDOJISTAR, "OpenRange", "Open prices");
            mTA_Param_CDLMORNINGDOJISTAR_HighRange = AddParameter(mTA_Func_CDLMORNINGDOJISTAR, "HighRange", "High prices");
            mTA_Param_CDLMORNINGDOJISTAR_LowRange = AddParameter(mTA_Func_CDLMORNINGDOJISTAR, "LowRange", "Low prices");
            mTA_Param_CDLMORNINGDOJISTAR_CloseRange = AddParameter(mTA_Func_CDLMORNINGDOJISTAR, "CloseRange", "Close prices");
            mTA_Param_CDLMORNINGDOJISTAR_Penetration = AddParameter(mTA_Func_CDLMORNINGDOJISTAR, "Penetration", "Penetration into the earlier body, as a fraction (default 0.3)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLMORNINGDOJISTAR);

            mTA_Func_CDLMORNINGSTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLMORNINGSTAR.FunctionName = "TA_CDLMORNINGSTAR";
            mTA_Func_CDLMORNINGSTAR.Description = "Morning Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLMORNINGSTAR_OpenRange = AddParameter(mTA_Func_CDLMORNINGSTAR, "OpenRange", "Open prices");
            mTA_Param_CDLMORNINGSTAR_HighRange = AddParameter(mTA_Func_CDLMORNINGSTAR, "HighRange", "High prices");
            mTA_Param_CDLMORNINGSTAR_LowRange = AddParameter(mTA_Func_CDLMORNINGSTAR, "LowRange", "Low prices");
            mTA_Param_CDLMORNINGSTAR_CloseRange = AddParameter(mTA_Func_CDLMORNINGSTAR, "CloseRange", "Close prices");
            mTA_Param_CDLMORNINGSTAR_Penetration = AddParameter(mTA_Func_CDLMORNINGSTAR, "Penetration", "Penetration into the earlier body, as a fraction (default 0.3)");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLMORNINGSTAR);

            mTA_Func_CDLONNECK = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLONNECK.FunctionName = "TA_CDLONNECK";
            mTA_Func_CDLONNECK.Description = "On-Neck candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLONNECK_OpenRange = AddParameter(mTA_Func_CDLONNECK, "OpenRange", "Open prices");
            mTA_Param_CDLONNECK_HighRange = AddParameter(mTA_Func_CDLONNECK, "HighRange", "High prices");
            mTA_Param_CDLONNECK_LowRange = AddParameter(mTA_Func_CDLONNECK, "LowRange", "Low prices");
            mTA_Param_CDLONNECK_CloseRange = AddParameter(mTA_Func_CDLONNECK, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLONNECK);

            mTA_Func_CDLPIERCING = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLPIERCING.FunctionName = "TA_CDLPIERCING";
            mTA_Func_CDLPIERCING.Description = "Piercing candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLPIERCING_OpenRange = AddParameter(mTA_Func_CDLPIERCING, "OpenRange", "Open prices");
            mTA_Param_CDLPIERCING_HighRange = AddParameter(mTA_Func_CDLPIERCING, "HighRange", "High prices");
            mTA_Param_CDLPIERCING_LowRange = AddParameter(mTA_Func_CDLPIERCING, "LowRange", "Low prices");
            mTA_Param_CDLPIERCING_CloseRange = AddParameter(mTA_Func_CDLPIERCING, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLPIERCING);

            mTA_Func_CDLRICKSHAWMAN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLRICKSHAWMAN.FunctionName = "TA_CDLRICKSHAWMAN";
            mTA_Func_CDLRICKSHAWMAN.Description = "Rickshaw Man candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLRICKSHAWMAN_OpenRange = AddParameter(mTA_Func_CDLRICKSHAWMAN, "OpenRange", "Open prices");
            mTA_Param_CDLRICKSHAWMAN_HighRange = AddParameter(mTA_Func_CDLRICKSHAWMAN, "HighRange", "High prices");
            mTA_Param_CDLRICKSHAWMAN_LowRange = AddParameter(mTA_Func_CDLRICKSHAWMAN, "LowRange", "Low prices");
            mTA_Param_CDLRICKSHAWMAN_CloseRange = AddParameter(mTA_Func_CDLRICKSHAWMAN, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLRICKSHAWMAN);

            mTA_Func_CDLRISEFALL3METHODS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLRISEFALL3METHODS.FunctionName = "TA_CDLRISEFALL3METHODS";
            mTA_Func_CDLRISEFALL3METHODS.Description = "Rising/Falling Three Methods candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLRISEFALL3METHODS_OpenRange = AddParameter(mTA_Func_CDLRISEFALL3METHODS, "OpenRange", "Open prices");
            mTA_Param_CDLRISEFALL3METHODS_HighRange = AddParameter(mTA_Func_CDLRISEFALL3METHODS, "HighRange", "High prices");
            mTA_Param_CDLRISEFALL3METHODS_LowRange = AddParameter(mTA_Func_CDLRISEFALL3METHODS, "LowRange", "Low prices");
            mTA_Param_CDLRISEFALL3METHODS_CloseRange = AddParameter(mTA_Func_CDLRISEFALL3METHODS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLRISEFALL3METHODS);

            mTA_Func_CDLSEPARATINGLINES = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSEPARATINGLINES.FunctionName = "TA_CDLSEPARATINGLINES";
            mTA_Func_CDLSEPARATINGLINES.Description = "Separating Lines candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSEPARATINGLINES_OpenRange = AddParameter(mTA_Func_CDLSEPARATINGLINES, "OpenRange", "Open prices");
            mTA_Param_CDLSEPARATINGLINES_HighRange = AddParameter(mTA_Func_CDLSEPARATINGLINES, "HighRange", "High prices");
            mTA_Param_CDLSEPARATINGLINES_LowRange = AddParameter(mTA_Func_CDLSEPARATINGLINES, "LowRange", "Low prices");
            mTA_Param_CDLSEPARATINGLINES_CloseRange = AddParameter(mTA_Func_CDLSEPARATINGLINES, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSEPARATINGLINES);

            mTA_Func_CDLSHOOTINGSTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSHOOTINGSTAR.FunctionName = "TA_CDLSHOOTINGSTAR";
            mTA_Func_CDLSHOOTINGSTAR.Description = "Shooting Star candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSHOOTINGSTAR_OpenRange = AddParameter(mTA_Func_CDLSHOOTINGSTAR, "OpenRange", "Open prices");
            mTA_Param_CDLSHOOTINGSTAR_HighRange = AddParameter(mTA_Func_CDLSHOOTINGSTAR, "HighRange", "High prices");
            mTA_Param_CDLSHOOTINGSTAR_LowRange = AddParameter(mTA_Func_CDLSHOOTINGSTAR, "LowRange", "Low prices");
            mTA_Param_CDLSHOOTINGSTAR_CloseRange = AddParameter(mTA_Func_CDLSHOOTINGSTAR, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSHOOTINGSTAR);

            mTA_Func_CDLSHORTLINE = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSHORTLINE.FunctionName = "TA_CDLSHORTLINE";
            mTA_Func_CDLSHORTLINE.Description = "Short Line candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSHORTLINE_OpenRange = AddParameter(mTA_Func_CDLSHORTLINE, "OpenRange", "Open prices");
            mTA_Param_CDLSHORTLINE_HighRange = AddParameter(mTA_Func_CDLSHORTLINE, "HighRange", "High prices");
            mTA_Param_CDLSHORTLINE_LowRange = AddParameter(mTA_Func_CDLSHORTLINE, "LowRange", "Low prices");
            mTA_Param_CDLSHORTLINE_CloseRange = AddParameter(mTA_Func_CDLSHORTLINE, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSHORTLINE);

            mTA_Func_CDLSPINNINGTOP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSPINNINGTOP.FunctionName = "TA_CDLSPINNINGTOP";
            mTA_Func_CDLSPINNINGTOP.Description = "Spinning Top candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSPINNINGTOP_OpenRange = AddParameter(mTA_Func_CDLSPINNINGTOP, "OpenRange", "Open prices");
            mTA_Param_CDLSPINNINGTOP_HighRange = AddParameter(mTA_Func_CDLSPINNINGTOP, "HighRange", "High prices");
            mTA_Param_CDLSPINNINGTOP_LowRange = AddParameter(mTA_Func_CDLSPINNINGTOP, "LowRange", "Low prices");
            mTA_Param_CDLSPINNINGTOP_CloseRange = AddParameter(mTA_Func_CDLSPINNINGTOP, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSPINNINGTOP);

            mTA_Func_CDLSTALLEDPATTERN = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSTALLEDPATTERN.FunctionName = "TA_CDLSTALLEDPATTERN";
            mTA_Func_CDLSTALLEDPATTERN.Description = "Stalled candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSTALLEDPATTERN_OpenRange = AddParameter(mTA_Func_CDLSTALLEDPATTERN, "OpenRange", "Open prices");
            mTA_Param_CDLSTALLEDPATTERN_HighRange = AddParameter(mTA_Func_CDLSTALLEDPATTERN, "HighRange", "High prices");
            mTA_Param_CDLSTALLEDPATTERN_LowRange = AddParameter(mTA_Func_CDLSTALLEDPATTERN, "LowRange", "Low prices");
            mTA_Param_CDLSTALLEDPATTERN_CloseRange = AddParameter(mTA_Func_CDLSTALLEDPATTERN, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSTALLEDPATTERN);

            mTA_Func_CDLSTICKSANDWICH = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLSTICKSANDWICH.FunctionName = "TA_CDLSTICKSANDWICH";
            mTA_Func_CDLSTICKSANDWICH.Description = "Stick Sandwich candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLSTICKSANDWICH_OpenRange = AddParameter(mTA_Func_CDLSTICKSANDWICH, "OpenRange", "Open prices");
            mTA_Param_CDLSTICKSANDWICH_HighRange = AddParameter(mTA_Func_CDLSTICKSANDWICH, "HighRange", "High prices");
            mTA_Param_CDLSTICKSANDWICH_LowRange = AddParameter(mTA_Func_CDLSTICKSANDWICH, "LowRange", "Low prices");
            mTA_Param_CDLSTICKSANDWICH_CloseRange = AddParameter(mTA_Func_CDLSTICKSANDWICH, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLSTICKSANDWICH);

            mTA_Func_CDLTAKURI = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLTAKURI.FunctionName = "TA_CDLTAKURI";
            // The description pins the takuri down as a dragonfly doji with a very long lower
            // shadow. The inputs are the same as TA_CDLDRAGONFLYDOJI.
            mTA_Func_CDLTAKURI.Description = "Takuri candlestick pattern (dragonfly doji with a very long lower shadow): 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLTAKURI_OpenRange = AddParameter(mTA_Func_CDLTAKURI, "OpenRange", "Open prices");
            mTA_Param_CDLTAKURI_HighRange = AddParameter(mTA_Func_CDLTAKURI, "HighRange", "High prices");
            mTA_Param_CDLTAKURI_LowRange = AddParameter(mTA_Func_CDLTAKURI, "LowRange", "Low prices");
            mTA_Param_CDLTAKURI_CloseRange = AddParameter(mTA_Func_CDLTAKURI, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLTAKURI);

            mTA_Func_CDLTASUKIGAP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLTASUKIGAP.FunctionName = "TA_CDLTASUKIGAP";
            mTA_Func_CDLTASUKIGAP.Description = "Tasuki Gap candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLTASUKIGAP_OpenRange = AddParameter(mTA_Func_CDLTASUKIGAP, "OpenRange", "Open prices");
            mTA_Param_CDLTASUKIGAP_HighRange = AddParameter(mTA_Func_CDLTASUKIGAP, "HighRange", "High prices");
            mTA_Param_CDLTASUKIGAP_LowRange = AddParameter(mTA_Func_CDLTASUKIGAP, "LowRange", "Low prices");
            mTA_Param_CDLTASUKIGAP_CloseRange = AddParameter(mTA_Func_CDLTASUKIGAP, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLTASUKIGAP);

            mTA_Func_CDLTHRUSTING = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLTHRUSTING.FunctionName = "TA_CDLTHRUSTING";
            mTA_Func_CDLTHRUSTING.Description = "Thrusting candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLTHRUSTING_OpenRange = AddParameter(mTA_Func_CDLTHRUSTING, "OpenRange", "Open prices");
            mTA_Param_CDLTHRUSTING_HighRange = AddParameter(mTA_Func_CDLTHRUSTING, "HighRange", "High prices");
            mTA_Param_CDLTHRUSTING_LowRange = AddParameter(mTA_Func_CDLTHRUSTING, "LowRange", "Low prices");
            mTA_Param_CDLTHRUSTING_CloseRange = AddParameter(mTA_Func_CDLTHRUSTING, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLTHRUSTING);

            mTA_Func_CDLTRISTAR = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLTRISTAR.FunctionName = "TA_CDLTRISTAR";
            mTA_Func_CDLTRISTAR.Description = "Tristar candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLTRISTAR_OpenRange = AddParameter(mTA_Func_CDLTRISTAR, "OpenRange", "Open prices");
            mTA_Param_CDLTRISTAR_HighRange = AddParameter(mTA_Func_CDLTRISTAR, "HighRange", "High prices");
            mTA_Param_CDLTRISTAR_LowRange = AddParameter(mTA_Func_CDLTRISTAR, "LowRange", "Low prices");
            mTA_Param_CDLTRISTAR_CloseRange = AddParameter(mTA_Func_CDLTRISTAR, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLTRISTAR);

            mTA_Func_CDLUNIQUE3RIVER = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLUNIQUE3RIVER.FunctionName = "TA_CDLUNIQUE3RIVER";
            mTA_Func_CDLUNIQUE3RIVER.Description = "Unique 3 River candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLUNIQUE3RIVER_OpenRange = AddParameter(mTA_Func_CDLUNIQUE3RIVER, "OpenRange", "Open prices");
            mTA_Param_CDLUNIQUE3RIVER_HighRange = AddParameter(mTA_Func_CDLUNIQUE3RIVER, "HighRange", "High prices");
            mTA_Param_CDLUNIQUE3RIVER_LowRange = AddParameter(mTA_Func_CDLUNIQUE3RIVER, "LowRange", "Low prices");
            mTA_Param_CDLUNIQUE3RIVER_CloseRange = AddParameter(mTA_Func_CDLUNIQUE3RIVER, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLUNIQUE3RIVER);

            mTA_Func_CDLUPSIDEGAP2CROWS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLUPSIDEGAP2CROWS.FunctionName = "TA_CDLUPSIDEGAP2CROWS";
            mTA_Func_CDLUPSIDEGAP2CROWS.Description = "Upside Gap Two Crows candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLUPSIDEGAP2CROWS_OpenRange = AddParameter(mTA_Func_CDLUPSIDEGAP2CROWS, "OpenRange", "Open prices");
            mTA_Param_CDLUPSIDEGAP2CROWS_HighRange = AddParameter(mTA_Func_CDLUPSIDEGAP2CROWS, "HighRange", "High prices");
            mTA_Param_CDLUPSIDEGAP2CROWS_LowRange = AddParameter(mTA_Func_CDLUPSIDEGAP2CROWS, "LowRange", "Low prices");
            mTA_Param_CDLUPSIDEGAP2CROWS_CloseRange = AddParameter(mTA_Func_CDLUPSIDEGAP2CROWS, "CloseRange", "Close prices");
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLUPSIDEGAP2CROWS);

            mTA_Func_CDLXSIDEGAP3METHODS = new ADXExcelFunctionDescriptor(container);
            mTA_Func_CDLXSIDEGAP3METHODS.FunctionName = "TA_CDLXSIDEGAP3METHODS";
            mTA_Func_CDLXSIDEGAP3METHODS.Description = "Upside/Downside Gap Three Methods candlestick pattern: 100 bullish, -100 bearish, 0 none";
            mTA_Param_CDLXSIDEGAP3METHODS_OpenRange = AddParameter(mTA_Func_CDLXSIDEGAP3METHODS, "OpenRange", "Open prices");
            mTA_Param_CDLXSIDEGAP3METHODS_HighRange = AddParameter(mTA_Func_CDLXSIDEGAP3METHODS, "HighRange", "High prices");
            mTA_Param_CDLXSIDEGAP3METHODS_LowRange = AddParameter(mTA_Func_CDLXSIDEGAP3METHODS, "LowRange", "Low prices");
            mTA_Param_CDLXSIDEGAP3METHODS_CloseRange = AddParameter(mTA_Func_CDLXSIDEGAP3METHODS, "CloseRange", "Close prices");
            // This is the last pattern block, and after it no more descriptors go into Pattern
            // Recognition.
            mTA_Category_Pattern_Recognition.FunctionDescriptors.Add(mTA_Func_CDLXSIDEGAP3METHODS);

            mTA_Func_SKIP = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SKIP.FunctionName = "TA_SKIP";
            // For the rows 3, 0, 5, 0, 7 with the default value to skip of 0, the description
            // gives 3, 5, 7 at the top of the result.
            mTA_Func_SKIP.Description = "The values of the range other than the value to skip, packed at the top";
            mTA_Param_SKIP_InputRange = AddParameter(mTA_Func_SKIP, "InputRange", "Input values");
            // ValueToSkip is compared against the values of the range; its default of 0 is stated
            // only in this text.
            mTA_Param_SKIP_ValueToSkip = AddParameter(mTA_Func_SKIP, "ValueToSkip", "Value to leave out (default 0)");
            mTA_Category_Utilities.FunctionDescriptors.Add(mTA_Func_SKIP);

            mTA_Func_SKIPIF = new ADXExcelFunctionDescriptor(container);
            mTA_Func_SKIPIF.FunctionName = "TA_SKIPIF";
            // For a first range 1, 2, 3, 4 and a second range 0, 1, 0, 0, the description gives 1,
            // 3, 4 at the top. Only the rows where the second range is 0 are kept.
            mTA_Func_SKIPIF.Description = "The values of the first range in the rows where the second range is 0, packed at the top";
            mTA_Param_SKIPIF_InputRange1 = AddParameter(mTA_Func_SKIPIF, "InputRange1", "Values to pack");
            // The second range acts as a mask. It has to line up row for row with the first, since
            // each row's keep-or-drop decision comes from the same row of this range.
            mTA_Param_SKIPIF_InputRange2 = AddParameter(mTA_Func_SKIPIF, "InputRange2", "Keeps the row where it is 0");
            // This is the last Add of the method. Once it runs, every category holds all of its
            // descriptors and no later step changes them.
            mTA_Category_Utilities.FunctionDescriptors.Add(mTA_Func_SKIPIF);
        }

        /// <summary>
        /// Creates one parameter descriptor, names it, and attaches it to the given function before
        /// handing it back. The caller's call order therefore becomes the order of the function's
        /// parameter collection.
        /// </summary>
        private ADXExcelParameterDescriptor AddParameter(ADXExcelFunctionDescriptor function, string name, string description)
        {
            // The descriptor is built on the components member rather than on a container passed
            // in, so callers cannot choose where parameters land. Categories and functions, by
            // contrast, go to the container that AddTAPInterface fetched.
            ADXExcelParameterDescriptor parameter = new ADXExcelParameterDescriptor(components);
            // The name is stored exactly as passed. Calls for different functions reuse names such
            // as InputRange and TimePeriod, and each stays inside its own function's collection.
            parameter.ParameterName = name;
            parameter.Description = description;
            // The parameter is attached here, before the return. The caller holds a parameter that
            // already belongs to the function even if it discards the returned value.
            function.ParameterDescriptors.Add(parameter);
            // The same object that went into the collection is returned. A later change through
            // the member the caller keeps therefore affects the descriptor the function holds.
            return parameter;
        }
    }
}
