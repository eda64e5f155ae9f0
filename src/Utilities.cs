using System;

namespace TALibProExcel
{
    /// <summary>
    /// Reads the worksheet functions' arguments: the optional scalar settings and the extent of
    /// the numeric rows in their input ranges.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// An omitted argument gives defaultValue; a number, or text that reads as one, gives
        /// that number truncated. Anything else returns false.
        /// </summary>
        internal static bool ConvertParamToInt(object arg, int defaultValue, out int value)
        {
            double number;
            bool converted = ConvertParamToDouble(arg, defaultValue, out number);
            value = converted ? (int)number : defaultValue;
            return converted;
        }

        internal static bool ConvertParamToDouble(object arg, double defaultValue, out double value)
        {
            value = defaultValue;
            if (arg == null || arg is System.Reflection.Missing || (arg is string && ((string)arg).Trim().Length == 0))
                return true;
            if (arg is string)
                return double.TryParse((string)arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out value);
            if (!IsNumber(arg))
                return false;
            value = Convert.ToDouble(arg);
            return true;
        }

        /// <summary>
        /// As ConvertParamToInt, and false for a type outside 0 (SMA) to 8 (T3).
        /// </summary>
        internal static bool ConvertMATypeToInt(object arg, int defaultValue, out int value)
        {
            return ConvertParamToInt(arg, defaultValue, out value) && value >= 0 && value <= 8;
        }

        private static bool IsNumber(object cell)
        {
            return cell is double || cell is int || cell is float || cell is decimal || cell is long || cell is short;
        }

        /// <summary>
        /// Finds the rows to compute: startIdx is the first row where every range holds a number,
        /// endIdx the last row of the unbroken run of such rows from there. firstOutRow is the
        /// row of the first value, startIdx + lookback, or rowCount when the run is shorter than
        /// that. Returns false when the ranges are missing, differ in length or hold no such row.
        /// </summary>
        internal static bool CalculateIO(int rangeCount, int lookback, out int startIdx, out int rowCount, out int endIdx, out int firstOutRow, params object[][] ranges)
        {
            startIdx = rowCount = endIdx = firstOutRow = 0;
            if (ranges == null || ranges.Length != rangeCount || lookback < 0)
                return false;
            foreach (object[] range in ranges)
                if (range == null || range.Length == 0 || range.Length != ranges[0].Length)
                    return false;
            rowCount = ranges[0].Length;
            Func<int, bool> numeric = row => Array.TrueForAll(ranges, range => IsNumber(range[row]));
            while (startIdx < rowCount && !numeric(startIdx))
                startIdx++;
            if (startIdx == rowCount)
                return false;
            endIdx = startIdx;
            while (endIdx + 1 < rowCount && numeric(endIdx + 1))
                endIdx++;
            firstOutRow = startIdx + lookback <= endIdx ? startIdx + lookback : rowCount;
            return true;
        }
    }
}
