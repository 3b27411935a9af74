namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Which informative returns a list shows: all of them, those with an e-file confirmation
    /// number (Printed) or those without one yet (NotPrinted).
    /// </summary>
    public enum InformativeShowOptions
    {
        All,
        NotPrinted,
        Printed
    }
}
