// Stand-in for the spreadsheet's add-in framework (AddinExpress.MSO), which these machines lack.
// It holds the members that the add-in calls, and the few that stubs/ExcelHost uses to load the
// add-in as the spreadsheet does: Initialize raises OnInitialize, HostApplication is settable.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public class ADXXLLModule : Component
    {
        public ADXXLLModule()
        {
            CurrentInstance = this;
        }

        /// <summary>
        /// The module that the host loaded last.
        /// </summary>
        public static ADXXLLModule CurrentInstance { get; private set; }

        /// <summary>
        /// The spreadsheet's application object, set by the host.
        /// </summary>
        public object HostApplication { get; set; }

        public string AddinName { get; set; }

        public event EventHandler OnInitialize;

        /// <summary>
        /// Raised by the host on loading the add-in, before it registers the functions that the
        /// categories in GetContainer() list.
        /// </summary>
        public void Initialize()
        {
            if (OnInitialize != null)
                OnInitialize(this, EventArgs.Empty);
        }

        public virtual IContainer GetContainer()
        {
            return null;
        }

        protected static void RegisterXLLInternal(Type t)
        {
            AddinRegistry.Register(t.Assembly.Location);
        }

        protected static void UnregisterXLLInternal(Type t)
        {
            AddinRegistry.Unregister(t.Assembly.Location);
        }
    }
}
