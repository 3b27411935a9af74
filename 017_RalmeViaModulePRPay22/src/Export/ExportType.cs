namespace RalmeVia.Module.PRPay22.Export
{
    /// <summary>
    /// What TextExporter writes: the list exports (companies, employees, contractors, payrolls and
    /// the 480.x payments of a company set) and the state files built from one return's id.
    /// </summary>
    public enum ExportType
    {
        Company,
        Employee,
        Contractor,
        Payroll,
        Payment6A,
        Payment6B,
        Payment6C,
        Payment6D,
        Payment6G,
        Payment6SP,
        Payment7,
        Payment7A,
        Payment7B,
        Payment7C,
        Payment7D,
        Payment7E,
        Payment7F,
        Payment7G,
        UnemploymentAndDisability,
        ChauffeursInsurance
    }
}
