namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whom a 480.7B statement is prepared for.
    /// </summary>
    public enum PreparedFor
    {
        Beneficiary,
        Contributor
    }
}
