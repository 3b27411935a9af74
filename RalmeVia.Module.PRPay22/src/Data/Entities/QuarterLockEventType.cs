/*
 * The two recorded kinds of quarter lock event.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public enum QuarterLockEventType
    {
        Locked,
        Unlocked
    }
}
