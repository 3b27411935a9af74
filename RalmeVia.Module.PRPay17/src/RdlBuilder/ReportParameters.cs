namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    /// <summary>
    /// Carries languageId, sortby and maskSSN as report parameters, named by property.
    /// </summary>
    public class ReportParameters
    {
        public int languageId { get; set; }
        public int sortby { get; set; }
        public bool maskSSN { get; set; }
    }
}
