using AddinExpress.MSO;

namespace TALibProExcel
{
    public partial class XLLModule : ADXXLLModule
    {
        /// <summary>
        /// The catalogue of worksheet functions that the host registers: the categories, in the
        /// module's container.
        /// </summary>
        private void AddTAPInterface()
        {
            System.ComponentModel.IContainer container = GetContainer();
            mTA_Category_Utilities = new ADXExcelFunctionCategory(container);
            mTA_Category_Utilities.CategoryName = "Utilities";
        }
    }
}
