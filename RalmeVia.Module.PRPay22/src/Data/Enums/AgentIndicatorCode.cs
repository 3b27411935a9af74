namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The agent indicator code of the W-2 e-file RE record. The codes the IRS defines are 1 to 3; a company that is no agent keeps 0, which has no member and so reads "0".
    /// </summary>
    public enum AgentIndicatorCode
    {
    }
}
