namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The data a report viewer request selects: employees (payroll reports) or contractors (payment reports).
    /// </summary>
    public enum ReportType
    {
        Employees,
        Contractors
    }
}
