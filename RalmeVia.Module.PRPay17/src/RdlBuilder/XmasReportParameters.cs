namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    /// <summary>
    /// Carries maskSSN and reportType as report parameters, named by property.
    /// </summary>
    public class XmasReportParameters
    {
        public bool maskSSN { get; set; }
        public int reportType { get; set; }
    }
}
