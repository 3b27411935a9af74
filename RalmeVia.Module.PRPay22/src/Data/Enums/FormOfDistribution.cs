namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// How a 480.7C distribution was paid.
    /// </summary>
    public enum FormOfDistribution
    {
        LumpSum,
        Partial,
        AnnuityOrPeriodicPayments
    }
}
