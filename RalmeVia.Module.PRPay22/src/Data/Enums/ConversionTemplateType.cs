/*
 * Conversion template sources. Quickbooks is the zero default.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum ConversionTemplateType
    {
        Quickbooks,
        PeachTree
    }
}
