namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The kind of client a 480.7F service provider reports.
    /// </summary>
    public enum TypeOfClient
    {
        Business,
        Residential
    }
}
