/*
 * Tests the add-in's option, licence and registration code directly, without showing a dialog.
 * Option values go through SaveConfig and LoadConfig, and a key goes through
 * RegistrationForm.SaveLicenseKey and the private UpdateLicenseState, which is reached by
 * reflection. The three forms are only constructed, and RegisterXLL and UnregisterXLL are checked
 * against AddinRegistry and the current user's options key. Tests that change Registration statics
 * or the registry record them first and put them back in a finally block. The Settings collection
 * keeps xUnit from running this class in parallel with the other classes in that collection.
 */
using System;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;
using Microsoft.Win32;
using TAPInternal;
using Xunit;

namespace TALibProExcel.Tests
{
    /// <summary>
    /// The options dialog's settings, the licence prompt and the add-in's registration, through the
    /// add-in's own code and without showing a dialog.
    /// </summary>
    [Collection("Settings")]
    public class DialogTests
    {
        /// <summary>
        /// Looks up a private static field by name. It returns null when there is no such field,
        /// and then the later GetValue or SetValue throws.
        /// </summary>
        private static FieldInfo Static(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        [Fact]
        public void OptionsAreSavedAndReadBack()
        {
            Sheet.WithOptions(() =>
            {
                // These values differ from the overwrites that follow, so each assertion can pass
                // only if LoadConfig brings back what SaveConfig stored.
                XLLModule.CalculationOrderTopToBottom = false;
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Fixed;
                TAPCore.UnstablePeriodFixedValue = 7;
                XLLModule.SaveConfig();

                // Overwrite every saved value before loading, so no value can pass by simply
                // staying in its static.
                XLLModule.CalculationOrderTopToBottom = true;
                TAPCore.UnstablePeriod = TAPCore.UnstablePeriodSetting.Disabled;
                TAPCore.UnstablePeriodFixedValue = 100;
                XLLModule.LoadConfig();
                Assert.False(XLLModule.CalculationOrderTopToBottom);
                Assert.Equal(TAPCore.UnstablePeriodSetting.Fixed, TAPCore.UnstablePeriod);
                Assert.Equal(7, TAPCore.UnstablePeriodFixedValue);
            });
        }

        [Fact]
        public void TheLicenceCheckRefusesAKeyAndSavesNothing()
        {
            // Snapshot of the Registration statics that the licence check may change, indexed like
            // names so state[i] belongs to names[i].
            string[] names = { "mLicensed", "mTrialState", "mAllowRegistration", "mLicensedTo", "mState" };
            object[] state = names.Select(n => Static(typeof(Registration), n).GetValue(null)).ToArray();
            // The stored key before the call, so the test can show that a refused key leaves it
            // unchanged.
            string savedKey = RegistrationSettings.Load().LicenseKey;
            try
            {
                // SaveLicenseKey must return false for this text.
                Assert.False(RegistrationForm.SaveLicenseKey("Some Name\r\nABCD-1234-EFGH-5678\r\n"));
                Assert.Equal(savedKey, RegistrationSettings.Load().LicenseKey);
                // UpdateLicenseState is private, so it is invoked by reflection to re-evaluate the
                // flags after the refused key, before mLicensed and LimitInput are checked.
                typeof(Registration).GetMethod("UpdateLicenseState", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.False((bool)Static(typeof(Registration), "mLicensed").GetValue(null));
                Assert.False(Registration.LimitInput());
            }
            finally
            {
                // Writes each captured value back to its field, so later tests see the licence
                // state they started with.
                for (int i = 0; i < names.Length; i++)
                    Static(typeof(Registration), names[i]).SetValue(null, state[i]);
            }
        }

        [Fact]
        public void TheDialogsFindTheirResources()
        {
            // Each form is constructed only to read its Icon; the using blocks dispose all three.
            using (TALibForm options = new TALibForm())
            using (RegistrationForm prompt = new RegistrationForm("message", 0))
            using (RegistrationEnterKey entry = new RegistrationEnterKey())
                Assert.All(new[] { options.Icon, prompt.Icon, entry.Icon }, Assert.NotNull);
            Assert.NotNull(Properties.Resources.AboutLogo);
        }

        [Fact]
        public void RegistrationRecordsTheAddinAndUnregistrationRemovesIt()
        {
            // Location of the add-in's own assembly; the options key must hold it wrapped in
            // quotes.
            string path = typeof(XLLModule).Assembly.Location;
            // Captures whether the add-in was registered and whether the options key existed, so
            // the finally block can restore both.
            bool wasRegistered = AddinRegistry.Find(path) != null;
            bool hadKey = Registry.CurrentUser.OpenSubKey(AddinRegistry.OptionsKey) != null;
            try
            {
                // Unregister first so the test starts from a known state, whatever was installed
                // before.
                XLLModule.UnregisterXLL(typeof(XLLModule));
                Assert.Null(AddinRegistry.Find(path));
                XLLModule.RegisterXLL(typeof(XLLModule));
                string name = AddinRegistry.Find(path);
                // The value name that registration records begins with OPEN.
                Assert.StartsWith("OPEN", name);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinRegistry.OptionsKey))
                    Assert.Equal("\"" + path + "\"", key.GetValue(name));
                XLLModule.UnregisterXLL(typeof(XLLModule));
                Assert.Null(AddinRegistry.Find(path));
            }
            finally
            {
                // Puts the registration back to what it was before the test.
                if (wasRegistered)
                    XLLModule.RegisterXLL(typeof(XLLModule));
                else
                    XLLModule.UnregisterXLL(typeof(XLLModule));
                // Deletes the options key only if this test created it; with false,
                // DeleteSubKeyTree does not throw when the key is already gone.
                if (!hadKey)
                    Registry.CurrentUser.DeleteSubKeyTree(AddinRegistry.OptionsKey, false);
            }
        }
    }
}
