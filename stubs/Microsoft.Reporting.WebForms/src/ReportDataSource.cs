// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): a named data source whose Value is an IEnumerable or a DataTable.
namespace Microsoft.Reporting.WebForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public string DataSourceId { get; set; }

        public string DataMember { get; set; }
    }
}
