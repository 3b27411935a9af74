// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): the viewer only holds its local report.
namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer
    {
        public ReportViewer()
        {
            LocalReport = new LocalReport();
        }

        public LocalReport LocalReport { get; private set; }
    }
}
