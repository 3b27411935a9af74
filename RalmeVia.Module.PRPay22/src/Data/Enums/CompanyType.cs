/*
 * Company kinds numbered from 1. Zero names no member.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum CompanyType
    {
        Entity = 1,
        Government = 2
    }
}
