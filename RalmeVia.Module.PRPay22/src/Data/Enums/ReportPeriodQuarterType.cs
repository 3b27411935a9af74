namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The quarter a report covers.
    /// </summary>
    public enum ReportPeriodQuarterType
    {
    }
}
