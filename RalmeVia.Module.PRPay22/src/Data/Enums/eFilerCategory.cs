namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// Who signs and sends a 94x e-file: a reporting agent (with its PIN), the software developer
    /// (EFIN 000000), or an online filer.
    /// </summary>
    public enum eFilerCategory
    {
        ReportingAgent,
        SoftwareDeveloper,
        OnlineFiler
    }
}
