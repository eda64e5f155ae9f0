// Stand-in for the spreadsheet's application object model (namespace Excel): only the member
// that the add-in calls. stubs/ExcelHost implements Application.
namespace Excel
{
    public interface _Application
    {
        void CalculateFull();
    }

    public interface Application : _Application
    {
    }
}
