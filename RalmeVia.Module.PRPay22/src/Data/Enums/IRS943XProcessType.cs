namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Form 943-X: whether the correction is an adjustment or a claim.
    /// </summary>
    public enum IRS943XProcessType
    {
        Adjustment,
        Claim
    }
}
