namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// How informative return lists are sorted: by the contractor's name, by SSN, by control
    /// (serial) number, or with the deleted forms grouped by document type.
    /// </summary>
    public enum InformativeSortOptions
    {
        Name,
        SSN,
        SerialNumber,
        Deleted
    }
}
