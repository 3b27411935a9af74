namespace RalmeVia.Module.PRPay17.Data.Enums
{
    public enum ConversionTemplateType
    {
        Quickbooks,
        PeachTree
    }
}
