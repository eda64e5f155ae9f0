// Stand-in for the add-in framework's worksheet-function catalogue and error values
// (AddinExpress.MSO): the categories, function and parameter descriptors that the host reads to
// register the add-in's functions, and the error values that functions return in cells.
using System.Collections.Generic;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public class ADXExcelFunctionCategory : Component
    {
        public ADXExcelFunctionCategory(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public string CategoryName { get; set; }

        public List<ADXExcelFunctionDescriptor> FunctionDescriptors { get; } = new List<ADXExcelFunctionDescriptor>();
    }

    public class ADXExcelFunctionDescriptor : Component
    {
        public ADXExcelFunctionDescriptor(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public string FunctionName { get; set; }

        public string Description { get; set; }

        public bool IsVolatile { get; set; }

        public List<ADXExcelParameterDescriptor> ParameterDescriptors { get; } = new List<ADXExcelParameterDescriptor>();
    }

    public class ADXExcelParameterDescriptor : Component
    {
        public ADXExcelParameterDescriptor(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public string ParameterName { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Error values in the spreadsheet's own codes: #N/A is 2042, #VALUE! is 2015.
    /// </summary>
    public enum ADXExcelError
    {
        xlErrNA = 2042,
        xlErrValue = 2015,
    }
}
