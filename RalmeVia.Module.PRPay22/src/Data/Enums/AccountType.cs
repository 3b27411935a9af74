/*
 * Bank account kind. Checking is ordinal zero, the default.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum AccountType
    {
        Checking,
        Savings
    }
}
