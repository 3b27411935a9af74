namespace RalmeVia.Module.PRPay22.Import
{
    /// <summary>
    /// The kind of records a text import file holds; the import route parses it by name from the form.
    /// </summary>
    public enum TextImportType
    {
        Company,
        Employee,
        Payroll,
        Contractor,
        I480_6A,
        I480_6AB,
        I480_6B,
        I480_6C,
        I480_6D,
        I480_6G,
        I480_6SP,
        I480_7,
        I480_7A,
        I480_7B,
        I480_7C,
        I480_7D,
        I480_7E,
        I480_7F,
        I480_7G
    }
}
