namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The withholding waiver a contractor holds. None means no waiver.
    /// </summary>
    public enum WaiverType
    {
        None,
        Partial,
        Total
    }
}
