namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The agency a W-2 e-file is made for: the SSA/IRS or Puerto Rico's Hacienda.
    /// </summary>
    public enum W2EFileType
    {
        IRS,
        HAC
    }
}
