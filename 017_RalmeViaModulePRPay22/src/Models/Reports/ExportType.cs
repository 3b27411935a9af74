namespace RalmeVia.Module.PRPay22.Models.Reports
{
    /// <summary>
    /// The format a report renders to; its name is the format ReportBuilder passes to the renderer.
    /// </summary>
    public enum ExportType
    {
        Pdf,
        Excel
    }
}
