namespace RalmeVia.Module.PRPay22.Models.Reports
{
    /// <summary>
    /// The file a report renders to. Its name is the format ReportBuilder takes ("Pdf" gives PDF,
    /// anything else Excel).
    /// </summary>
    public enum ExportType
    {
        Pdf,
        Excel
    }
}
