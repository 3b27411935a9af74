namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The disability insurance carrier named on the SINOT form.
    /// </summary>
    public enum InsuranceCarrierType
    {
        Mapfre,
        TripleS,
        Integrand,
        Universal
    }
}
