namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Form 941-X: whether the correction is an adjustment or a claim.
    /// </summary>
    public enum IRS941XProcessType
    {
        Adjustment,
        Claim
    }
}
