namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    /// <summary>
    /// Describes one data source; ReportBuilder copies these fields into ReportEngine.DataSource
    /// objects.
    /// </summary>
    public class ReportSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string DataSourceId { get; set; }
        public string DataMember { get; set; }
    }
}
