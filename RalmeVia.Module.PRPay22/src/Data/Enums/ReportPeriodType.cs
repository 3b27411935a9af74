namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The period a report covers; the annual summary, or the dates given (DateFrom, DateTo).
    /// </summary>
    public enum ReportPeriodType
    {
        Dates,
        AnnualSummary
    }
}
