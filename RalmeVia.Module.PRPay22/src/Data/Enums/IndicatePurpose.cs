namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whether a 480.7B/480.7C account is reported for its contributions, its distributions or both.
    /// </summary>
    public enum IndicatePurpose
    {
        Contributions,
        Distributions,
        Both
    }
}
