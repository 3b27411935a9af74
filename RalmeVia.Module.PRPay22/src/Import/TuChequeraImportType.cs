namespace RalmeVia.Module.PRPay22.Import
{
    /// <summary>
    /// The kind of records a TuChequera file holds; the import route parses it by name from the form.
    /// </summary>
    public enum TuChequeraImportType
    {
        Payroll,
        I480_6AB
    }
}
