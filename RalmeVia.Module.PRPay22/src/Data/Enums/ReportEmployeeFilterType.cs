namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Which employees a report takes: all, the active ones or the inactive ones.
    /// </summary>
    public enum ReportEmployeeFilterType
    {
        All,
        Active,
        Inactive
    }
}
