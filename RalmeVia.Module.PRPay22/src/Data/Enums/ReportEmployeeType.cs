namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The employee report the viewer builds (ReportsModule, PayrollsReports).
    /// </summary>
    public enum ReportEmployeeType
    {
        Payrolls,
        DeductionsReports,
        EmployeeList,
        ExemptSalaries,
        EmployeeReports
    }
}
