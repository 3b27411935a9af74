namespace RalmeVia.Module.PRPay22.Data.Enums
{
    /// <summary>
    /// A company's deposit schedule (TypeOfDepositorId): semiweekly 1, monthly 2, as the desktop
    /// import and the 941-PR file read it.
    /// </summary>
    public enum TypeOfDepositor
    {
        SemiWeekly = 1,
        Monthly = 2
    }
}
