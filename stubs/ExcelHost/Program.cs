// Stand-in for the spreadsheet program (Excel), which these machines lack. It loads the add-in as
// the spreadsheet does (creates its module, sets itself as the host application and raises
// OnInitialize), then lists the catalogue of worksheet functions that the add-in registers, or
// evaluates one of them over the columns of a CSV file, or opens the add-in's options dialog; it
// also registers or unregisters the add-in as its installer does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;
using Microsoft.Win32;

namespace ExcelHost
{
    internal class Program : Excel.Application
    {
        private const string Usage = "usage: ExcelHost functions | ExcelHost calc FILE.csv TA_NAME ARG...\n" +
            "       ExcelHost options [FILE.csv TA_NAME ARG...] | ExcelHost register | ExcelHost unregister\n" +
            "  An ARG that is a column letter (A, B, ...) passes that CSV column as a range; any other passes a number or a text.\n" +
            "  options opens the add-in's options dialog, after printing the formula if one is given.\n" +
            "  register and unregister call the add-in's registration entry points and print what the spreadsheet finds.";

        [STAThread]
        private static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            if (args.Length == 1 && command == "functions")
            {
                Program host = new Program(new string[0]);
                host.Load();
                host.List();
                return 0;
            }
            if (command == "calc" && args.Length >= 3 || command == "options" && args.Length != 2)
            {
                Program host = new Program(args.Skip(1).ToArray());
                host.Load();
                if (args.Length > 1 && !host.Evaluate())
                    return 1;
                if (command == "options")
                    AddinType("TALibProExcel.TALibForm").GetMethod("ShowDialogExcel", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                return 0;
            }
            if (args.Length == 1 && (command == "register" || command == "unregister"))
            {
                Type moduleType = AddinType(null);
                moduleType.GetMethod(command == "register" ? "RegisterXLL" : "UnregisterXLL").Invoke(null, new object[] { moduleType });
                PrintRegistered();
                return 0;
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
            mModule = (ADXXLLModule)Activator.CreateInstance(AddinType(null));
            mModule.HostApplication = this;
            mModule.Initialize();
        }

        /// <summary>
        /// The add-in's type of that name, or its module for null.
        /// </summary>
        private static Type AddinType(string name)
        {
            Assembly addin = Assembly.Load("TALibProExcel");
            return name != null ? addin.GetType(name, true) : addin.GetTypes().First(t => t.IsSubclassOf(typeof(ADXXLLModule)));
        }

        /// <summary>
        /// The add-in files that the spreadsheet opens at start.
        /// </summary>
        private static void PrintRegistered()
        {
            Console.WriteLine("HKCU\\{0}:", AddinRegistry.OptionsKey);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinRegistry.OptionsKey))
                foreach (string name in key == null ? new string[0] : key.GetValueNames())
                    if (name.StartsWith("OPEN"))
                        Console.WriteLine("  {0} = {1}", name, key.GetValue(name));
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
            if (mFormula.Length > 0)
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
                return (ADXExcelError)cell == ADXExcelError.xlErrNA ? "#N/A" : "#VALUE!";
            if (cell is double)
                return ((double)cell).ToString("G10", CultureInfo.InvariantCulture);
            return Convert.ToString(cell, CultureInfo.InvariantCulture);
        }
    }
}
