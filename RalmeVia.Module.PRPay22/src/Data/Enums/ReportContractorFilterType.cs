namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Which contractors a report takes: all, the active ones or the inactive ones.
    /// </summary>
    public enum ReportContractorFilterType
    {
        All,
        Active,
        Inactive
    }
}
