/*
 * Contractor kinds numbered from 1. Zero names no member.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum ContractorType
    {
        Individual = 1,
        Company = 2
    }
}
