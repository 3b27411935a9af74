namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// The page layout of the printed W-2s: one form a page, two forms a page, or legal size.
    /// </summary>
    public enum W2LayoutOptions
    {
        Normal,
        TwoUp,
        Legal
    }
}
