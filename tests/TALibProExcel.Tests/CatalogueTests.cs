using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;
using Microsoft.Win32;
using TAPInternal;
using Xunit;

namespace TALibProExcel.Tests
{
    /// <summary>
    /// Initializing a module reads the saved options, so these tests share the Settings collection.
    /// </summary>
    [Collection("Settings")]
    public class CatalogueTests
    {
        [Fact]
        public void EveryWorksheetFunctionIsInOneCategoryWithItsParameters()
        {
            XLLModule module = new XLLModule();
            module.Initialize();
            List<ADXExcelFunctionCategory> categories = module.GetContainer().Components.OfType<ADXExcelFunctionCategory>().ToList();
            List<ADXExcelFunctionDescriptor> functions = categories.SelectMany(c => c.FunctionDescriptors).ToList();
            MethodInfo[] methods = typeof(XLLModule.XLLContainer).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name.StartsWith("TA_")).ToArray();

            Assert.Equal(new[] { "Math Operators", "Math Transform", "Overlap Studies", "Momentum Indicators", "Volume Indicators",
                "Volatility Indicators", "Cycle Indicators", "Price Transform", "Statistic Functions", "Pattern Recognition", "Utilities" },
                categories.Select(c => c.CategoryName));
            Assert.Equal(162, functions.Count);
            Assert.Equal(162, methods.Length);
            foreach (MethodInfo method in methods)
            {
                ADXExcelFunctionDescriptor function = Assert.Single(functions, f => f.FunctionName == method.Name);
                Assert.False(string.IsNullOrEmpty(function.Description));
                Assert.All(function.ParameterDescriptors, p => Assert.False(string.IsNullOrEmpty(p.Description)));
                // TA_VERSION's argument is ignored and has no parameter field.
                if (method.Name != "TA_VERSION")
                    Assert.Equal(method.GetParameters().Select(p => p.Name), function.ParameterDescriptors.Select(p => p.ParameterName));
            }
        }

        [Fact]
        public void SavedCalculationOrderIsAppliedAtInitialization()
        {
            FieldInfo loaded = typeof(XLLModule).GetField("mLoadConfigDone", BindingFlags.NonPublic | BindingFlags.Static);
            RegistryKey key = Registry.CurrentUser.CreateSubKey("TicTacTec\\TAPExcel\\Options");
            object saved = key.GetValue("CalculationOrder");
            bool wasLoaded = (bool)loaded.GetValue(null), topToBottom = XLLModule.CalculationOrderTopToBottom;
            TAPCore.UnstablePeriodSetting unstable = TAPCore.UnstablePeriod;
            int unstableValue = TAPCore.UnstablePeriodFixedValue;
            try
            {
                key.SetValue("CalculationOrder", 0);
                loaded.SetValue(null, false);
                XLLModule.CalculationOrderTopToBottom = true;
                new XLLModule().Initialize();
                Assert.False(XLLModule.CalculationOrderTopToBottom);
            }
            finally
            {
                if (saved == null)
                    key.DeleteValue("CalculationOrder", false);
                else
                    key.SetValue("CalculationOrder", saved);
                key.Close();
                loaded.SetValue(null, wasLoaded);
                XLLModule.CalculationOrderTopToBottom = topToBottom;
                TAPCore.UnstablePeriod = unstable;
                TAPCore.UnstablePeriodFixedValue = unstableValue;
            }
        }
    }
}
