namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Whether a return preparer is a person (a self-employed preparer) or a firm.
    /// </summary>
    public enum PreparerType
    {
        SelfEmployed,
        Company,
        // The 499R-1B form names a preparer by person (complete name) when Self.
        Self
    }
}
