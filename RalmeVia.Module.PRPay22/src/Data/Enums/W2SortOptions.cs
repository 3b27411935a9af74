namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// How W-2 lists are sorted.
    /// </summary>
    public enum W2SortOptions
    {
        Name,
        SerialNumber,
        SSN,
        EmployeeNumber,
        LocationAndLastName,
        LocationAndSSN,
        LocationAndEmployeeNumber
    }
}
