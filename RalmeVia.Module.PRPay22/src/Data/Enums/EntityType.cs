/*
 * Legal entity kinds numbered 1 to 5. Zero names no member.
 */
namespace RalmeVia.Module.PRPay22.Data.Enums
{
    public enum EntityType
    {
        Individual = 1,
        Partnership = 2,
        Corporation = 3,
        Other = 4,
        Trust = 5
    }
}
