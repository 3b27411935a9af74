namespace RalmeVia.Module.PRPay22.Export
{
    /// <summary>
    /// The text files the exporter writes; the export route parses it by name from the query.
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
