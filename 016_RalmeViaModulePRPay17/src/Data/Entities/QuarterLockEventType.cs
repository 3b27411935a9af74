namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public enum QuarterLockEventType
    {
        Locked,
        Unlocked
    }
}
