/*
 * Contact channels numbered from 1. Zero names no member.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum CompanyContactInfoType
    {
        Email = 1,
        Mobile = 2,
        Work = 3,
        Fax = 4,
        WebAddress = 5
    }
}
