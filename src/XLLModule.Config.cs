/*
 * Stores three add-in settings (calculation order and two unstable-period values on TAPCore) as
 * integers under one current-user registry key, and sets up the Add-in Express XLL module's name,
 * initialize handler, component container and COM registration hooks. LoadConfig reads the
 * settings once per process and uses a flag checked both outside and inside the settings lock.
 * SaveConfig writes the settings back. Reads create the key if it is missing, but a write is
 * skipped if the key is absent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace TALibProExcel
{
    public partial class XLLModule : AddinExpress.MSO.ADXXLLModule
    {
        public XLLModule()
        {
            InitializeComponent();
        }

        public static bool CalculationOrderTopToBottom
        {
            get
            {
                return mCalculationOrderTopToBottom;
            }
            set
            {
                mCalculationOrderTopToBottom = value;
            }
        }

        /// <summary>
        /// Returns -1 when the key can't be opened or created, or when the value is missing, so
        /// callers treat a negative result as "not stored". The int cast throws if the stored value
        /// is not a DWORD.
        /// </summary>
        private static int GetPositiveKey(string name)
        {
            RegistryKey theKey = Registry.CurrentUser.OpenSubKey("TicTacTec\\TAPExcel\\Options");

            if (theKey == null)
            {
                theKey = Registry.CurrentUser.CreateSubKey("TicTacTec\\TAPExcel\\Options");
            }
            if (theKey == null)
                return -1;

            object retValue = theKey.GetValue(name);
            theKey.Close();
            if (retValue == null)
                return -1;
            return (int)retValue;
        }

        private static void SetPositiveKey(string name, int theValue)
        {
            // The key is opened writable. If it does not exist yet, the write is skipped.
            RegistryKey theKey = Registry.CurrentUser.OpenSubKey("TicTacTec\\TAPExcel\\Options", true);
            if (theKey == null) return;
            theKey.SetValue(name, theValue);
            theKey.Close();
        }

        internal static void LoadConfig()
        {
            // The first test avoids taking the lock once loading is done. The second test, made
            // under the lock, stops a waiting thread from loading again.
            if (!mLoadConfigDone)
            {
                Locks.AcquireForSettingChanges();

                if (!mLoadConfigDone)
                {
                    try
                    {
                        int val = GetPositiveKey("CalculationOrder");
                        // Each setting is applied only if it was stored: a stored 1 gives true, a
                        // stored 0 gives false.
                        if (val >= 0)
                            CalculationOrderTopToBottom = (val != 0);
                        val = GetPositiveKey("UnstablePeriodFixedValue");
                        if (val >= 0)
                            TAPInternal.TAPCore.UnstablePeriodFixedValue = val;
                        val = GetPositiveKey("UnstablePeriodSetting");
                        if (val >= 0)
                            TAPInternal.TAPCore.UnstablePeriod = (TAPInternal.TAPCore.UnstablePeriodSetting)val;

                        // The flag is set only after all three reads succeed, so a failed load is
                        // retried on the next call.
                        mLoadConfigDone = true;
                    }
                    catch
                    {
                        // The lock is released here because the rethrow skips the normal release
                        // below.
                        Locks.ReleaseForSettingChanges();
                        throw;
                    }
                }

                Locks.ReleaseForSettingChanges();
            }
        }

        internal static void SaveConfig()
        {
            // Written as 1 or 0 so that LoadConfig's nonzero test reads it back correctly.
            SetPositiveKey("CalculationOrder", CalculationOrderTopToBottom ? 1 : 0);
            SetPositiveKey("UnstablePeriodSetting", (int)TAPInternal.TAPCore.UnstablePeriod);
            SetPositiveKey("UnstablePeriodFixedValue", TAPInternal.TAPCore.UnstablePeriodFixedValue);
        }

        private void InitializeComponent()
        {
            this.AddinName = "TALibProExcel";
            this.OnInitialize += new System.EventHandler(XLLModule_OnInitialize);
        }

        /// <summary>
        /// The container is created on first request and reused on later calls.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if ( this.components == null ) 
            {
                this.components = new System.ComponentModel.Container();
            }
			return this.components;
		}

        [ComRegisterFunction()]
        static public void RegisterXLL(Type t) 
        {
			XLLModule.RegisterXLLInternal(t);
        }

        [ComUnregisterFunction()]
        static public void UnregisterXLL(Type t) 
        {
			XLLModule.UnregisterXLLInternal(t);
        }
	}
}
