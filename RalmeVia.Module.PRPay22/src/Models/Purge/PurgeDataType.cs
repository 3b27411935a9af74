namespace RalmeVia.Module.PRPay22.Models.Purge
{
    /// <summary>
    /// What a purge request deletes for the chosen companies.
    /// </summary>
    public enum PurgeDataType
    {
        Employees,
        Contractors,
        Payroll,
        Payments
    }
}
