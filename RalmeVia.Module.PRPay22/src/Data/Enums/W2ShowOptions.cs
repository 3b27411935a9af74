namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Which W-2 forms a list shows: all of them, the printed ones or those not printed yet.
    /// </summary>
    public enum W2ShowOptions
    {
        All,
        NotPrinted,
        Printed
    }
}
