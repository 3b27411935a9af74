namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Form 940 lines 9 and 10: whether all, some or none of the wages were excluded from state unemployment tax.
    /// </summary>
    public enum WagesExcludedFromStateUnempTax
    {
        None,
        All,
        Some
    }
}
