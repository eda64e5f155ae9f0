// Stand-in for the spreadsheet program (Excel), which these machines lack. It loads the add-in as
// the spreadsheet does (creates its module, sets itself as the host application and raises
// OnInitialize), then lists the catalogue of worksheet functions that the add-in registers, or
// evaluates one of them over the columns of a CSV file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;

namespace ExcelHost
{
    internal class Program : Excel.Application
    {
        private const string Usage = "usage: ExcelHost functions | ExcelHost calc FILE.csv TA_NAME ARG...\n" +
            "  An ARG that is a column letter (A, B, ...) passes that CSV column as a range; any other passes a number or a text.";

        private static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "functions")
            {
                Program host = new Program(new string[0]);
                host.Load();
                host.List();
                return 0;
            }
            if (args.Length >= 3 && args[0] == "calc")
            {
                Program host = new Program(args.Skip(1).ToArray());
                host.Load();
                return host.Evaluate() ? 0 : 1;
            }
            Console.Error.WriteLine(Usage);
            return 2;
        }

        private readonly string[] mFormula;
        private readonly object[][] mRows;
        private ADXXLLModule mModule;

        private Program(string[] formula)
        {
            mFormula = formula;
            if (formula.Length > 0)
                mRows = File.ReadAllLines(formula[0]).Where(line => line.Length > 0)
                    .Select(line => line.Split(',').Select(Cell).ToArray()).ToArray();
        }

        private static object Cell(string text)
        {
            double number;
            if (text.Trim().Length == 0)
                return null;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            return text;
        }

        /// <summary>
        /// Loads the add-in's module from its assembly, as the spreadsheet loads an add-in.
        /// </summary>
        private void Load()
        {
            Assembly addin = Assembly.Load("TALibProExcel");
            Type moduleType = addin.GetTypes().First(t => t.IsSubclassOf(typeof(ADXXLLModule)));
            mModule = (ADXXLLModule)Activator.CreateInstance(moduleType);
            mModule.HostApplication = this;
            mModule.Initialize();
        }

        /// <summary>
        /// The categories of worksheet functions that the add-in put in its module's container.
        /// </summary>
        private IEnumerable<ADXExcelFunctionCategory> Catalogue()
        {
            return mModule.GetContainer().Components.OfType<ADXExcelFunctionCategory>();
        }

        private void List()
        {
            foreach (ADXExcelFunctionCategory category in Catalogue())
            {
                Console.WriteLine(category.CategoryName);
                foreach (ADXExcelFunctionDescriptor function in category.FunctionDescriptors)
                {
                    Console.WriteLine("  {0}: {1}", function.FunctionName, function.Description);
                    foreach (ADXExcelParameterDescriptor parameter in function.ParameterDescriptors)
                        Console.WriteLine("    {0}: {1}", parameter.ParameterName, parameter.Description);
                }
            }
            Console.WriteLine("{0} categories, {1} functions", Catalogue().Count(), Catalogue().Sum(c => c.FunctionDescriptors.Count));
        }

        /// <summary>
        /// The spreadsheet recalculates every formula: here, the one formula of this run.
        /// </summary>
        public void CalculateFull()
        {
            Console.WriteLine("CalculateFull:");
            Evaluate();
        }

        private bool Evaluate()
        {
            MethodInfo function = FindFunction(mFormula[1]);
            if (function == null)
                return false;
            ParameterInfo[] parameters = function.GetParameters();
            string[] given = mFormula.Skip(2).ToArray();
            if (given.Length > parameters.Length)
            {
                Console.Error.WriteLine("{0} takes {1} arguments", mFormula[1], parameters.Length);
                return false;
            }
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i < given.Length)
                    arguments[i] = Argument(given[i], parameters[i].ParameterType == typeof(object[]));
                else if (parameters[i].IsOptional)
                    arguments[i] = Missing.Value;
            }
            Print(function.Invoke(null, arguments));
            return true;
        }

        /// <summary>
        /// The spreadsheet knows a function only through the catalogue (its name ignoring case), then
        /// calls the container's method of the catalogued name.
        /// </summary>
        private MethodInfo FindFunction(string name)
        {
            ADXExcelFunctionDescriptor descriptor = Catalogue().SelectMany(c => c.FunctionDescriptors)
                .FirstOrDefault(f => string.Equals(f.FunctionName, name, StringComparison.OrdinalIgnoreCase));
            if (descriptor == null)
            {
                Console.Error.WriteLine("{0} is not in the add-in's catalogue of worksheet functions", name);
                return null;
            }
            Type container = mModule.GetType().GetNestedType("XLLContainer", BindingFlags.NonPublic);
            MethodInfo function = container.GetMethod(descriptor.FunctionName, BindingFlags.Public | BindingFlags.Static);
            if (function == null)
                Console.Error.WriteLine("{0} is catalogued but the add-in has no such worksheet function", descriptor.FunctionName);
            return function;
        }

        /// <summary>
        /// A column letter where a range is expected gives that column's cells, header included.
        /// </summary>
        private object Argument(string text, bool range)
        {
            if (range && text.Length == 1 && char.IsLetter(text[0]))
            {
                int column = char.ToUpperInvariant(text[0]) - 'A';
                return mRows.Select(row => column < row.Length ? row[column] : null).ToArray();
            }
            return Cell(text);
        }

        private void Print(object result)
        {
            object[,] cells = result as object[,];
            if (cells == null)
            {
                Console.WriteLine(Text(result));
                return;
            }
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                var line = (i < mRows.Length ? mRows[i] : new object[0]).Select(Text)
                    .Concat(Enumerable.Range(0, cells.GetLength(1)).Select(j => Text(cells[i, j])));
                Console.WriteLine(string.Join("\t", line));
            }
        }

        private static string Text(object cell)
        {
            if (cell is ADXExcelError)
                return (int)cell == 2042 ? "#N/A" : "#VALUE!";
            if (cell is double)
                return ((double)cell).ToString("G10", CultureInfo.InvariantCulture);
            return Convert.ToString(cell, CultureInfo.InvariantCulture);
        }
    }
}
