namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Form 944-X: whether the correction is an adjustment or a claim.
    /// </summary>
    public enum IRS944XProcessType
    {
        Adjustment,
        Claim
    }
}
